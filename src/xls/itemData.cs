/*
 * Loads the item table from a versioned JSON asset on first use and keeps it in a static list and
 * an id dictionary. Rows combine ints, two string columns, an int list and a list of int lists.
 * Both accessors share the single init.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class itemData
    {

        public int id;
        public int type;
        public int mapid;
        /// <summary>
        /// res and icon are strings here, unlike the int res column in some other tables, so their
        /// JSON values must be strings or the parse fails.
        /// </summary>
        public string res;
        public List<int> unlock;
        public string icon;
        /// <summary>
        /// This is a nested list: each inner list is one group of ints as it appears in the JSON. A
        /// row with no such key keeps null.
        /// </summary>
        public List<List<int>> notwalk;
        public int walkable;

        private static List<itemData> datas;
        private static Dictionary<int, itemData> dicts;

        //得到List
        public static List<itemData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static itemData getItem(int id)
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
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/item");
            datas = JsonConvert.DeserializeObject<List<itemData>>(txt.text);
            dicts = new Dictionary<int, itemData>();
            for (int i = 0; i < datas.Count; i++)
            {
                // Rows are indexed in file order, so a later row with a repeated id replaces the
                // earlier one in the lookup while both stay in the list.
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
