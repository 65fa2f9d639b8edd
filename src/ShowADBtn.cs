/*
 * A controller for one free-gold ad button. It keeps a per-day use count in ES3 under the object's
 * name plus today's date. It also has a cooldown flag, cleared by a delayed Invoke, and an
 * unlock-level gate. checkShow runs init first, so day and type are set before any count is read
 * or written. showAdBtn schedules showTimeOver, which hides the button again once the player's
 * gold covers the matching upgrade cost. startCD counts a use, starts the cooldown and hides the
 * button.
 */
using Debuger;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowADBtn : MonoBehaviour
{
    public Image img_ad;
    public Text txt_gold;
    int cd;
    bool isIncd;
    string day = "";
    public int type;

    void init()
    {
        // Only the first call hides the button and reads type. For a name whose fourth character
        // is '1', type is 1 (worker cost).
        if (day == "")
        {
            hideAdBtn();
            txt_gold.text = LangManager.getStringById(111);
            type = int.Parse(gameObject.name.Substring(3, 1));
        }
        // Refreshed on every call, so the ES3 key moves to a new date after midnight and the count
        // starts again from zero.
        day = DateTime.Today.ToShortDateString();
    }

    int getTodayTimes()
    {
        // A missing key means no use today. Storing 0 makes later loads and increments work on an
        // existing key.
        if (!ES3.KeyExists(gameObject.name + "_" + day))
        {
            ES3.Save<int>(gameObject.name + "_" + day, 0);
            return 0;
        }
        else
        {
            return ES3.Load<int>(gameObject.name + "_" + day);
        }
    }

    void setTodayTimes(int num)
    {
        ES3.Save<int>(gameObject.name + "_" + day, num);
    }

    public bool checkShow()             // 免费按钮是否显示
    {
        init();
        // 检测解锁
        if (GameManager.getTwolv() < xls.globalData.getItem(17).value)
        {
            IDebug.Log("checkShow 等级没到", GameManager.km.total_upkitchen_lv);
            return false;
        }
        if (isIncd == true)     // CD中
        {
            IDebug.Log("checkShow 在cd中");
            return false;
        }
        if (getTodayTimes() >= xls.globalData.getItem(19).value)       // 当日次数用完
        {
            IDebug.Log("checkShow 今日次数用完了");
            return false;
        }
        return true;
    }


    public void showTimeOver()     // 一定时间后检测金币，足够升级则隐藏免费按钮
    {
        if (GameManager.km.gold >= getNeedGold())
        {
            hideAdBtn();
        }
    }

    public bool isVideobtn()
    {
        return img_ad.gameObject.activeSelf;
    }

    public void showAdBtn()
    {
        if(img_ad.gameObject.activeSelf == false)
        {
            img_ad.gameObject.SetActive(true);
            // Config values are in milliseconds. For example, 30000 × 0.001 gives a 30 s delay.
            Invoke("showTimeOver", xls.globalData.getItem(20).value * 0.001f);
            StatisticsManager.S.TaskEvent(3041,1);
        }
    }
    public void hideAdBtn()
    { 
        img_ad.gameObject.SetActive(false);
    }


    public System.Numerics.BigInteger getNeedGold()
    {
        if (type == 0)
        {
            // Type 0 uses food cost, 1 worker cost, and any other value desk cost.
            return GameManager.getBigInt(GameManager.upfoodData.cost, GameManager.upfoodData.unitC);
        }
        else if (type == 1)
        {
            return GameManager.getBigInt(GameManager.upmanData.cost, GameManager.upmanData.unitC);
        }
        else
        {
            return GameManager.getBigInt(GameManager.updeskData.cost, GameManager.updeskData.unitC);
        }
    }


    public void startCD()
    {
        isIncd = true;
        Invoke("cdTimeOver", xls.globalData.getItem(18).value * 0.001f);

        // Counted when the cooldown starts, so checkShow's daily limit sees this use at once.
        setTodayTimes(getTodayTimes() + 1);                                 // 当日记录+1

        hideAdBtn();
    }

    void cdTimeOver()
    {
        isIncd = false;
    }
}
