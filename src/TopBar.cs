/*
 * Drives the main screen's top bar: gold, diamond and gold-per-second texts, the kitchen
 * experience bar with its upgrade button, and the inspiration (linggan) bar. Start stores the
 * instance in S, subscribes its handlers to Eee events, and draws the first values. clean, called
 * from OnDestroy, removes the button listeners and event handlers. Reward events start tween
 * animations: pooled gold or diamond icons burst out and fly to their counters, and inspiration
 * orbs fly along a curve and add to the stored inspiration. updateLingGanState switches between
 * the progress bar and the full box.
 */
using Newtonsoft.Json;
using System;
using System.Numerics;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;
using DG.Tweening;
using Lean.Pool;

public class TopBar : MonoBehaviour
{
    /// <summary>
    /// Suffix for the gold-per-second text, loaded in Start before showGoldSec first runs.
    /// </summary>
    string str_sec = "";
    private Transform tr_up;
    public GameObject btn_update_guild_light;
    public Transform fly_golds;
    public Transform sp_diamond;
    public RectTransform bar_effect;
    public Transform small_big_gold;
    public Text txt_xls_ver;
    public Text txt_linggan;
    public Transform eff_linggan;
    public Text txt_linggan_lv;
    public Button btn_open;
    public Button btn_set;
    public Image img_linggan_bar;
    public Image img_light;
    public Image img_bar;
    public Text txt_kitchen_lv;
    public Text txt_gold_bomb;
    public Text txt_gold;
    public Text txt_diamond;
    public Text txt_gold_sec;
    public Button btn_update;
    public Text txt_btn_update;

    public GameObject sp_lingganbar;
    public GameObject sp_lingganjifa;

    public GameObject flylinggan;//每篇回复奖励的灵感
    public GameObject flylinggan_aim;
    public GameObject flygold_aim;
    public GameObject flydiamond_aim;
    public GameObject flygold;//粒子
    public GameObject flydiamond;
    public GameObject guild_hand;
    public static TopBar S;
    /// <summary>
    /// Local copy of the stored inspiration; addLingGan caps it at lingganData.need.
    /// </summary>
    int linggan_num = 0;
    int final_gold_str;
    private string prev_gold_str = "";
    public FlyRandom flyRandom;
    public void Start()
    {
        S = this;
        if (APKManager.isDebug)
        {
            txt_xls_ver.text = APKManager.xlsdataver;
        }

        // Read here because updateLingGanState has not run yet at this point.
        linggan_num = GameManager.km.curr_linggan_exp;//回调还没注册的情况下没有回调

        tr_up = transform.Find("up");
        eff_linggan.gameObject.SetActive(false);
        sp_diamond.gameObject.SetActive(GameManager.isTixian);//是否有提现功能
        btn_update_guild_light.gameObject.SetActive(false);

        Eee.on(UIEvent.kitchen_exp_added, addexp);
        Eee.on(UIEvent.curr_linggan_changed, updateLingGanState);
        Eee.on(UIEvent.show_fly_linggan, showFlyLingGan);
        Eee.on(UIEvent.hide_show_main_top_gold, showOrHide);
        Eee.on(UIEvent.gold_changed, showGold);
        Eee.on(UIEvent.diamond_changed, showDiamond);
        Eee.on(UIEvent.gold_sec_update_just_show, showGoldSec);
        Eee.on(UIEvent.upkitchen_lvup, upkitchenLvup);
        Eee.on(UIEvent.show_gold_fly, showFlyGold);//奖励金币飞行
        Eee.on(UIEvent.show_diamond_fly, showFlyDiamond);
        Eee.on(UIEvent.twolv_update, twolv_update);
        
        btn_update.gameObject.SetActive(false);
        showKcExp(0);
        // The event overload simply forwards to this parameterless version.
        showGold();//这个时候还没有赐予初始金币，会加载本地中上一次存下来的金额
        btn_update.onClick.AddListener(clickUpdate);
        btn_open.onClick.AddListener(clickOpenLingGan);
        btn_set.onClick.AddListener(ClickSet);
        updateLingGanState();
        twolv_update();
        str_sec = LangManager.getStringById(110);
        showGoldSec();
        txt_linggan.text = LangManager.getStringById(105);
        txt_btn_update.text = LangManager.getStringById(1039);
        // MyPingPongBig and MyPingPongSmall call each other on completion with from and to
        // swapped. The button keeps pulsing between scale 1 and 1.15, with 0.4 s each way.
        MyPingPongBig(new Vector3(1, 1, 1), new Vector3(1.15f, 1.15f, 1f));
        HttpManager.S.GetRtDimond();//灵感奖励
    }

