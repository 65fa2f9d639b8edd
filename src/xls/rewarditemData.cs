/*
 * Serves the rewarditem table from a static cache. The first call to either accessor reads the
 * versioned JSON asset, deserializes the array into rows and indexes them by id. Rows hold two
 * string icon columns and otherwise int columns.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class rewarditemData
    {

        public int id;
        public int rewardType;
        public int par;
        public int parAd;
        /// <summary>
        /// icon and icon2 are the string columns in this row. A key absent from the JSON leaves the
        /// field null.
        /// </summary>
        public string icon;
        public string icon2;
        /// <summary>
        /// ui1 through ui4 are separate int fields, each filled only from its own JSON key, and
        /// each defaults to 0 when that key is absent.
        /// </summary>
        public int ui1;
        public int ui2;
        public int ui3;
        public int ui4;
        public int des1;
        public int des2;
        public int qipao;

        private static List<rewarditemData> datas;
        private static Dictionary<int, rewarditemData> dicts;

        //得到List
        public static List<rewarditemData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static rewarditemData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            // Because dicts is built in the same init as datas, a row visible in getItems is also
            // found here unless a later row reused its id.
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            return null;
        }

        private static void init()
        {
            // If the asset text is not a valid JSON array of objects, DeserializeObject throws.
            // datas is then left as it was, so the next access retries the load.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/rewarditem");
            datas = JsonConvert.DeserializeObject<List<rewarditemData>>(txt.text);
            dicts = new Dictionary<int, rewarditemData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
