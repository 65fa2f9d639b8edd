/*
 * Holds the player's saved progress through ES3. Almost every property reads or writes its ES3 key
 * on each access, so nothing is cached and each += is a load followed by a save. init(id) must run
 * before the properties are read, because it seeds defaults for keys not yet saved. Gold is stored
 * as a string so it can hold a BigInteger. updateDay resets kitchen_starExp_dayMax whenever the
 * saved date differs from today.
 */
using System;
using System.Numerics;


public class KModel
{
    public int id;
    /// <summary>
    /// Key names do not include id, so every KModel shares the same saved values.
    /// </summary>
    public void init(int _id)
    {
        id = _id;
        init();
    }
    /// <summary>
    /// Writes a default only for keys missing from the save, so existing progress is kept. Most
    /// counters start at 0, the levels and curr_star at 1, and gold at "0". The day cap is seeded
    /// through its property from global entry 4002.
    /// </summary>
    private void init()//角色基本信息
    {
        if (!ES3.KeyExists(_total_linggan_exp))
        {
            ES3.Save<int>(_total_linggan_exp, 0);
        }
        if (!ES3.KeyExists(_curr_linggan_exp))
        {
            ES3.Save<int>(_curr_linggan_exp, 0);
        }
        if (!ES3.KeyExists(_curr_food_num))
        {
            ES3.Save<int>(_curr_food_num, 0);
        }
        if (!ES3.KeyExists(_allhistory))
        {
            ES3.Save<string>(_allhistory, "");
        }
        if (!ES3.KeyExists(_total_kitchen_exp))
        {
            ES3.Save<int>(_total_kitchen_exp, 0);
        }
        if (!ES3.KeyExists(_total_upkitchen_lv))
        {
            ES3.Save<int>(_total_upkitchen_lv, 1);
        }
        if (!ES3.KeyExists(_kitchen_starLv))
        {
            ES3.Save<int>(_kitchen_starLv, 0);
        }
        if (!ES3.KeyExists(_kitchen_starexp))
        {
            ES3.Save<int>(_kitchen_starexp, 0);
        }
        if (!ES3.KeyExists(_kitchen_starexp_dayMax))
        {
            kitchen_starExp_dayMax = xls.globalData.getItem(4002).value;
        }
        if (!ES3.KeyExists(_curr_star))
        {
            ES3.Save<int>(_curr_star, 1);
        }
        if (!ES3.KeyExists(_updesklv))
        {
            ES3.Save<int>(_updesklv, 1);
        }
        if (!ES3.KeyExists(_upfoodlv))
        {
            ES3.Save<int>(_upfoodlv, 1);
        }
        if (!ES3.KeyExists(_upmanlv))
        {
            ES3.Save<int>(_upmanlv, 1);
        }
        if (!ES3.KeyExists(_total_diamond))
        {
            ES3.Save<int>(_total_diamond, 0);
        }
        if (!ES3.KeyExists(_gold))
        {
            ES3.Save<string>(_gold, "0");
        }
    }

    /// <summary>
    /// Compares today's short date string, in the current culture's format, with the saved one. A
    /// missing key also counts as a new day, and the date is saved either way.
    /// </summary>
    public void updateDay()
    {
        bool isnewday = false;
        if (!ES3.KeyExists("today"))
        {
            isnewday = true;
            ES3.Save<string>("today", DateTime.Today.ToShortDateString());
        }
        else
        {
            string today = DateTime.Today.ToShortDateString();
            if (ES3.Load<string>("today") != today)
            {
                isnewday = true;
            }
            ES3.Save<string>("today", today);
        }
        if (isnewday)
        {
            DataReset();
        }
    }
    /// <summary>
    /// Only the daily cap is reset; all other counters carry over between days.
    /// </summary>
    private void DataReset()
    {
        kitchen_starExp_dayMax = xls.globalData.getItem(4002).value;
    }

    /// <summary>
    /// Each add is a load plus a save through the property, and num defaults to 1.
    /// </summary>
    public void addDeskLv(int num = 1)//加餐厅等级
    {
        this.updesklv += num;
    }

    public void addFoodLv(int num = 1)//加菜单等级
    {
        this.upfoodlv += num;
    }

    public void addManLv(int num = 1)//加厨师等级
    {
        this.upmanlv += num;
    }

    //钻石
    public void addDiamond(int num)
    {
        this.total_diamond += num;
    }

    public void costDiamond(int num)
    {
        this.total_diamond -= num;
    }

    /// <summary>
    /// True when the total is at least num, so a total of 10 and num 10 gives true.
    /// </summary>
    public bool enoughDiamond(int num)
    {
        return this.total_diamond >= num;
    }

    //金钱
    public BigInteger gold
    {
        // Parses the saved string on each read, so "1500" plus addGold(500) saves "2000". A stored
        // value that is not a number makes BigInteger.Parse throw.
        get
        {
            return BigInteger.Parse(ES3.Load<string>(this._gold));
        }
        set
        {
            ES3.Save<string>(this._gold, value.ToString());
        }
    }

    public void cleanGold()
    {
        gold = 0;
    }

    /// <summary>
    /// BigInteger has no fixed size, so gold can grow past the range of long.
    /// </summary>
    public void addGold(BigInteger num)
    {
        this.gold += num;
    }

    public void costGold(BigInteger num)
    {
        this.gold -= num;
    }

