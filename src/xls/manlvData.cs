/*
 * Caches the manlv table: on first access it parses a versioned JSON asset into a list of rows and
 * an id-keyed dictionary. Both getItems and getItem check their own cache and call init when it is
 * still null.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
namespace xls
{
    [Serializable]
    public class manlvData
    {

        public int id;
        public int type;
        public int lv;
        /// <summary>
        /// price is a float and unitP an int, so a decimal value only survives in price. An
        /// integer-only field would reject it when the JSON is parsed.
        /// </summary>
        public float price;
        public int unitP;
        public int res;

        private static List<manlvData> datas;
        private static Dictionary<int, manlvData> dicts;

        //得到List
        public static List<manlvData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            // The list is handed back directly with no copy, so it keeps the file order of the
            // JSON array.
            return datas;
        }
        //得到单条内容
        public static manlvData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            return null;
        }



        private static void init()
        {
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/manlv");
            datas = JsonConvert.DeserializeObject<List<manlvData>>(txt.text);
            dicts = new Dictionary<int, manlvData>();
            for (int i = 0; i < datas.Count; i++)
            {
                // Indexing with the setter, not Add, means a duplicate id does not throw; the last
                // row with that id wins.
                dicts[datas[i].id] = datas[i];
            }
        }

    }
}
