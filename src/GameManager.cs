/*
 * Static game state for the kitchen. It holds the current config rows from the xls tables, the
 * live KModel, KView and KCtrl, and helpers for gold, experience, stars and levels. initData must
 * run first to read table counts and global values. buildKitchen then removes any earlier kitchen,
 * creates a KModel, picks the config rows for the model's levels, builds the kitchen GameObject
 * with its view and controller, and starts the UI and offline logic 0.1 s later. Each update
 * method refreshes one cached row from the model's level, and some announce the change through
 * Eee.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using xls;

public class GameManager
{
    /// <summary>
    /// These counts come from initData and act as upper limits in the update methods, so levels
    /// above them keep the previous row.
    /// </summary>
    public static int total_updesk_id;//最大的床id
    public static int total_upfood_id;//最大的食物id
    public static int total_upman_id;//最大的服务器id

    public static int diamond = 0;//钻石
    public static string lastGoldBigStr = "";
    public static bool isTixian = false;

    public static int mapz, mapx, mapnum;
    public static GameData data;

    public static int curr_id = 0;
    public static int kitchen_id = 1;

    public static int total_linggan_in_scene = 0;//场景中总共产出的灵感数量
    public static int total_diamond_in_scene = 0;//场景中总共产出的钻石数量

    public static float linggan_time = 0;//场景中产灵感的时间
    public static float diamond_time = 0;//场景中产钻石的时间
    public static int doubleGold = 1;
    public static float up_dazhe = 1f;
    public static float manspd = 1;

    public static int flyRandomDouble = 1;
    public static long lastStarUpTime = 0;
    public static bool isShowXXLAd = true;//是否不显示广告

    public static GameObject kitchen;
    public static KView kv;//场景
    public static KCtrl kc;//场景
    public static KModel km;
    public static bool isKitchenLoaded;
    public static mapEditData mapEdit;
    //ds
    public static inspirationData lingganData;
    public static kitchenData kitchenData;
    public static upkitchenData upkitchenData;
    public static updeskData updeskData;
    public static upmanData upmanData;
    public static upfoodData upfoodData;
    public static starData starData;
    public static List<mapLayerData> layers;

    public static List<int> unlockFoods;
    public static bool isAutoGetLinGan = false;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public static void initData()
    {
        // A positive value in global row 23 turns isShowXXLAd on.
        isShowXXLAd = globalData.getItem(23).value > 0;

        total_updesk_id = updeskData.getItems().Count;
        total_upman_id = upmanData.getItems().Count;
        total_upfood_id = upfoodData.getItems().Count;

        linggan_time = globalData.getItem(2002).value;
        diamond_time = globalData.getItem(8004).value;
        isTixian = xls.globalData.getItem(8006).value == 1;
        isTixian = false;
        AtlasManager.loadAllAtlas();
    }

    /// <summary>
    /// 移除厨房和Kview Kctrl
    /// </summary>
    static void destroyPrevKC()
    {
        // kv is null on the first build, so there is nothing to clean up then.
        if (kv != null)
        {
            isKitchenLoaded = false;
            kv.cleanScene();
            GameObject.Destroy(kitchen);
            UIManager.cleanAllUI();
        }
    }

    /// <summary>
    /// 数据重置
    /// </summary>
    public static void resetGameData()
    {
        // 记下这一局, PopHistory 显示
        List<OneHistory> all = km.allhistory == "" ? new List<OneHistory>() : Newtonsoft.Json.JsonConvert.DeserializeObject<List<OneHistory>>(km.allhistory);
        // Past rounds are kept as a JSON list in km.allhistory, and an empty string starts a new
        // list. The new entry's index is the list length before adding, so the first entry gets 0.
        all.Add(new OneHistory { index = all.Count, curr_star = km.curr_star, curr_food_num = km.curr_food_num, upfood_lv = km.upfoodlv, upman_lv = km.upmanlv, updesk_lv = km.updesklv });
        km.allhistory = Newtonsoft.Json.JsonConvert.SerializeObject(all);
        // Only star, levels, gold and food count go back to their start values, and the history
        // stays.
        km.curr_star = 1;
        km.updesklv = 1;
        km.upfoodlv = 1;
        km.upmanlv = 1;
        km.gold = 0;
        km.curr_food_num = 0;
    }

    /// <summary>
    /// 创建厨房
    /// </summary>
    public static void buildKitchen(int id)
    {
        destroyPrevKC();
        //将data解析 生成一个KModel
        km = new KModel();
        km.init(id);
        // These run after km.init because each reads the new model's levels. The desk row must
        // come from the table counts set by initData.
        updateUpdeskData();
        updateUpfoodData();
        updateUpmanData();
        updateStarData();
        updateUpkitchenData();
        lastStarUpTime = 0L;
        kitchen = new GameObject();
        kitchen.name = "kitchen";
        kv = kitchen.AddComponent<KView>();
        kc = kitchen.AddComponent<KCtrl>();
        kv.init(kc, km);
        kc.init(km);
        // The key joins 1 and the desk row's stage. For example, stage 3 gives "1_3".
        mapEdit = mapEditData.getItem(1 + "_" + updeskData.stage);
        // UIManager.init and OfflineLogic run 0.1 s later through vp_Timer, after buildKitchen has
        // returned.
        vp_Timer.In(0.1f, () => {
            UIManager.init();
            kc.OfflineLogic();
        });
    }

    public static int getPaiDuiNum(int i, int j)
    {
        // The grid is stored flat in layer 2, row by row, with stride mapz. For example, with mapz
        // 40, i 2 and j 5 read index 85, and an index past the end gives 0.
        if ((i * mapz + j) >= layers[2].data.Count)
        {
            return 0;
        }
        return layers[2].data[i * mapz + j];
    }


    /// <summary>
    /// 更新当前床的数据
    /// </summary>
    public static void updateUpdeskData()
    {
        if (km.updesklv <= total_updesk_id)
        {
            updeskData = updeskData.getItem(km.updesklv);
            kitchenData = kitchenData.getItem(km.stage);
            kitchen_id = kitchenData.id;

            Eee.Invoke(UIEvent.twolv_update);
        }
    }

    /// <summary>
    /// 更新当前食物的数据
    /// </summary>
    public static void updateUpfoodData()
    {
        if (km.upfoodlv <= total_upfood_id)
        {
            upfoodData = upfoodData.getItem(km.upfoodlv);
        }
    }

    /// <summary>
    /// 更新当前服务员的数据
    /// </summary>
    public static void updateUpmanData()
    {
        if (km.upmanlv <= total_upman_id)
        {
            upmanData = upmanData.getItem(km.upmanlv);
            Eee.Invoke(UIEvent.twolv_update);
        }
    }

    public static void updateUpkitchenData()
    {
        // The level is capped at the table's row count. For example, level 12 with 10 rows uses
        // row 10.
        int lv = km.total_upkitchen_lv;
        int num = upkitchenData.getItems().Count;
        if (lv >= num)
        {
            lv = num;
        }

        upkitchenData = upkitchenData.getItem(lv);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public static void updateUnlockFoods()
    {
    }
    /// <summary>
    /// 更新StarData
    /// </summary>
    public static void updateStarData()
    {
        starData = starData.getItem(km.kitchen_starLv);
    }

    //0.随机一个食物id
    public static int getRandomFoodId()
    {
        // The range runs from unlock minus global row 5 up to unlock, but never below 1. For
        // example, unlock 8 and value 3 give 5 to 8, and the +1 is needed because Random.Range
        // with ints excludes its maximum.
        int min = upfoodData.unlock - globalData.getItem(5).value;
        if (min < 1)
        {
            min = 1;
        }
        return UnityEngine.Random.Range(min, upfoodData.unlock + 1);
    }

    public static System.Numerics.BigInteger getBigInt(float price, int zeronum)
    {
        // StringUtil builds the integer text from price and zeronum, and Parse throws if that text
        // is not a plain integer.
        return System.Numerics.BigInteger.Parse(StringUtil.getStringByZeroNum(price, zeronum));
    }
    /// <summary>
    /// 出餐 获取 金币
    /// </summary>
    public static void sellFoodAndGetGold(System.Numerics.BigInteger gold)
    {
        kc.addGold(gold, false);
    }

    /// <summary>
    /// 出餐增加厨房经验值
    /// </summary>
    public static void sellFoodAndGetExp(int add)
    {
        upkitchenData first_data = upkitchenData;
        // Experience is capped at the current row's exp. Once full, later sales add nothing and
        // send no event. For example, 95 of 100 plus 10 stores 100, but the event still carries
        // 10.
        if (km.total_upkitchen_exp >= first_data.exp)
        {
            return;
        }
        km.total_upkitchen_exp += add;
        if (km.total_upkitchen_exp >= first_data.exp)
        {
            km.total_upkitchen_exp = first_data.exp;
        }

        Eee.Invoke(UIEvent.kitchen_exp_added, add);
    }

    /// <summary>
    /// 切图显示图
    /// </summary>
    public static void showStar(Image image, int num)
    {
        // Each star sprite holds up to five stars: first picks the sprite and second sets how many
        // show, at 56 px each. For example, 7 gives star_2 at 112 px wide, and 10 gives star_2 at
        // 280 px.
        int first = (int)Mathf.Ceil(num / 5f);
        int second = num % 5;
        if (second == 0)
        {
            second = 5;
        }
        Sprite aim_sprite = Resources.Load<Sprite>("ui/images/stars/star_" + first);
        if (aim_sprite != null)
        {
            image.sprite = aim_sprite;
            image.rectTransform.sizeDelta = new Vector2(second * 56, 52);
        }

    }

    /// <summary>
    /// 根据fodd 的总exp判断等级 返回等级对象
    /// </summary>
    public static inspirationData getLingGanLvByExp(int exp)
    {
        int num = inspirationData.getItems().Count;
        // Returns the first row whose exp is above the given exp. For example, with thresholds 10,
        // 30 and 60, exp 30 gives row 3, and exp above every threshold gives the last row.
        for (int i = 1; i <= num; i++)
        {
            if (exp < inspirationData.getItem(i).exp)
            {
                return inspirationData.getItem(i);
            }
        }
        return inspirationData.getItem(num);
    }

    public static void addGold(System.Numerics.BigInteger num,bool isShowFLyGold= true)
    {
        kc.addGold(num, isShowFLyGold);
    }

    public static int getTwolv()
    {
        return updeskData.id + upmanData.id;
    }

    public static int getSheBeiLv(itemData item)
    {
        // Scans the unlock thresholds from the last index down and returns the highest index the
        // kitchen level reaches. For example, [0,3,6] with level 4 gives 1, and a level below
        // every threshold gives -1.
        int num = item.unlock.Count;
        int lv = km.total_upkitchen_lv;
        for (int i = num - 1; i >= 0; i--)
        {
            // The extra logging applies only to items with mapid 461.
            if (item.mapid == 461)
            {
                Debuger.IDebug.Log(i, "???", lv, item.unlock[i]);
            }
            if (lv >= item.unlock[i])
            {
                if (item.mapid == 461)
                {
                    Debuger.IDebug.Log("return????????", i);
                }
                return i;
            }
        }
        return -1;
    }

}
