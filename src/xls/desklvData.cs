/*
 * Parses the desklv table once from a Resources JSON asset into a list and an id lookup. Either
 * public accessor starts the parse when its cache is empty, and every later call returns the same
 * cached objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
namespace xls
{
    [Serializable]
    public class desklvData
    {

        public int id;
        public int deskType;
        public int desklv;
        /// <summary>
        /// price is the only float column in this row. Newtonsoft fills each public field from the
        /// JSON key of the same name and leaves fields without a key at 0.
        /// </summary>
        public float price;
        public int unitP;
        public int res;

        private static List<desklvData> datas;
        private static Dictionary<int, desklvData> dicts;

        //得到List
        public static List<desklvData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            // This returns the cached list itself, so a caller that edits it changes what every
            // other caller sees.
            return datas;
        }
        //得到单条内容
        public static desklvData getItem(int id)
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
            // The path is relative to a Resources folder and has no file extension. If no asset is
            // found, Resources.Load returns null and reading text throws, which leaves both caches
            // null so the next call tries the load again.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/desklv");
            datas = JsonConvert.DeserializeObject<List<desklvData>>(txt.text);
            dicts = new Dictionary<int, desklvData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }

    }
}
