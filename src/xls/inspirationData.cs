/*
 * Exposes the inspiration table, parsed once from JSON into a cached list and an id index. Each
 * row mixes int scalars, a flat int list and two nested int lists, and both accessors lazily call
 * init before reading.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class inspirationData
    {

        public int id;
        public int exp;
        /// <summary>
        /// Newtonsoft maps a JSON array straight onto this List&lt;int&gt;. A missing key leaves it
        /// null, so callers that iterate it must check for null.
        /// </summary>
        public List<int> refresh;
        public int need;
        public int max;
        public List<List<int>> rewards;
        /// <summary>
        /// This has the same shape as rewards, a list of int lists, and it is filled independently
        /// from its own JSON key.
        /// </summary>
        public List<List<int>> rewardstixian;

        private static List<inspirationData> datas;
        private static Dictionary<int, inspirationData> dicts;

        //得到List
        public static List<inspirationData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static inspirationData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            // Lookup only: nothing is added to dicts here, so an unknown id returns null on every
            // call.
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            return null;
        }

        private static void init()
        {
            // The text asset is read in full and deserialized as one JSON array. Each array
            // element becomes one inspirationData, in file order.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/inspiration");
            datas = JsonConvert.DeserializeObject<List<inspirationData>>(txt.text);
            dicts = new Dictionary<int, inspirationData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
