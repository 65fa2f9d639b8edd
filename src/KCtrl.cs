/*
 * Applies player actions to the KModel passed to init and announces each change through Eee
 * events. It covers gold, diamonds, recipe, desk and staff levels, two linggan experience values
 * and kitchen star progress. The three paid upgrades share one flow: check the current data row is
 * below its cap, price it with up_dazhe, charge unless the upgrade comes from an ad, raise the
 * level, refresh the GameManager row and fire events. Every gold_changed event also stamps the
 * model's latest online time, which OfflineLogic compares against.
 */
using Debuger;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using xls;

public class KCtrl : MonoBehaviour {

    KModel km;

    private void Awake()
    {
        Eee.on(UIEvent.gold_changed, SaveChangedTime);
    }

    //退出时保存
    public void SaveChangedTime(EventData eventArg = null)
    {

        // Runs on every gold_changed event and when the app is hidden, so the stored time is the
        // last moment gold changed or the app was paused.
        km.latestOnlineTime = TimeUtil.GetTimeStamp(true);
    }

   
    public void init(KModel _km)
    {
        km = _km;
    }
	
    //应用切换 保存 还原
    public void OnApplicationPause(bool ispause)
    {
        Debuger.IDebug.Log("应用隐藏" + ispause.ToString());
        // Hiding resets the pause flag and saves the time. Returning sets the flag to 1 only if it
        // was 0, schedules ComeBackLogic by name half a second later and checks offline earnings
        // at once. Both branches go through GameManager.kc rather than this instance.
        if (ispause)
        {
            Debuger.IDebug.Log("应用隐藏");
            SDKManager.isPauseBack = 0;
            GameManager.kc.SaveChangedTime();
        }
        else
        {
            Debuger.IDebug.Log("应用返回");
            if (SDKManager.isPauseBack == 0)
            {
                SDKManager.isPauseBack = 1;
            } 
            Invoke("ComeBackLogic", 0.5f);
            GameManager.kc.OfflineLogic();
        }
    }

    //开局离线收益
    public void OfflineLogic()
    {
        //开局奖励
        if (GameManager.getTwolv() >= globalData.getItem(1004).value)
        {
            // Reached only when getTwolv() is at least global row 1004's value. Elapsed time is
            // measured from the stamp SaveChangedTime keeps, and the popup appears only when it
            // reaches global row 1001's value times 60; a value of 5, for example, needs a gap of
            // 300.
            double lastEarningTime = TimeUtil.GetTimeStamp(true) - km.latestOnlineTime;
            if (lastEarningTime >= globalData.getItem(1001).value * 60)
            {
                var panel = UIManager.showPopUp(UIType.OfflinePop, true);
                panel.GetComponent<OfflinePanel>().Init(lastEarningTime);
            }
        }
    }

    #region 食谱

    /// <summary>
    /// 增加食谱等级
    /// </summary>
    public void addFoodLv(bool isAdUpdate = false)
    {
        // Upgrades stop once the current row's id reaches total_upfood_id.
        if(GameManager.upfoodData != null && GameManager.upfoodData.id < GameManager.total_upfood_id)
        {
            BigInteger cost = GameManager.getBigInt(GameManager.upfoodData.cost * GameManager.up_dazhe, GameManager.upfoodData.unitC);
            // The single | evaluates enoughGold even for ad upgrades; an ad upgrade then skips the
            // charge.
            if (km.enoughGold(cost) | isAdUpdate)
            {
                // The unlock value is read before updateUpfoodData replaces the row. If the new
                // row's value is higher, the unlock popup shows and the top gold bar is hidden.
                int beforeUnlockId = GameManager.upfoodData.unlock;
                if (!isAdUpdate)
                {
                    km.costGold(cost);
                }
                km.addFoodLv(1);
                GameManager.updateUpfoodData();
                if (GameManager.upfoodData.unlock > beforeUnlockId)
                {
                    UIManager.showPopUp(UIType.PopUnlockFood, false);
                    Eee.Invoke(UIEvent.hide_show_main_top_gold, false);
                }
                Eee.Invoke(UIEvent.upfood_lvup, null);
                Eee.Invoke(UIEvent.gold_changed, null);
                // 增加食谱   升级任务
                StatisticsManager.S.TaskDistribute(2001, 1);
            }
            else
            {
                Debug.Log("gold not enough");
            }
        }
        else
        {
            Debug.LogError("可能到底了   没找到 upfoodData id=" + GameManager.upfoodData?.id);
        }
    }

    /// <summary>
    /// 用于收菜升级测试
    /// </summary>
    public void addFoodLvTest(int num)
    {
        // Test helpers change the model and fire the level event, but they charge nothing and send
        // no gold_changed.
        km.addFoodLv(num);
        Eee.Invoke(UIEvent.upfood_lvup, null);
    }

    public void addTotalLingGan(int num)
    {
        km.total_linggan_exp += num;
        // lingganData is recomputed from GameManager.km's total rather than this km, so the level
        // follows this change only when both refer to the same model.
        GameManager.lingganData = GameManager.getLingGanLvByExp(GameManager.km.total_linggan_exp);
    }

    public void addCurrLingGan(int num)
    {
        km.curr_linggan_exp += num;
        Eee.Invoke(UIEvent.curr_linggan_changed, null);
    }

    public void setCurrLingGan(int num)
    {
        km.curr_linggan_exp = num;
        Eee.Invoke(UIEvent.curr_linggan_changed, null);
    }

