/*
 * Loads the upman table once from JSON and caches it as a row list plus an id index. Rows mix
 * floats, ints, a flat int list and two lists of int lists, and getItems and getItem both call
 * init lazily before reading.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class upmanData
    {

        public int id;
        public float cost;
        public int unitC;
        public List<int> upman;
        /// <summary>
        /// allcooker and waiter each keep the nested layout of the JSON. For example, [[1,2]]
        /// becomes one inner list holding 1 and 2, and a missing key leaves null.
        /// </summary>
        public List<List<int>> allcooker;
        public List<List<int>> waiter;
        public int kitchen;
        public int people;
        /// <summary>
        /// sec is a float and unitS the int that follows it, both filled independently by key.
        /// </summary>
        public float sec;
        public int unitS;

        private static List<upmanData> datas;
        private static Dictionary<int, upmanData> dicts;

        //得到List
        public static List<upmanData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            // This returns null only if init deserialized a JSON null; otherwise it is the cached
            // list.
            return datas;
        }
        //得到单条内容
        public static upmanData getItem(int id)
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
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/upman");
            datas = JsonConvert.DeserializeObject<List<upmanData>>(txt.text);
            dicts = new Dictionary<int, upmanData>();
            for (int i = 0; i < datas.Count; i++)
            {
                // The loop visits rows in file order, so when two rows share an id, the later one
                // is the one stored.
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
