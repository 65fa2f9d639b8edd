/*
 * Provides the kitchen table, the widest row type here, with ten glass and four floor int columns,
 * two float lists and nine lists of int lists. The JSON asset is parsed once, and the rows are
 * then shared through a cached list and an id dictionary that both accessors fill lazily via init.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace xls
{
    [Serializable]
    public class kitchenData
    {

        public int id;
        public int waiweiID;
        /// <summary>
        /// The four floor and ten glass columns are plain ints, filled by key name. A key missing
        /// from a row leaves its field at 0.
        /// </summary>
        public int floor1;
        public int floor2;
        public int floor3;
        public int floor4;
        public int glass1;
        public int glass2;
        public int glass3;
        public int glass4;
        public int glass5;
        public int glass6;
        public int glass7;
        public int glass8;
        public int glass9;
        public int glass10;
        /// <summary>
        /// cameraPos and cameraRot are float lists whose length comes straight from the JSON.
        /// Nothing here checks that they contain a particular number of values.
        /// </summary>
        public List<float> cameraPos;
        public List<float> cameraRot;
        /// <summary>
        /// Each of these nested lists keeps the JSON layout exactly. For example, [[0,1],[2,3]]
        /// yields two inner lists of two ints each, and an absent key leaves the field null.
        /// </summary>
        public List<List<int>> paiduiqie;
        public List<List<int>> paiduishao;
        public List<List<int>> paiduisong;
        public List<List<int>> paiduishang;
        public List<List<int>> songdaXY;
        public List<List<int>> cscsXY;
        public List<List<int>> fwycsXY;
        public List<List<int>> lsgXY;
        public List<List<int>> xingrenXY;

        private static List<kitchenData> datas;
        private static Dictionary<int, kitchenData> dicts;

        //得到List
        public static List<kitchenData> getItems()
        {
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static kitchenData getItem(int id)
        {
            if (dicts == null)
            {
                // init replaces both caches together. Once it has succeeded, dicts is non-null, so
                // later lookups skip the load.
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
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/kitchen");
            datas = JsonConvert.DeserializeObject<List<kitchenData>>(txt.text);
            dicts = new Dictionary<int, kitchenData>();
            for (int i = 0; i < datas.Count; i++)
            {
                dicts[datas[i].id] = datas[i];
            }
        }
    }
}
