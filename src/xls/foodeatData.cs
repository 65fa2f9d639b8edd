/*
 * Serves the foodeat table from a static cache. The first call to getItems or getItem reads a
 * version-specific JSON asset, builds the row list and an index by id, and keeps both for the rest
 * of the run. Nearly every column is an int, and price is the only float.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class foodeatData
    {

        public int id;
        public int name;
        public int des;
        public int res;
        public int cailiao;
        public int cailiaoCut;
        public int pot;
        public int inpot;
        public int timeqie;
        public int timeshao;
        public int exp;
        /// <summary>
        /// This float price sits next to the int unitP, so JSON values with decimals are only kept
        /// in this field. Integer fields reject non-integer JSON numbers when the file is parsed.
        /// </summary>
        public float price;
        public int unitP;

        private static List<foodeatData> datas;
        private static Dictionary<int, foodeatData> dicts;

        //得到List
        public static List<foodeatData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static foodeatData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            // Here ContainsKey is checked before indexing, because the dictionary indexer would
            // throw KeyNotFoundException for an absent id.
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            return null;
        }

        private static void init()
        {
            // The folder segment comes from APKManager.xlsdataver, so changing that value before
            // the first access selects which copy of the table gets loaded. Once the data is
            // cached, changing it has no effect.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/foodeat");
            datas = JsonConvert.DeserializeObject<List<foodeatData>>(txt.text);
            dicts = new Dictionary<int, foodeatData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
