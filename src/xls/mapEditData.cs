/*
 * Loads map layouts one at a time, keyed by a string id that is also the asset name under
 * json/map. The first request creates the empty caches, a miss calls init to parse and store that
 * one map, and every later request for the same id returns the cached object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace xls
{
    public class mapEditData
    {
        public int height;
        public int width;
        public List<mapLayerData> layers;

        private static List<mapEditData> datas;
        private static Dictionary<string, mapEditData> dicts;

        //得到单条内容
        public static mapEditData getItem(string id)
        {
            if (dicts == null)
            {
                datas = new List<mapEditData>();
                dicts = new Dictionary<string, mapEditData>();
            }

            if (!dicts.ContainsKey(id))
            {
                init(id);
            }

            // If init succeeded, the key is present now. If the asset was missing, init threw
            // before storing it, so this line is never reached with an absent key.
            return dicts[id];
        }

        private static void init(string id)
        {
            // The whole JSON asset describes a single map object, not an array of rows as in the
            // other tables.
            mapEditData dataItem = JsonConvert.DeserializeObject<mapEditData>(Resources.Load<TextAsset>("json/map/" + id).text);
            datas.Add(dataItem);
            dicts[id] = dataItem;
        }
    }
}
