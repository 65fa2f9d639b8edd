/*
 * Lazily loads the cash table from a JSON text asset and caches it in two static views: the row
 * list returned by getItems and an id-keyed dictionary used by getItem. One call to init fills
 * both views, so whichever accessor runs first pays for the single parse and later calls only read
 * the cache.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class cashData
    {

        public int id;
        public int grade;
        public int price;
        public int label;
        /// <summary>
        /// exchangenum is the only string column here, so a missing key leaves it null rather than
        /// 0.
        /// </summary>
        public string exchangenum;

        private static List<cashData> datas;
        private static Dictionary<int, cashData> dicts;

        //得到List
        public static List<cashData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static cashData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            // An id with no row gives null instead of throwing, so callers must check the result
            // before using it.
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            return null;
        }

        private static void init()
        {
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/cash");
            datas = JsonConvert.DeserializeObject<List<cashData>>(txt.text);
            dicts = new Dictionary<int, cashData>();
            for (int i = 0; i < datas.Count; i++)
            {
                // Rows that share an id overwrite each other. With ids 1, 4, 4 the list keeps
                // three rows, but getItem(4) returns the third.
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
