/*
 * Loads the lang table, rows of an int id and two text columns, from a JSON asset the first time
 * either accessor runs. After that it answers from the static list and id dictionary that init
 * builds.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class langData
    {

        public int id;
        /// <summary>
        /// cn and en are independent strings. If a row lacks one of these keys, that field is null,
        /// not an empty string.
        /// </summary>
        public string cn;
        public string en;

        private static List<langData> datas;
        private static Dictionary<int, langData> dicts;

        //得到List
        public static List<langData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static langData getItem(int id)
        {
            if (dicts == null)
            {
                init();
            }
            if (dicts.ContainsKey(id))
            {
                return dicts[id];
            }
            // A missing id returns null, so a caller reading cn or en from the result must check
            // it first.
            return null;
        }

        private static void init()
        {
            // The lang asset sits under the same versioned json folder as the other tables and is
            // read once per run.
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/lang");
            datas = JsonConvert.DeserializeObject<List<langData>>(txt.text);
            dicts = new Dictionary<int, langData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
