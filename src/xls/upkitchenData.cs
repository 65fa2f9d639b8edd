/*
 * Serves the upkitchen table: six int columns per row, read once from a versioned JSON asset into
 * a static list and an id-keyed dictionary. The first call to either accessor runs init, and all
 * later calls reuse the cache.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class upkitchenData
    {

        public int id;
        public int reward;
        public int exp;
        public int needpay;
        public int unlockID;
        /// <summary>
        /// Every field in this row is an int, so a JSON value with a fractional part for any of
        /// them makes the parse fail.
        /// </summary>
        public int diamonds;

        private static List<upkitchenData> datas;
        private static Dictionary<int, upkitchenData> dicts;

        //得到List
        public static List<upkitchenData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            // The returned list is the cache itself, and entries removed from it would still be
            // reachable through getItem.
            return datas;
        }
        //得到单条内容
        public static upkitchenData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            // Absent ids give null; the dictionary is never extended after init.
            return null;
        }

        private static void init()
        {
            // Only the final segment, upkitchen, differs from the paths the other tables use under
            // the same versioned json folder.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/upkitchen");
            datas = JsonConvert.DeserializeObject<List<upkitchenData>>(txt.text);
            dicts = new Dictionary<int, upkitchenData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