    public void cleanCurrLingGan()
    {
        km.curr_linggan_exp = 0;
        Eee.Invoke(UIEvent.curr_linggan_changed, null);
    }

    public void addStarTest(int num)
    {
        km.curr_star += num;
    }

    /// <summary>
    /// 增加服务等级
    /// </summary>
    public void addManLvTest(int num)
    {
        km.addManLv(num);
        Eee.Invoke(UIEvent.upman_lvup, null);
    }

    #endregion

    #region 灶台升级
    /// <summary>
    /// 升级灶台
    /// </summary>
    public void addDeskLvTest(int num)
    {
        km.addDeskLv(num);
        Eee.Invoke(UIEvent.updesk_lvup, null);
    }

    public void addDeskLv(bool isAdUpdate = false)
    {
        if (GameManager.updeskData != null && GameManager.updeskData.id < GameManager.total_updesk_id)
        {
            BigInteger cost = GameManager.getBigInt(GameManager.updeskData.cost * GameManager.up_dazhe, GameManager.updeskData.unitC);
            if (km.enoughGold(cost) | isAdUpdate)
            {
                if (!isAdUpdate)
                {
                    km.costGold(cost);
                }
                km.addDeskLv(1);
                // Follows the same flow as addFoodLv. kitchen_id is read before updateUpdeskData,
                // so a higher id afterwards also fires updesk_lvup_gaizao.
                int beforekitchen = GameManager.kitchen_id;
                GameManager.updateUpdeskData();
                Eee.Invoke(UIEvent.updesk_lvup, null);
                if(GameManager.kitchen_id > beforekitchen)
                {
                    Eee.Invoke(UIEvent.updesk_lvup_gaizao, null);
                }
                Eee.Invoke(UIEvent.gold_changed, null);
                StatisticsManager.S.TaskDistribute(2003, 1);
            }
            else
            {
                Debug.Log("gold not enough");
            }
        }
        else
        {
            Debug.LogError("可能到底了   没找到 updeskData id=" + GameManager.updeskData?.id);
        }
    }

    public void addManLv(bool isAdUpdate = false)
    {
        if (GameManager.upmanData != null && GameManager.upmanData.id < GameManager.total_upman_id)
        {
            BigInteger cost = GameManager.getBigInt(GameManager.upmanData.cost * GameManager.up_dazhe, GameManager.upmanData.unitC);
            IDebug.Log(GameManager.upmanData.cost, "----upmanData------", cost);
            if (km.enoughGold(cost) | isAdUpdate)
            {
                if (!isAdUpdate)
                {
                    km.costGold(cost);
                }
                km.addManLv(1);
                GameManager.updateUpmanData();
                Eee.Invoke(UIEvent.upman_lvup, null);
                Eee.Invoke(UIEvent.gold_changed, null);
                StatisticsManager.S.TaskDistribute(2002, 1);
            }
            else
            {
                // Unlike the other two upgrades, a shortfall here also shows a message through
                // show_log.
                Eee.Invoke(UIEvent.show_log, "gold not enough");
                Debug.Log(string.Format("<color=yellow>{0}</color>", "gold not enough"));
            }
        }
        else
        {
            Debug.LogError("可能到底了   没找到 upmanData id=" + GameManager.upmanData?.id + "__" + GameManager.total_upman_id);
        }
    }

    #endregion


    public void addDiamond(int num)
    {
        HttpManager.S.AddRtDimond(num);
    }

    #region 平台币（金币）

    public void addGold(BigInteger num,bool isShowFLyGold = true)
    {
        // The fly text is formatted from the amount before the model changes; gold_changed then
        // also restamps latestOnlineTime through the Awake subscription.
        if (isShowFLyGold)
        {
            Eee.Invoke(UIEvent.show_gold_fly, StringUtil.getValidString(num));
        }

        km.addGold(num);
        Eee.Invoke(UIEvent.gold_changed, null);
    }

    public void cleanGold()
    {
        km.cleanGold();
        Eee.Invoke(UIEvent.gold_changed, null);
    }

    public void costGold(BigInteger num)
    {
        km.costGold(num);
        Eee.Invoke(UIEvent.gold_changed, null);
    }

    #endregion


    // 升级厨艺  厨师钱去生产 厨艺
    public void addupKitchenLv(int num)
    {
        IDebug.Log("addupKitchenLv+++++++++++++++++",num);
        km.total_upkitchen_lv += num;
        // Each level gain resets the accumulated exp to 0 before the kitchen row is refreshed.
        km.total_upkitchen_exp = 0;
        GameManager.updateUpkitchenData();
        Eee.Invoke(UIEvent.upkitchen_lvup);
    }

    // 星星升级
    // 发送事件  餐厅变化
    public void addKitchenStarLv(int num)
    {
        IDebug.Log("addKitchenStarLv+++++++++++++++++", num);
        km.kitchen_starLv += num;
        GameManager.updateStarData();        
        Eee.Invoke(UIEvent.update_kitchen_starlv);
    }

    public void addKitchenStarExp(int num)
    {
        IDebug.Log("kitchen_starExp+++++++++++++++++", num);
        km.kitchen_starExp += num;
        // The same amount is subtracted from kitchen_starExp_dayMax, so adding 30 with 100 there
        // leaves 70.
        km.kitchen_starExp_dayMax -= num;
        Eee.Invoke(UIEvent.update_star_exp, num);
    }

    // 检查服务员数量改变
    public void getManChangeData(List<List<int>> before,List<List<int>> after)
    {

    }
}