    private void MyPingPongBig(Vector3 from, Vector3 to)
    {
        btn_update.transform.DOScale(to, 0.4f).SetEase(Ease.OutSine).OnComplete(() => { MyPingPongSmall(to, from); });
    }

    private void MyPingPongSmall(Vector3 from, Vector3 to)
    {
        btn_update.transform.DOScale(to, 0.4f).SetEase(Ease.InSine).OnComplete(() => { MyPingPongBig(to, from); });
    }

    void showGoldSec(EventData ed = null)
    {
        // Gold per second is multiplied by the current doubleGold factor before formatting.
        txt_gold_sec.text =
            StringUtil.getValidString(Gongshi.goldEverySec() * GameManager.doubleGold) + str_sec;
    }

    void showDiamond(EventData eventArg = null)
    {
        txt_diamond.text = GameManager.diamond.ToString();
    }

    void showGold(EventData eventArg = null)
    {
        showGold();
    }

    void showGold()
    {
        txt_gold.text = StringUtil.getValidString(GameManager.km.gold);
        prev_gold_str = txt_gold.text;
    }

    void showOrHide(EventData ed)
    {
        // The event payload must be a bool; it shows or hides the whole bar.
        bool show = (bool) ed.data;
        gameObject.SetActive(show);
    }

    /// <summary>
    /// Must remove every handler that Start adds, or the bus keeps calling a destroyed bar.
    /// </summary>
    public void clean()
    {
        btn_set.onClick.RemoveAllListeners();
        btn_update.onClick.RemoveAllListeners();
        btn_open.onClick.RemoveAllListeners();

        Eee.off(UIEvent.kitchen_exp_added, addexp);
        Eee.off(UIEvent.curr_linggan_changed, updateLingGanState);
        Eee.off(UIEvent.show_fly_linggan, showFlyLingGan);
        Eee.off(UIEvent.hide_show_main_top_gold, showOrHide);
        Eee.off(UIEvent.gold_changed, showGold);
        Eee.off(UIEvent.diamond_changed, showDiamond);
        Eee.off(UIEvent.gold_sec_update_just_show, showGoldSec);
        Eee.off(UIEvent.upkitchen_lvup, upkitchenLvup);
        Eee.off(UIEvent.show_gold_fly, showFlyGold);
        Eee.off(UIEvent.twolv_update, twolv_update);
        Eee.off(UIEvent.show_diamond_fly, showFlyDiamond);
    }

    void twolv_update(EventData ed = null)
    {
        // The inspiration UI appears only once getTwolv reaches the config value; below it both
        // bar and box stay hidden.
        if (GameManager.getTwolv() >= xls.globalData.getItem(2007).value)
        {
            updateLingGanState();//两级解锁后马上刷新
        }
        else
        {
            sp_lingganbar.SetActive(false);
            sp_lingganjifa.SetActive(false);
        }
    }

    void upkitchenLvup(EventData ed = null)
    {
        showKcExp(0);
    }

    void ClickSet()
    {
        UIManager.showPopUp("Set", true);
    }

