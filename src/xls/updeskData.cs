/*
 * Provides the updesk table, rows with float and int columns, an int list and a list of int lists,
 * loaded once from JSON into a static list and id dictionary. Either accessor calls init on first
 * use, and later calls read only the cache.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class updeskData
    {

        public int id;
        public int kitchenType;
        /// <summary>
        /// cost and sec are floats and the unit fields beside them are ints. Each is filled
        /// separately by key name.
        /// </summary>
        public float cost;
        public int unitC;
        public int stage;
        public List<int> updateDesk;
        /// <summary>
        /// allDesk is a list of int lists copied from the JSON structure. updateDesk is a flat
        /// list, and either stays null when its key is missing.
        /// </summary>
        public List<List<int>> allDesk;
        public float sec;
        public int unitS;

        private static List<updeskData> datas;
        private static Dictionary<int, updeskData> dicts;

        //得到List
        public static List<updeskData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            // Repeated calls return the same list object, loaded only once per run.
            return datas;
        }
        //得到单条内容
        public static updeskData getItem(int id)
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
            // The versioned path means the updesk asset must exist under json plus the current
            // xlsdataver folder, or the load throws.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/updesk");
            datas = JsonConvert.DeserializeObject<List<updeskData>>(txt.text);
            dicts = new Dictionary<int, updeskData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
