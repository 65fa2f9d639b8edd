/*
 * Lazily loads the upfood table from a versioned JSON asset into a cached row list and an id
 * dictionary. Rows pair float columns, cost, price, button and sec, with int columns next to them,
 * and both accessors share the single init.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
namespace xls
{
    [Serializable]
    public class upfoodData
    {

        public int id;
        public float cost;
        public int unitC;
        public float price;
        public int unitP;
        public int unlock;
        /// <summary>
        /// button is a float while buttonP is an int. Newtonsoft matches each by its own key, and a
        /// missing one stays 0.
        /// </summary>
        public float button;
        public int buttonP;
        public float sec;
        public int unitS;

        private static List<upfoodData> datas;
        private static Dictionary<int, upfoodData> dicts;

        //得到List
        public static List<upfoodData> getItems()
        {
            // datas stays null until init runs, so this null check is what defers reading the
            // asset to the first real use.
            if (datas == null)
            {
                init();
            }
            return datas;
        }
        //得到单条内容
        public static upfoodData getItem(int id)
        {
            if (dicts == null)
            {
                // getItem checks dicts rather than datas. init assigns both, so after a successful
                // load neither check calls it again.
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
            TextAsset txt = Resources.Load<TextAsset>("json/" + APKManager.xlsdataver + "/upfood");
            datas = JsonConvert.DeserializeObject<List<upfoodData>>(txt.text);
            dicts = new Dictionary<int, upfoodData>();
            for (int i = 0; i < datas.Count; i++)
            {
                // Later rows with the same id replace earlier ones in the lookup only, so getItems
                // and getItem can disagree on duplicate ids.
                dicts[datas[i].id] = datas[i];
            }
        }

    }
}