    //显示+金币
    void showBombGoldTxt(Vector2 v2, string str)
    {
        Text txt = Instantiate(txt_gold_bomb);
        txt.gameObject.SetActive(true);
        txt.transform.SetParent(transform);
        txt.rectTransform.anchoredPosition = new Vector3(v2.x, v2.y + 50, 0);
        txt.text = "+" + str;
        txt.rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1), 1).OnComplete(() => { Destroy(txt.gameObject); });
    }

    //钻石飞行
    void showFlyDiamond(EventData ed = null)
    {
        Vector3 aim_v3 = flydiamond_aim.transform.GetComponent<RectTransform>().localPosition;
        Vector2 start_v2 = new Vector2(0, 0);
        // Each icon first bursts to a random point on a circle with a radius of 100 to 149 around
        // the origin, then flies to the diamond target and goes back to the pool. Example: angle
        // 90 and radius 120 give (120, 0).
        for (int i = 0; i < 10; i++)
        {
            var heart = LeanPool.Spawn(flydiamond, null);
            heart.transform.SetParent(fly_golds);
            heart.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            heart.GetComponent<RectTransform>().localPosition = new Vector3(start_v2.x, start_v2.y, 0f);
            int angle1 = UnityEngine.Random.Range(0, 360);
            int ww2 = UnityEngine.Random.Range(100, 150);
            float w1 = Mathf.Sin(angle1 * Mathf.Deg2Rad) * ww2;
            float h1 = Mathf.Cos(angle1 * Mathf.Deg2Rad) * ww2;
            heart.GetComponent<RectTransform>().DOLocalMove(new Vector3(w1, h1, 0), UnityEngine.Random.Range(0.2f, 0.3f))
                .SetDelay(0.2f).SetEase(Ease.InOutSine).OnComplete(() =>
                {
                    heart.GetComponent<RectTransform>().DOLocalMove(aim_v3, UnityEngine.Random.Range(0.6f, 1f))
                        .SetDelay(UnityEngine.Random.Range(0.05f, 0.2f)).SetEase(Ease.InSine)
                        .OnComplete(() =>
                        {
                            LeanPool.Despawn(heart);
                            bigGold();
                        });
                });
        }
    }

    //金币粒子飞行
    void showFlyGold(EventData ed)
    {
        // The payload is the gold amount as a string, shown as the "+" text.
        showFlyGold((string) ed.data);
    }

    void showFlyGold(string str)
    {
        Vector3 aim_v3 = flygold_aim.transform.GetComponent<RectTransform>().localPosition;
        Vector2 start_v2 = new Vector2(0, 0);
        showBombGoldTxt(start_v2, str);
        // Same two-stage flight as the diamonds, with 15 pooled gold icons and a floating text.
        for (int i = 0; i < 15; i++)
        {
            var heart = LeanPool.Spawn(flygold, null);
            heart.transform.SetParent(fly_golds);
            heart.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            heart.GetComponent<RectTransform>().localPosition = new Vector3(start_v2.x, start_v2.y, 0f);
            int angle1 = UnityEngine.Random.Range(0, 360);
            int ww2 = UnityEngine.Random.Range(100, 150);
            float w1 = Mathf.Sin(angle1 * Mathf.Deg2Rad) * ww2;
            float h1 = Mathf.Cos(angle1 * Mathf.Deg2Rad) * ww2;
            heart.GetComponent<RectTransform>().DOLocalMove(new Vector3(w1, h1, 0), UnityEngine.Random.Range(0.2f, 0.3f))
                .SetDelay(0.2f).SetEase(Ease.InOutSine)
                .OnComplete(() =>
                {
                    heart.GetComponent<RectTransform>().DOLocalMove(aim_v3, UnityEngine.Random.Range(0.6f, 1f))
                        .SetDelay(UnityEngine.Random.Range(0.05f, 0.2f)).SetEase(Ease.InSine)
                        .OnComplete(() =>
                        {
                            LeanPool.Despawn(heart);
                            bigGold();
                        });
                });
        }
    }

    void bigGold()
    {
        small_big_gold.localScale = new Vector3(1.2f, 1.2f, 1f);
        // Each arrival enlarges the icon to 1.2, and smallGold resets it 0.05 s later by method
        // name.
        Invoke("smallGold", 0.05f);
    }

    void smallGold()
    {
        small_big_gold.localScale = Vector3.one;
    }

    //主界面发射灵感
    void showFlyLingGan(EventData ed)
    {
        // The payload is the start position in the bar's local space. The path runs through the
        // midpoint, shifted sideways by -100 to 99, so each orb curves differently.
        Vector2 start_v2 = (Vector2) ed.data;
        Vector3 aim_v3 = flylinggan_aim.transform.GetComponent<RectTransform>().localPosition;
        GameObject heart = Instantiate(flylinggan); //发射的灵感
        heart.transform.SetParent(transform);
        heart.transform.localScale = new Vector3(1f, 1f, 1f);
        heart.GetComponent<RectTransform>().localPosition = new Vector3(start_v2.x, start_v2.y, 0f);
        Vector3[] v3a = new Vector3[3];
        v3a[0] = new Vector3(start_v2.x, start_v2.y, 0f);
        v3a[1] = new Vector3((start_v2.x + aim_v3.x) / 2 + UnityEngine.Random.Range(-100, 100),
            (start_v2.y + aim_v3.y) / 2, 0f);
        v3a[2] = new Vector3(aim_v3.x, aim_v3.y, 0f);

        heart.GetComponent<RectTransform>().DOLocalPath(v3a, 1.0f, PathType.CatmullRom, PathMode.Full3D)
            .OnComplete(() =>
            {
                Destroy(heart);
                // The orb is destroyed when it arrives, and then a configured amount of
                // inspiration is added.
                addLingGan(xls.globalData.getItem(2003).value); //设置灵感值
            });
    }

    //灵感值的增加
    void addLingGan(int num)
    {
        // Switching the effect off and on restarts it on every gain.
        eff_linggan.gameObject.SetActive(false);
        eff_linggan.gameObject.SetActive(true);
        linggan_num += num;
        // Clamped to the goal. Example: need 100, current 95, adding 10 gives 100.
        if (linggan_num > GameManager.lingganData.need)
            linggan_num = GameManager.lingganData.need;
        GameManager.kc.setCurrLingGan(linggan_num);
    }

    void updateLingGanState(EventData ed = null)
    {
        txt_linggan_lv.text = GameManager.lingganData.id.ToString();
        linggan_num = GameManager.km.curr_linggan_exp;
        // The glow slides across 220 units starting at -80: empty is -80, half is 30, full is 140.
        // The fill tweens to the same ratio.
        bar_effect.DOAnchorPosX(((float) linggan_num / GameManager.lingganData.need) * 220 - 80, 0.5f);
        img_linggan_bar.DOFillAmount(((float) linggan_num / GameManager.lingganData.need), 0.5f);
        // When full, the bar is swapped for the box that can be opened. A guide hand is shown
        // below a configured level id, and ids 1 and 2 also report a task statistic.
        if (linggan_num >= GameManager.lingganData.need)
        {
            sp_lingganjifa.SetActive(true); //激发盒子
            sp_lingganbar.SetActive(false);
            if (GameManager.lingganData.id < xls.globalData.getItem(22).value)
            {
                guild_hand.SetActive(true);
                if (GameManager.lingganData.id == 1)
                {
                    StatisticsManager.S.TaskEvent(1341, 1);
                }
                else if (GameManager.lingganData.id == 2)
                {
                    StatisticsManager.S.TaskEvent(1343, 1);
                }
            }
            else
                guild_hand.SetActive(false);
        }
        else
        {
            guild_hand.SetActive(false);
            sp_lingganjifa.SetActive(false);
            sp_lingganbar.SetActive(true);
        }
    }

    void clickOpenLingGan()
    {
        Debuger.IDebug.Log("clickOpenLingGan......");
         
        // Reports the click for level ids 1 and 2, matching the events sent when the box fills.
        if (GameManager.lingganData.id == 1)
        {
            StatisticsManager.S.TaskEvent(1342, 1);
        }
        else if (GameManager.lingganData.id == 2)
        {
            StatisticsManager.S.TaskEvent(1344, 1);
        }
        UIManager.showPopUp("ZhuanPan", true);
    }

    /// <summary>
    /// Resets both the local count and the stored model value to zero.
    /// </summary>
    void cleanLingGan()
    {
        linggan_num = 0;
        GameManager.km.curr_linggan_exp = linggan_num;
    }

    void clickUpdate()
    {
        // The button is moved back under the bar's parent before the popup opens.
        btn_update_guild_light.gameObject.SetActive(false);
        btn_update.transform.SetParent(img_bar.transform.parent);
        // Only the first click saves the key and finishes the upgrade guide; later clicks skip
        // this.
        if (!ES3.KeyExists("guild_update_kitchen"))
        {
            ES3.Save("guild_update_kitchen", 1);
            GuildManager.S.finishGuildUpKitchen();
        }

        Debuger.IDebug.Log("clickUpdate");
        UIManager.showPopUp("RestaurantLvUp", true);
        btn_update.gameObject.SetActive(false);
    }

    void showLv()
    {
        txt_kitchen_lv.text = "Lv." + GameManager.km.total_upkitchen_lv;
    }

    void OnDestroy()
    {
        clean();
    }

    public void addexp(EventData ed = null)
    {
        showKcExp((int) ed.data);
    }

    public void showKcExp(int add)
    {
        // Example: exp 50 with cfg.exp 200 gives 50 / 200 * 175 = 43.75 wide.
        int bar_max = 175;
        showLv();
        xls.upkitchenData cfg = GameManager.upkitchenData;
        bool canup = false;
        if (GameManager.km.total_upkitchen_exp >= cfg.exp)
            canup = true;

        float e1 = ((float) GameManager.km.total_upkitchen_exp / cfg.exp) * bar_max;

        // A negative add leaves the bar width unchanged but still updates the button.
        if (add >= 0)
        {
            img_bar.rectTransform.DOSizeDelta(new Vector2(e1, 16), 1f);
        }

        // The button shows once experience reaches the level requirement, and the guide starts
        // while its key is not saved.
        btn_update.gameObject.SetActive(canup);
        if (canup)
        {
            if (!ES3.KeyExists("guild_update_kitchen"))
            {
                GuildManager.S.startGuildUpKitchen();
            }
        }
    }
}
