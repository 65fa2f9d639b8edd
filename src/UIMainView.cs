/*
 * Drives the main upgrade screen: three upgrade buttons (btn0 food, btn1 man, btn2 desk) show
 * level, cost and progress, and switch between a lit, a gray and an ad-offer state as gold
 * changes. Start resolves child widgets by name, then wires button clicks and Eee events, then
 * draws the first state. A click either upgrades at once through kc or records a pending type in
 * updateType and shows a reward video. The VideoSucc event later applies the upgrade that type
 * names. OnDestroy undoes the Eee subscriptions, and the component publishes itself through the
 * static S.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Lean.Pool;
using Random = UnityEngine.Random;

/// <summary>
/// Panel whose visibility is driven by the BasePanel lifecycle overrides and by the
/// hide_show_main_top_gold event.
/// </summary>
public class UIMainView : BasePanel
{
    public Button btn0;
    public Button btn1;
    public Button btn2;
    public Button btn_redbag;
    public Button btn_star;
    public GameObject sp_gold;
    public Transform sp_diamond;
    private Text txt0_lv;
    private Text txt1_lv;
    private Text txt2_lv;
    private Text txt0_gold;
    private Text txt1_gold;
    private Text txt2_gold;
    /// <summary>
    /// The _ori texts show the cost before up_dazhe is applied; dazheChanged makes them visible
    /// only while up_dazhe is below 1.
    /// </summary>
    private Text txt0_gold_ori;
    private Text txt1_gold_ori;
    private Text txt2_gold_ori;
    public Image img_gray0;
    public Image img_gray1;
    public Image img_gray2;
    /// <summary>
    /// Found from each button's "light" child and hidden in InitView; clickman and clickdesk hide
    /// theirs again. These differ from the light0..light2 Transforms, which showHideLight toggles.
    /// </summary>
    private Image img_light0;
    private Image img_light1;
    private Image img_light2;
    //条
    private Image bar_food;
    private Image bar_food_di;
    private Image bar_man;
    private Image bar_man_di;
    private Image bar_desk;
    private Image bar_desk_di;
    
    public Transform down;
    public Transform light0;
    public Transform light1;
    public Transform light2;
    public Transform fly_random;
    public Text txt_gold_fly;
    public Text txt_gold_bomb;
    public Text txt_gold_time;
    public Text txt_diamond;
    public Button btn_gold;

    public ShowADBtn adbtn0;
    public ShowADBtn adbtn1;
    public ShowADBtn adbtn2;
    
    /// <summary>
    /// Child "down" of this panel, resolved in InitView; buttons, the diamond widget and the flying
    /// exp sprites are reparented under it.
    /// </summary>
    private Transform tr_down;
    
    
    /// <summary>
    /// Added as a component in InitView; supplies the level thresholds the three progress bars are
    /// drawn between.
    /// </summary>
    private UIMainCtrl mainctrl;
    /// <summary>
    /// Read through GameManager on every access rather than cached, so these follow whatever
    /// GameManager currently holds.
    /// </summary>
    private KCtrl kc { get { return GameManager.kc; } }
    private KModel km { get { return GameManager.km; } }
    
    /// <summary>
    /// Assigned in Awake; if more than one instance awakes, the last one wins.
    /// </summary>
    public static UIMainView S; //自身实例
    
    public void Awake()
    {
        DontDestroyOnLoad(this);
        S = this;
    }
    
    /// <summary>
    /// Order matters: InitView must fill the widget references before any handler or refresh uses
    /// them. showHideLight runs after dazheChanged so that its ad-offer branch can hide cost texts
    /// that dazheChanged just turned on.
    /// </summary>
    public void Start()
    {
        InitView();
        InitEvent();
        dazheChanged();
        showHideLight(km.gold);
        twolv_update();
        
        // Invoked by method name, so renaming updateDay stops the ten-second refresh without a
        // compile error.
        InvokeRepeating("updateDay", 1.0f, 10f);
        
        GuildManager.S.startGuild();
        TriggerEventInit();
    }

    void updateDay()
    {
         km.updateDay();
    }
    
    private void InitView()
    {
        // 0 means no upgrade is waiting on a reward video.
        updateType = 0;
        mainctrl = transform.gameObject.AddComponent<UIMainCtrl>();
        tr_down = transform.Find("down");
        // Every button must have children named txt_lv, txt_name, txt_gold, txt_gold_ori, light,
        // img_bar and img_di; a missing one makes Find return null and GetComponent throw.
        txt0_lv = btn0.transform.Find("txt_lv").GetComponent<Text>();
        txt1_lv = btn1.transform.Find("txt_lv").GetComponent<Text>();
        txt2_lv = btn2.transform.Find("txt_lv").GetComponent<Text>();

        Text txt0_name = btn0.transform.Find("txt_name").GetComponent<Text>();
        Text txt1_name = btn1.transform.Find("txt_name").GetComponent<Text>();
        Text txt2_name = btn2.transform.Find("txt_name").GetComponent<Text>();
        txt0_name.text = LangManager.getStringById(101);
        txt1_name.text = LangManager.getStringById(103);
        txt2_name.text = LangManager.getStringById(104);
        
        txt0_gold = btn0.transform.Find("txt_gold").GetComponent<Text>();
        txt1_gold = btn1.transform.Find("txt_gold").GetComponent<Text>();
        txt2_gold = btn2.transform.Find("txt_gold").GetComponent<Text>();

        txt0_gold_ori = btn0.transform.Find("txt_gold_ori").GetComponent<Text>();
        txt1_gold_ori = btn1.transform.Find("txt_gold_ori").GetComponent<Text>();
        txt2_gold_ori = btn2.transform.Find("txt_gold_ori").GetComponent<Text>();
        
        img_light0 = btn0.transform.Find("light").GetComponent<Image>();
        img_light1 = btn1.transform.Find("light").GetComponent<Image>();
        img_light2 = btn2.transform.Find("light").GetComponent<Image>();
        img_light0.gameObject.SetActive(false);
        img_light1.gameObject.SetActive(false);
        Debuger.IDebug.Log("++++++++++++++++++++++++++++1");
        img_light2.gameObject.SetActive(false);
        //三个条的实例
        bar_food = btn0.transform.Find("img_bar").GetComponent<Image>();
        bar_food_di = btn0.transform.Find("img_di").GetComponent<Image>();
        bar_man = btn1.transform.Find("img_bar").GetComponent<Image>();
        bar_desk = btn2.transform.Find("img_bar").GetComponent<Image>();
        
        bar_man_di = btn1.transform.Find("img_di").GetComponent<Image>();
        bar_desk_di = btn2.transform.Find("img_di").GetComponent<Image>();
    }

    private void InitEvent()
    {
        // Each Eee.on below has a matching Eee.off in clean; a new subscription needs both.
        btn0.onClick.AddListener(clickfood);
        btn1.onClick.AddListener(clickman);
        btn2.onClick.AddListener(clickdesk);
        btn_redbag.onClick.AddListener(clickRedbag);
        btn_star.onClick.AddListener(clickstar);
        btn_gold.onClick.AddListener(ClickInvestor);
        Eee.on(UIEvent.upfood_lvup, showFoodLv);
        Eee.on(UIEvent.updesk_lvup, showDeskLv);
        Eee.on(UIEvent.upman_lvup, showManLv);
        Eee.on(UIEvent.gold_changed, goldChanged);
        Eee.on(UIEvent.show_fly_gold_txt, showFlyGoldTxt);
        Eee.on(UIEvent.hide_show_main_top_gold, showOrHide);
        Eee.on(UIEvent.up_dazhe_changed, dazheChanged);
        Eee.on(UIEvent.twolv_update, twolv_update);
        Eee.on(UIEvent.update_star_exp, update_star_exp);
        
        Eee.on(SDKEvent.VideoSucc, VideoUpdate);
        Eee.on(SDKEvent.VideoReLoad, VideoClose);
        
        Eee.on(UIEvent.diamond_changed, showDiamond);
    }

    private void showDiamond(EventData eventArg = null)
    {
        // The first division is integer division, so a diamond value of 12345 becomes 123 and then
        // 1.23 before formatting.
        txt_diamond.text = LangManager.getStringById(9013, GameManager.diamond/100/100f);
        
    }

    /// <summary>
    /// Cancelling first keeps repeated calls from stacking. clickdesk then runs every 0.2 s after
    /// 0.5 s until stopautoDesk, and each tick goes through clickdesk's own guards.
    /// </summary>
    public void autoDesk()
    {
        CancelInvoke("clickdesk");
        InvokeRepeating("clickdesk", 0.5f, 0.2f);
    }

    public void stopautoDesk()
    {
        CancelInvoke("clickdesk");
    }
    
    void Update()
    {
    }

    /// <summary>
    /// Compares the time since GameManager.lastStarUpTime with global item 5002. Both use
    /// TimeUtil.GetTimeStamp units. If the period has not elapsed, TimeType.Investor is raised with
    /// the remainder: a value of 600 with 200 elapsed sends 400.
    /// </summary>
    private void TriggerEventInit()
    {
        int time = xls.globalData.getItem(5002).value;
        long curMin = TimeUtil.GetTimeStamp() - GameManager.lastStarUpTime;
        if (curMin < time)
        {
            Eee.Invoke(TimeType.Investor, time - curMin);
        }
    }

    /// <summary>
    /// ed.data must be a boxed bool; the whole panel is shown or hidden with it.
    /// </summary>
    private void showOrHide(EventData ed)
    {
        bool bl = (bool) ed.data;
        gameObject.SetActive(bl);
    }

    /// <summary>
    /// The lifecycle overrides only toggle this GameObject; OnPause also logs.
    /// </summary>
    public override void OnEnter()
    {
        gameObject.SetActive(true);
    }
    public override void OnPause()
    {
        Debuger.IDebug.Log("++++++++++++++++++++++++++++OnPause");
        gameObject.SetActive(false);
    }
    public override void OnResume()
    {
        gameObject.SetActive(true);
    }
    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ed.data must be a boxed int giving how many exp sprites to fly. The first time the ES3 key
    /// is absent, it is saved and the star guide is scheduled 0.6 s later, so that guide fires once
    /// per save.
    /// </summary>
    private void update_star_exp(EventData ed = null)
    {
        showFlyExp((int)ed.data);
        if (!ES3.KeyExists("guild_click_star"))
        {
            ES3.Save<int>("guild_click_star", 1);
            Invoke("showGuildStar", 0.6f);
        }
    }

    private void showGuildStar()
    {
        GuildManager.S.startGuildClickStar();
    }

    /// <summary>
    /// Convenience overload that flies five sprites.
    /// </summary>
    private void showFlyExp()
    {
        showFlyExp(5);
    }

    /// <summary>
    /// Each sprite comes from LeanPool at tr_down's local origin and first bursts to a random point
    /// 60–100 units away. It then follows a Catmull-Rom path toward the star button's local
    /// position. At the end it goes back to the pool and bigGold is called.
    /// </summary>
    private void showFlyExp(int num)
    {
        Vector3 aim_v3 = btn_star.transform.GetComponent<RectTransform>().localPosition;
        Vector2 start_v2 = new Vector2(0f, 0f);
        for (int i = 0; i < num; i++)
        {
            GameObject heart = LeanPool.Spawn(flyexp);
            heart.transform.SetParent(tr_down);
            heart.transform.localScale = new Vector3(1.1f,1.1f,1);
            heart.GetComponent<RectTransform>().localPosition = new Vector3(start_v2.x, start_v2.y);
            int angle = Random.Range(0, 360);
            int r = Random.Range(60, 100);
            // Sine feeds X and cosine feeds Y, so angle 0 points straight up; angle 90 with r 80
            // gives (80, 0).
            float XX = Mathf.Sin(angle * Mathf.Deg2Rad) * r;
            float YY = Mathf.Cos(angle * Mathf.Deg2Rad) * r;
            heart.GetComponent<RectTransform>().DOLocalMove(new Vector3(XX, YY, 0), Random.Range(0.2f, 0.3f)).SetEase(Ease.OutCirc).OnComplete((() =>
            {
                // The middle point bends the curve sideways: with XX 80 and target x 200, its x is
                // 140 plus 80, shifted by up to 10 either way.
                Vector3[] paths = new Vector3[]
                {
                    new Vector3(XX, YY, 0f),
                    new Vector3((XX + aim_v3.x) / 2 + Random.Range(-10, 10) + XX, (YY + aim_v3.y) / 2, 0f),
                    new Vector3(aim_v3.x, aim_v3.y, 0f)
                };
                heart.GetComponent<RectTransform>()
                    .DOLocalPath(paths, Random.Range(0.6f, 1.2f), PathType.CatmullRom, PathMode.Full3D).SetDelay(Random.Range(0.05f,0.2f)).OnComplete((() =>
                    {
                        LeanPool.Despawn(heart, 0);
                        bigGold();
                    }));
            }));
        }
    }

    private void bigGold()
    {
    }

    /// <summary>
    /// Three widgets unlock as GameManager.getTwolv() reaches the thresholds in global items 4004
    /// (star), 5003 (gold) and 8003 (diamond). The diamond one also needs GameManager.isTixian.
    /// </summary>
    private void twolv_update(EventData ed = null)
    {
        if (GameManager.getTwolv() >= xls.globalData.getItem(4004).value)
        {
            btn_star.gameObject.SetActive(true);
        }
        else
        {
            btn_star.gameObject.SetActive(false);
        }

        if (GameManager.getTwolv() >= xls.globalData.getItem(5003).value)
        {
            sp_gold.gameObject.SetActive(true);
        }
        else
        {
            sp_gold.gameObject.SetActive(false);
        }

        if (GameManager.getTwolv() >= xls.globalData.getItem(8003).value)
        {
            sp_diamond.gameObject.SetActive(GameManager.isTixian);
        }
        else
        {
            sp_diamond.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Refreshes all three texts, then lays out by the up_dazhe multiplier. Below 1 (e.g. 0.8) the
    /// original price is shown and the discounted price moves up to y -32. At 1 or more only the
    /// discounted text shows, at y -44.
    /// </summary>
    private void dazheChanged(EventData ed = null)
    {
        showFoodLv();
        showDeskLv();
        showManLv();
        if (GameManager.up_dazhe < 1f)
        {
            txt0_gold_ori.gameObject.SetActive(true);
            txt1_gold_ori.gameObject.SetActive(true);
            txt2_gold_ori.gameObject.SetActive(true);
            
            txt0_gold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -32f);
            txt1_gold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -32f);
            txt2_gold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -32f);
        }
        else
        {
            txt0_gold_ori.gameObject.SetActive(false);
            txt1_gold_ori.gameObject.SetActive(false);
            txt2_gold_ori.gameObject.SetActive(false);
            
            txt0_gold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -44f);
            txt1_gold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -44f);
            txt2_gold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -44f);
        }
        
    }

    /// <summary>
    /// The cost texts are turned back on first because a previous showHideLight may have hidden
    /// them for the ad offer; showHideLight then decides again.
    /// </summary>
    private void goldChanged(EventData eventArg = null)
    {
        txt0_gold.gameObject.SetActive(true);
        txt1_gold.gameObject.SetActive(true);
        txt2_gold.gameObject.SetActive(true);
        showHideLight(km.gold);
    }

    /// <summary>
    /// Handles each button in turn. Gold at or above the cost times up_dazhe (built by getBigInt
    /// with its unit) lights the button and hides the ad offer. Otherwise, if the ad button's
    /// checkShow passes, the ad offer replaces the cost texts and the button stays lit. Failing
    /// both, it goes gray.
    /// </summary>
    private void showHideLight(System.Numerics.BigInteger gold)
    {
        if (gold >= GameManager.getBigInt(GameManager.upfoodData.cost * GameManager.up_dazhe, GameManager.upfoodData.unitC))
        {
            light0.gameObject.SetActive(true);
            img_gray0.gameObject.SetActive(false);
            adbtn0.hideAdBtn();
        }
        else
        {
            if (adbtn0.checkShow())
            {
                adbtn0.showAdBtn();
                txt0_gold_ori.gameObject.SetActive(false);
                txt0_gold.gameObject.SetActive(false);
                light0.gameObject.SetActive(true);
                img_gray0.gameObject.SetActive(false);
            }
            else
            {
                light0.gameObject.SetActive(false);
                img_gray0.gameObject.SetActive(true);
            }
        }

        if (gold >= GameManager.getBigInt(GameManager.upmanData.cost * GameManager.up_dazhe, GameManager.upmanData.unitC))
        {
            light1.gameObject.SetActive(true);
            img_gray1.gameObject.SetActive(false);
            adbtn1.hideAdBtn();
        }
        else
        {
            if (adbtn1.checkShow())
            {
                adbtn1.showAdBtn();
                txt1_gold_ori.gameObject.SetActive(false);
                txt1_gold.gameObject.SetActive(false);
                light1.gameObject.SetActive(true);
                img_gray1.gameObject.SetActive(false);
            }
            else
            {
                light1.gameObject.SetActive(false);
                img_gray1.gameObject.SetActive(true);
            }
        }

        if (gold >= GameManager.getBigInt(GameManager.updeskData.cost * GameManager.up_dazhe, GameManager.updeskData.unitC))
        {
            light2.gameObject.SetActive(true);
            img_gray2.gameObject.SetActive(false);
            adbtn2.hideAdBtn();
        }
        else
        {
            if (adbtn2.checkShow())
            {
                adbtn2.showAdBtn();
                txt2_gold_ori.gameObject.SetActive(false);
                txt2_gold.gameObject.SetActive(false);
                light2.gameObject.SetActive(true);
                img_gray2.gameObject.SetActive(false);
            }
            else
            {
                light2.gameObject.SetActive(false);
                img_gray2.gameObject.SetActive(true);
            }
        }
    }

    private void showFoodBar()
    {
        // Unlike the man and desk bars, the lower bound here is offset by 1.
        int preMinFood = mainctrl.getPrevAddFood(km.upfoodlv) + 1;
        int nextMaxFood = mainctrl.getNextAddFood(km.upfoodlv);
        Debuger.IDebug.Log("showFoodBar????", km.upfoodlv, preMinFood, nextMaxFood);
        // When the range is empty or inverted the bar is drawn at zero width, which also avoids
        // dividing by zero.
        if (nextMaxFood <= preMinFood)
        {
            bar_food.rectTransform.sizeDelta = new Vector2(0f, 8f);
        }else{
            // Fill is the level's position in the range times 210 px: previous 9 (so 10), next 20
            // and level 15 give 0.5, i.e. 105 px.
            float value = (km.upfoodlv - preMinFood) * 1f / (nextMaxFood - preMinFood);
            bar_food.rectTransform.sizeDelta = new Vector2(value * 210, 8f);
        }
    }
    
    /// <summary>
    /// Writes level, discounted and original cost, redraws the bar and raises
    /// gold_sec_update_just_show. At total_upfood_id the cost text is replaced by string 112,
    /// matching clickfood, which refuses to upgrade at that id.
    /// </summary>
    private void showFoodLv(EventData eventArg = null)
    {
        txt0_lv.text = LangManager.getStringById(102, km.upfoodlv);
        txt0_gold.text = StringUtil.g3(GameManager.upfoodData.cost * GameManager.up_dazhe) + StringUtil.getUnitString(GameManager.upfoodData.unitC);
        txt0_gold_ori.text = StringUtil.g3(GameManager.upfoodData.cost) + StringUtil.getUnitString(GameManager.upfoodData.unitC);
        showFoodBar();
        Eee.Invoke(UIEvent.gold_sec_update_just_show);
        if (GameManager.upfoodData.id == GameManager.total_upfood_id)
        {
            txt0_gold.text = LangManager.getStringById(112);
        }
    }
    /// <summary>
    /// Same steps as showFoodLv for btn1, with total_upman_id as the final entry.
    /// </summary>
    private void showManLv(EventData eventArg = null)
    {
        txt1_lv.text = LangManager.getStringById(102, km.upmanlv);
        txt1_gold.text = StringUtil.g3(GameManager.upmanData.cost * GameManager.up_dazhe) + StringUtil.getUnitString(GameManager.upmanData.unitC);
        txt1_gold_ori.text = StringUtil.g3(GameManager.upmanData.cost) + StringUtil.getUnitString(GameManager.upmanData.unitC);
        showManBar();
        Eee.Invoke(UIEvent.gold_sec_update_just_show);
        if (GameManager.upmanData.id == GameManager.total_upman_id)
        {
            txt1_gold.text = LangManager.getStringById(112);
        }
    }

    /// <summary>
    /// The lower bound is used as returned, so a level equal to it draws an empty bar.
    /// </summary>
    private void showManBar()
    {
        int preMinMan = mainctrl.getPrevAddMan(km.upmanlv);
        int nextMaxMan = mainctrl.getNextAddMan(km.upmanlv);
        Debuger.IDebug.Log("????", km.upmanlv, preMinMan, nextMaxMan);
        
        if (nextMaxMan <= preMinMan)
        {
            bar_man.rectTransform.sizeDelta = new Vector2(0f, 8f);
        }else{
            float value = (km.upmanlv - preMinMan) * 1f / (nextMaxMan - preMinMan);
            bar_man.rectTransform.sizeDelta = new Vector2(210 * value, 8f);
        }
    }
    
    /// <summary>
    /// Same steps as showFoodLv for btn2, with total_updesk_id as the final entry.
    /// </summary>
    private void showDeskLv(EventData eventArg = null)
    {
        txt2_lv.text = LangManager.getStringById(102, km.updesklv);
        txt2_gold.text = StringUtil.g3(GameManager.updeskData.cost * GameManager.up_dazhe) + StringUtil.getUnitString(GameManager.updeskData.unitC);
        txt2_gold_ori.text = StringUtil.g3(GameManager.updeskData.cost) + StringUtil.getUnitString(GameManager.updeskData.unitC);
        showDeskBar();
        Eee.Invoke(UIEvent.gold_sec_update_just_show);
        if (GameManager.updeskData.id == GameManager.total_updesk_id)
        {
            txt2_gold.text = LangManager.getStringById(112);
        }
    }
    
    private void showDeskBar()
    {
        int preMinDesk = mainctrl.getPrevAddDesk(km.updesklv);
        int nextMaxDesk = mainctrl.getNextAddDesk(km.updesklv);
        if (nextMaxDesk <= preMinDesk)
        {
            bar_desk.rectTransform.sizeDelta = new Vector2(0f, 8f);
        }
        else
        {
            float value = (km.updesklv - preMinDesk) * 1f / (nextMaxDesk - preMinDesk);
            bar_desk.rectTransform.sizeDelta = new Vector2(value * 210, 8f);
        }
    }
    
    
    /// <summary>
    /// Clones the txt_gold_fly template under this panel 50 units above v2 and raises it to 100
    /// above over one second. The clone is then destroyed rather than pooled.
    /// </summary>
    private void showFlyGoldTxt(Vector2 v2, string str)
    {
        Text txt = Instantiate(txt_gold_fly);
        txt.gameObject.SetActive(true);
        txt.transform.SetParent(transform);
        txt.rectTransform.anchoredPosition = new Vector3(v2.x, v2.y + 50, 0);
        txt.text = "+" + str;
        txt.rectTransform.DOAnchorPosY(v2.y + 100, 1f).OnComplete((() =>
        {
            Destroy(txt.gameObject);
        }));
    }
    private void showFlyGoldTxt(EventData ed = null)
    {
        // ed.data must be a boxed Vector2; the shown amount always comes from
        // GameManager.lastGoldBigStr.
        Vector2 v2 = (Vector2) ed.data;
        showFlyGoldTxt(v2, GameManager.lastGoldBigStr);
    }
    private void ClickInvestor()
    {
        UIManager.showPopUp("Investor");
    }
    
    private void clickRedbag()
    {
        UIManager.showPopUp("RedBag");
        // Moves the diamond widget under tr_down before the guide step is reported finished.
        sp_diamond.transform.SetParent(tr_down);

        GuildManager.S.finishGuildClickRedBag();
    }
    private void clickstar()
    {
        UIManager.showPopUp("StarUpPop");
        // Moves the star button under tr_down at a fixed position before the star guide is
        // reported finished.
        btn_star.transform.SetParent(tr_down);
        btn_star.GetComponent<RectTransform>().anchoredPosition = new Vector2(55,250);
        
        GuildManager.S.finishGuildClickStar();
    }

    private void clickdachu()
    {
        UIManager.showPopUp("PopDaChu");
    }
    
    private void clickdiamond()
    {
    }
    private void clickgold()
    {
        kc.addGold(100000, true);
    }

    /// <summary>
    /// Pending reward-video upgrade: 1 food, 2 desk, 3 man. These do not follow button order, since
    /// desk is btn2 but type 2 and man is btn1 but type 3.
    /// </summary>
    private int updateType;
    /// <summary>
    /// Prefab spawned through LeanPool by showFlyExp.
    /// </summary>
    public UnityEngine.GameObject flyexp;

    /// <summary>
    /// Runs on VideoSucc and applies the upgrade recorded by the click that requested the video. It
    /// starts that ad button's cooldown, passes true to kc, and reports task 4041. Any other
    /// updateType does nothing. updateType is not cleared here; only VideoClose resets it.
    /// </summary>
    public void VideoUpdate(EventData data = null)
    {
        if (updateType == 1)
        {
            // 升级食物
            adbtn0.startCD();
            kc.addFoodLv(true);
            StatisticsManager.S.TaskEvent(4041, 1);
        }
        else if (updateType == 2)
        {
            // 升级招揽
            adbtn2.startCD();
            kc.addDeskLv(true);
            StatisticsManager.S.TaskEvent(4041, 1);
        }
        else if (updateType == 3)
        {
            // 升级厨师
            adbtn1.startCD();
            kc.addManLv(true);
            StatisticsManager.S.TaskEvent(4041, 1);
        }
    }

    /// <summary>
    /// Runs on VideoReLoad and drops any pending upgrade.
    /// </summary>
    private void VideoClose(EventData data)
    {
        updateType = 0;
    }
    
    private void clickfood()
    {
        // Ignored until the kitchen is loaded or once the final food entry is reached.
        if (!GameManager.isKitchenLoaded) return;
        if (GameManager.upfoodData.id == GameManager.total_upfood_id) return;
        KSpd.S.stopOnceClick();
        // In ad-offer mode the upgrade waits for VideoSucc. Otherwise it is applied at once and
        // KForceAD is asked for its forced video.
        if (adbtn0.isVideobtn())
        {
            updateType = 1;
            StatisticsManager.S.TaskEvent(3041, 1);
            SDKManager.S.ShowExpAd_Reward();
        }
        else
        {
            kc.addFoodLv();
            KForceAD.S.showForceVideoAD();
        }
        Debuger.IDebug.Log("clickfood");
    }

    /// <summary>
    /// Same flow as clickfood for the desk, with updateType 2. It also reparents btn2, hides its
    /// light and completes guide step 2 when that step is current.
    /// </summary>
    private void clickdesk()
    {
        if (!GameManager.isKitchenLoaded) return;
        if (GameManager.updeskData.id == GameManager.total_updesk_id) return;
        
        KSpd.S.stopOnceClick();
        btn2.transform.SetParent(tr_down);
        img_light2.gameObject.SetActive(false);
        Debuger.IDebug.Log("clickdesk??????????????????", GuildManager.S.getStep());
        if (GuildManager.S.getStep() == 2)
        {
            GuildManager.S.finishStep2();
        }
        if (adbtn2.isVideobtn())
        {
            updateType = 2;
            StatisticsManager.S.TaskEvent(3041, 1);
            SDKManager.S.ShowExpAd_Reward();
        }
        else
        {
            kc.addDeskLv();
            KForceAD.S.showForceVideoAD();
        }
    }

    /// <summary>
    /// Same flow as clickdesk for the man button, with updateType 3 and guide step 1.
    /// </summary>
    private void clickman()
    {
        Debuger.IDebug.Log("点击upman");
        if (!GameManager.isKitchenLoaded) return;
        if (GameManager.upmanData.id == GameManager.total_upman_id) return;
        
        KSpd.S.stopOnceClick();
        btn1.transform.SetParent(tr_down);
        img_light1.gameObject.SetActive(false);
        if (GuildManager.S.getStep() == 1)
        {
            GuildManager.S.finishStep1();
        }
        if (adbtn1.isVideobtn())
        {
            updateType = 3;
            StatisticsManager.S.TaskEvent(3041, 1);
            SDKManager.S.ShowExpAd_Reward();
        }
        else
        {
            kc.addManLv();
            KForceAD.S.showForceVideoAD();
        }
    }

    void OnDestroy()
    {
        clean();
    }

    /// <summary>
    /// Removes the main button listeners and every Eee subscription made in InitEvent. The same
    /// method groups must be passed so Eee can match them.
    /// </summary>
    private void clean()
    {
        btn0.onClick.RemoveAllListeners();
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn_star.onClick.RemoveAllListeners();
        Eee.off(UIEvent.upfood_lvup, showFoodLv);
        Eee.off(UIEvent.updesk_lvup, showDeskLv);
        Eee.off(UIEvent.upman_lvup, showManLv);
        Eee.off(UIEvent.gold_changed, goldChanged);
        Eee.off(UIEvent.show_fly_gold_txt, showFlyGoldTxt);
        Eee.off(UIEvent.hide_show_main_top_gold, showOrHide);
        Eee.off(UIEvent.up_dazhe_changed, dazheChanged);
        Eee.off(UIEvent.twolv_update, twolv_update);
        Eee.off(UIEvent.update_star_exp, update_star_exp);
        Eee.off(UIEvent.diamond_changed, showDiamond);
        Eee.off(SDKEvent.VideoSucc, VideoUpdate);
        Eee.off(SDKEvent.VideoReLoad, VideoClose);
    }
}
