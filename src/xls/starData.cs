/*
 * Caches the star table, rows of three ints, parsed once from a versioned JSON asset. getItems
 * returns the whole list and getItem looks a row up by id, and both trigger init when their cache
 * is empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class starData
    {

        public int id;
        public int praiseNum;
        public int increase;

        private static List<starData> datas;
        private static Dictionary<int, starData> dicts;

        //得到List
        public static List<starData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            // The list order is the order of the JSON array, because init stores the deserialized
            // list as is.
            return datas;
        }
        //得到单条内容
        public static starData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            // A null return means no row with this id was loaded, since rows are never added after
            // init.
            return null;
        }

        private static void init()
        {
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/star");
            datas = JsonConvert.DeserializeObject<List<starData>>(txt.text);
            dicts = new Dictionary<int, starData>();
            for (int i = 0; i < datas.Count; i++)
            {
                // With rows id 1, 2, 3, dicts ends with three entries, and getItem(2) returns the
                // same object as datas[1].
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
