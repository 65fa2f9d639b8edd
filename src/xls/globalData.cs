/*
 * Holds the global table as rows carrying a scalar value, a flat int list and a list of int lists.
 * The rows are parsed from JSON once and then served from a static list and an id dictionary that
 * init fills together.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class globalData
    {

        public int id;
        public int value;
        public List<int> valuearr;
        /// <summary>
        /// A JSON array of arrays such as [[1,2],[3]] becomes a list of two lists. A row without
        /// this key keeps null here, not an empty list.
        /// </summary>
        public List<List<int>> valuearr2;

        private static List<globalData> datas;
        private static Dictionary<int, globalData> dicts;

        //得到List
        public static List<globalData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            // The first call triggers the load, and later calls return the same cached instance
            // without reading the asset again.
            return datas;
        }
        //得到单条内容
        public static globalData getItem(int id)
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
            // The asset name is global under the versioned json folder. If the file is absent, the
            // exception thrown here propagates out of getItems or getItem.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/global");
            datas = JsonConvert.DeserializeObject<List<globalData>>(txt.text);
            dicts = new Dictionary<int, globalData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