    public bool enoughGold(BigInteger num)
    {
        return this.gold >= num;
    }
    //完美食物爱心
    public int getPFoodHeartByID(int foodid)
    {
        // Hearts are kept per food under the prefix plus the id, for example _perfectfood_heart12,
        // and read as 0 until first added.
        if (ES3.KeyExists(_perfectfood_heart + foodid))
        {
            return ES3.Load<int>(_perfectfood_heart + foodid);
        }
        return 0;
    }
    /// <summary>
    /// Increments the stored count, starting from 0 when the key is absent.
    /// </summary>
    public void addPFoodHeartByID(int foodid)
    {
        int heart = getPFoodHeartByID(foodid);
        ES3.Save<int>(_perfectfood_heart + foodid, heart+1);
    }
    /// <summary>
    /// These strings are the keys the values are saved under. Changing one makes the code read a
    /// fresh key and lose sight of progress saved under the old one.
    /// </summary>
    private string _curr_food_num = "_curr_food_num";
    private string _allhistory = "_allhistory";
    private string _total_diamond = "_total_diamond";
    private string _total_kitchen_exp = "_total_kitchen_exp";
    private string _total_upkitchen_lv = "_total_upkitchen_lv";
    private string _kitchen_starLv = "_kitchen_starLv";
    private string _kitchen_starexp = "_kitchen_starexp";
    private string _kitchen_starexp_dayMax = "_kitchen_starexp_dayMax";
    private string _curr_star = "_curr_star";
    /// <summary>
    /// The three level keys have no leading underscore, unlike most others.
    /// </summary>
    private string _updesklv = "updesklv";
    private string _upfoodlv = "upfoodlv";
    private string _upmanlv = "upmanlv";
    private string _gold = "_gold";
    private string _latestOnlineTime = "_latesttOnlineTime";
    private string _perfectfood_heart = "_perfectfood_heart";

    private string _total_linggan_exp = "_total_linggan_exp";
    private string _curr_linggan_exp = "_curr_linggan_exp";

    public int updesklv
    {
        get
        {
            return ES3.Load<int>(this._updesklv);
        }
        set
        {
            ES3.Save<int>(this._updesklv, value);
        }
    }

    public int upfoodlv
    {
        get
        {
            return ES3.Load<int>(this._upfoodlv);
        }
        set
        {
            ES3.Save<int>(this._upfoodlv, value);
        }
    }

    public int upmanlv
    {
        get
        {
            return ES3.Load<int>(this._upmanlv);
        }
        set
        {
            ES3.Save<int>(this._upmanlv, value);
        }
    }

    public int total_diamond
    {
        get
        {
            return ES3.Load<int>(this._total_diamond);
        }
        set
        {
            ES3.Save<int>(this._total_diamond, value);
        }
    }

    /// <summary>
    /// Stored as a string and parsed back to long on each read.
    /// </summary>
    public long latestOnlineTime
    {
        get
        {
            return long.Parse(ES3.Load<string>(this._latestOnlineTime));
        }
        set
        {
            ES3.Save<string>(this._latestOnlineTime, value.ToString());
        }
    }
    /// <summary>
    /// Not stored: derived from the updeskData row for the current updesklv.
    /// </summary>
    public int stage
    {
        get
        {
            return xls.updeskData.getItem(updesklv).stage;
        }
    }

    public int curr_star
    {
        get
        {
            return ES3.Load<int>(this._curr_star);
        }
        set
        {
            ES3.Save<int>(this._curr_star, value);
        }
    }

    public string allhistory
    {
        get
        {
            return ES3.Load<string>(this._allhistory);
        }
        set
        {
            ES3.Save<string>(this._allhistory, value);
        }
    }

    public int curr_food_num
    {
        get
        {
            return ES3.Load<int>(this._curr_food_num);
        }
        set
        {
            ES3.Save<int>(this._curr_food_num, value);
        }
    }

    /// <summary>
    /// Reads and writes the _total_kitchen_exp key.
    /// </summary>
    public int total_upkitchen_exp
    {
        get
        {
            return ES3.Load<int>(this._total_kitchen_exp);
        }
        set
        {
            ES3.Save<int>(this._total_kitchen_exp, value);
        }
    }

    public int total_upkitchen_lv
    {
        get
        {
            return ES3.Load<int>(this._total_upkitchen_lv);
        }
        set
        {
            ES3.Save<int>(this._total_upkitchen_lv, value);
        }
    }

    public int kitchen_starLv
    {
        get
        {
            return ES3.Load<int>(this._kitchen_starLv);
        }
        set
        {
            ES3.Save<int>(this._kitchen_starLv, value);
        }
    }

    public int kitchen_starExp
    {
        get
        {
            return ES3.Load<int>(this._kitchen_starexp);
        }
        set
        {
            ES3.Save<int>(this._kitchen_starexp, value);
        }
    }

    /// <summary>
    /// Set from global 4002 by init when missing and by DataReset on each new day.
    /// </summary>
    public int kitchen_starExp_dayMax
    {
        get
        {
            return ES3.Load<int>(this._kitchen_starexp_dayMax);
        }
        set
        {
            ES3.Save<int>(this._kitchen_starexp_dayMax, value);
        }
    }
    /// <summary>
    /// ////灵感
    /// </summary>
    public int total_linggan_exp
    {
        get
        {
            return ES3.Load<int>(this._total_linggan_exp);
        }
        set
        {
            ES3.Save<int>(this._total_linggan_exp, value);
        }
    }

    public int curr_linggan_exp
    {
        get
        {
            return ES3.Load<int>(this._curr_linggan_exp);
        }
        set
        {
            ES3.Save<int>(this._curr_linggan_exp, value);
        }
    }
}
