/*
 * Offline reward pop-up. Init caps the offline seconds, shows the hours and minutes, and computes
 * totalGet. Closing the panel pays totalGet, while the offline video event pays three times that
 * amount; both paths hide the pop-up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 离线奖励界面
/// </summary>
public class OfflinePanel : BasePopPanel {
    public Button btnClose;
    public CommonBtnVideo btnVideo;
    public Text lbTitle;
    public Text lbDesc;
    public CommonItem comItem;

    double leftDeltaTime;
    System.Numerics.BigInteger totalGet;
    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        btnClose.onClick.RemoveAllListeners();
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

    protected override void InitEvent()
    {
        base.InitEvent();
        btnClose.onClick.AddListener(ClickClose);
        Eee.on(UIEvent.CommonVideoBtn_Offline, VideoSucc);
    }

    protected override void InitView()
    {
        base.InitView();
        lbTitle.text = LangManager.getStringById(5001);
    }

    //时间time单位是秒
    public void Init(double time)
    {
        // Item 1002 is multiplied by 60, so it is treated as minutes when it caps the seconds.
        time = Math.Min(time, xls.globalData.getItem(1002).value * 60);
        leftDeltaTime = time;
        // For example, 7384 s gives 2 h and (7384 % 3600) / 60 = 3 min; the leftover seconds are
        // dropped.
        int hour = (Int32)time / 3600;
        int min = ((Int32)time % 3600) / 60;
        // Reward = goldEverySec × item 1003 × seconds / 100, truncated by BigInteger division; 10
        // gold/s, a factor of 50 and 3600 s give 18000.
        var offlineCertainTime = System.Numerics.BigInteger.Multiply(xls.globalData.getItem(1003).value, new System.Numerics.BigInteger(leftDeltaTime));
        //计算之后乘以1%
        var getAward = System.Numerics.BigInteger.Divide(System.Numerics.BigInteger.Multiply(Gongshi.goldEverySec(), offlineCertainTime), 100);
        totalGet = getAward;

        lbDesc.text = LangManager.getStringById(5002, hour, min);
        comItem.InitCommon(LangManager.getStringById(5003, StringUtil.getValidString(getAward)));
        btnVideo.Init(UIEvent.CommonVideoBtn_Offline, LangManager.getStringById(5004));

        StatisticsManager.S.TaskEvent(3051);
    }

    public void VideoSucc(EventData data = null)
    {
        StatisticsManager.S.TaskEvent(4051);
        // The statistic is always logged, but gold is paid only while the panel is active.
        if (gameObject.activeSelf)
        {
            GameManager.kc.addGold(System.Numerics.BigInteger.Multiply(totalGet, 3));
            UIManager.hidePopUp(UIType.OfflinePop);
        }
    }
    void ClickClose()
    {
        GameManager.kc.addGold(totalGet);
        UIManager.hidePopUp(UIType.OfflinePop);
    }
}
