/*
 * Investor pop-up that pays gold for a reward video, on a cooldown. Init compares the seconds
 * since GameManager.lastStarUpTime with globalData item 5002. While cooling down, the button is
 * greyed and disabled, and RefreshNextTime runs every second until it re-enables it. The reward is
 * goldEverySec times a gear factor taken from the averaged upgrade levels. When
 * CommonVideoBtn_Investor fires, ClickVideo pays that reward, restarts the cooldown, closes the
 * panel and starts the Investor timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvestorPanel : BasePopPanel
{
    public Button btnClose;
    public CommonBtnVideo btnVideo;
    public Text lbTitle;
    public Text lbDesc;
    public CommonItem comItem;

    /// <summary>
    /// Computed in Init and paid unchanged by ClickVideo.
    /// </summary>
    System.Numerics.BigInteger totalGet;
    void OnDestroy()
    {
        Eee.off(UIEvent.CommonVideoBtn_Investor, ClickVideo);
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        btnClose.onClick.RemoveAllListeners();
    }

    protected override void InitEvent()
    {
        base.InitEvent();
        Eee.on(UIEvent.CommonVideoBtn_Investor, ClickVideo);
        btnClose.onClick.AddListener(ClickClose);
    }

    protected override void InitView()
    {
        base.InitView();
        lbTitle.text = LangManager.getStringById(6001);
        Init();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SDKManager.S.ShowExp();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SDKManager.S.HideExpressAd();
    }

    public void Init()
    {
        int intervalSeconds = xls.globalData.getItem(5002).value;
        long costTime = TimeUtil.GetTimeStamp(true) - GameManager.lastStarUpTime;
        if (costTime < intervalSeconds)
        {
            btnVideo.bg.sprite = AtlasManager.getSpriteInAtlas(KAtlas.common2, "bt_hui");
            InvokeRepeating("RefreshNextTime", 1f, 1f);
            lbDesc.text = LangManager.getStringById(6003, (intervalSeconds - costTime)+"s");
            btnVideo.SetBtnEnable(false);
        } else
        {
            lbDesc.text = LangManager.getStringById(6004);
            btnVideo.SetBtnEnable(true);
        }

        // Mean of the three upgrade levels, rounded up; levels 10, 11 and 13 give 34/3 = 11.33, so
        // 12.
        float gearRate = Mathf.Ceil((GameManager.km.updesklv + GameManager.km.upmanlv + GameManager.km.upfoodlv)/ 3f);
        // The data version picks the curve, and an unknown version keeps the rounded mean; for
        // example, v1 with a mean of 5 gives log10(10)*2000-1500 = 500.
        switch (APKManager.xlsdataver)
        {
            case "v1":
                gearRate = Mathf.Log10(gearRate + 5) * 2000 - 1500;
                break;
            case "v2":
                gearRate = Mathf.Pow(2.7f, (0.0010f * gearRate)) * 1200 - 800;
                break;
            case "v3":
                gearRate = Mathf.Pow(2.7f, (0.0010f * gearRate)) * 4000 - 2800;
                break;
        }
        Debuger.IDebug.Log("投资", gearRate);
        // Truncated toward zero before it multiplies the BigInteger gold rate.
        int gearInt = (int)gearRate;
        var perSec = System.Numerics.BigInteger.Multiply(Gongshi.goldEverySec(), gearInt);
        totalGet = perSec;
        comItem.InitCommon(LangManager.getStringById(6002, StringUtil.getValidString(perSec)));
        btnVideo.Init(UIEvent.CommonVideoBtn_Investor, LangManager.getStringById(6005));
        Debuger.IDebug.Log("投资者", lbDesc.text , comItem.lbCnt.text);
    }

    void RefreshNextTime()
    {
        int intervalSeconds = xls.globalData.getItem(5002).value;
        long costTime = TimeUtil.GetTimeStamp(true) - GameManager.lastStarUpTime;
        if (costTime > intervalSeconds)
        {
            lbDesc.text = LangManager.getStringById(6004);
            btnVideo.bg.sprite= AtlasManager.getSpriteInAtlas(KAtlas.common2, "bt_b");
            CancelInvoke("RefreshNextTime");
            btnVideo.SetBtnEnable(true);
        }
        else
        {
            lbDesc.text = LangManager.getStringById(6003, (intervalSeconds - costTime) + "s"); 
            btnVideo.bg.sprite = AtlasManager.getSpriteInAtlas(KAtlas.common2, "bt_hui");
        }
    }

    void ClickVideo(EventData data = null)
    {
        StatisticsManager.S.TaskEvent(4031);
        GameManager.kc.addGold(totalGet);
        // Resetting the timestamp restarts the cooldown that Init and RefreshNextTime measure.
        GameManager.lastStarUpTime = TimeUtil.GetTimeStamp(true);//刷新上一次视频投资时间
        btnVideo.bg.sprite = AtlasManager.getSpriteInAtlas(KAtlas.common2, "bt_hui");
        lbDesc.text = LangManager.getStringById(6003, xls.globalData.getItem(5002).value + "s");
        ClickClose();
        // Passes the cooldown length in seconds, which a TimerMoverCtrl of type Investor reads as
        // its starting count.
        Eee.Invoke(TimeType.Investor, xls.globalData.getItem(5002).value);
    }
    void ClickClose()
    {
        UIManager.hidePopUp("Investor");
    }
}
