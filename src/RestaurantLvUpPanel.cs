/*
 * Kitchen level-up pop-up. Start applies one level through addupKitchenLv; UpdateLv then reads
 * GameManager.upkitchenData and offers either a free button or a video button. Every exit goes
 * through OnClose, which drops the video subscription, hides the pop-up and raises shebei_lvup.
 * The exits differ only in reward: free pays gold × item 6001, video pays the same plus diamonds,
 * and close pays gold × item 6002 if that item is positive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

public class RestaurantLvUpPanel : MonoBehaviour
{
    public Transform sp_diamond;

    /// <summary>
    /// 升级按钮
    /// </summary>
    public Button btnfree;
    public CommonBtnVideo btnAds;
    public Button btnAdsLoading;
    public Button btnClose;

    /// <summary>
    /// 标题
    /// </summary>
    public Text lbTitle;
    public Text lbDesc;

    /// <summary>
    /// 奖励物品
    /// </summary>
    public CommonItem itemInfo;

    public Text lbfree;
    public Text lbAdLoading;

    public Text txt_my;
    public Text txt_my_diamond;

    /// <summary>
    /// Captured in UpdateLv. The reward handlers read its reward field, so they require that it was
    /// not null.
    /// </summary>
    private xls.upkitchenData curData;

    private void Start()
    { 
        InitView();
    }
    private void OnEnable()
    {
        SDKManager.S.ShowExp();
        InitEvent();
    }
    private void OnDisable()
    {
        btnfree.onClick.RemoveAllListeners();
        btnClose.onClick.RemoveAllListeners();
        SDKManager.S.HideExpressAd();
    }

    public void BeDestroy()
    {
        Destroy(this.gameObject);
    }

    void InitView()
    {
        sp_diamond.gameObject.SetActive(false);
        // Runs before UpdateLv, which then reads GameManager.upkitchenData.
        GameManager.kc.addupKitchenLv(1);
        StatisticsManager.S.TaskEvent(3061);
        UpdateLv();
        lbTitle.text = LangManager.getStringById(4001);
        lbDesc.text = LangManager.getStringById(4002, GameManager.km.total_upkitchen_lv);
        lbfree.text = LangManager.getStringById(4005);
        lbAdLoading.text = LangManager.getStringById(4004);
        StatisticsManager.S.TaskDistribute(3062, 1);

        if(GameManager.isTixian&& GameManager.upkitchenData.diamonds >0)
        {
            sp_diamond.gameObject.SetActive(true);
            txt_my.text = LangManager.getStringById(9004);
            txt_my_diamond.text = GameManager.diamond + "≈" + LangManager.getStringById(9013, GameManager.diamond / 100 /100f );
        }
    }

    void InitEvent()
    {
        btnfree.onClick.AddListener(ClickFree);
        btnClose.onClick.AddListener(ClickClose);
        Eee.on(UIEvent.CommonVideoBtn_RestaurantLvup, ClickVideo);
    }

    /// <summary>
    /// 根据当前厨房等级刷新界面
    /// </summary>
    void UpdateLv()
    {
        curData = GameManager.upkitchenData;
        if (curData == null)
            return;
        // When needpay is positive only the video button is offered, otherwise only the free
        // button; the loading button stays hidden in both cases.
        if (curData.needpay > 0)
        {
            btnfree.gameObject.SetActive(false);
            btnAdsLoading.gameObject.SetActive(false);
            btnAds.gameObject.SetActive(true);
            btnAds.Init(UIEvent.CommonVideoBtn_RestaurantLvup, LangManager.getStringById(4006));
        }
        else
        {
            btnfree.gameObject.SetActive(true);
            btnAdsLoading.gameObject.SetActive(false);
            btnAds.gameObject.SetActive(false);
        }
        itemInfo.InitItem(curData);
    }

    public void ClickClose()
    {
        if (xls.globalData.getItem(6002).value > 0)
        {
            // For example, goldEverySec 50, reward 4 and item 6002 of 2 pay 400.
            GameManager.kc.addGold(Gongshi.goldEverySec() * curData.reward * xls.globalData.getItem(6002).value);
        }
        OnClose();
    }
    void ClickVideo(EventData data = null)
    {
        StatisticsManager.S.TaskEvent(4061);
        // Same gold as ClickFree, plus diamonds only when isTixian is set and the upgrade data
        // carries diamonds.
        GameManager.kc.addGold(System.Numerics.BigInteger.Multiply(xls.globalData.getItem(6001).value, Gongshi.goldEverySec() * curData.reward));
        if(GameManager.isTixian && GameManager.upkitchenData.diamonds > 0)
        {
            GameManager.kc.addDiamond(GameManager.upkitchenData.diamonds);
        }
        OnClose();
    }
    void ClickFree()
    {
        GameManager.kc.addGold(Gongshi.goldEverySec() * xls.globalData.getItem(6001).value * curData.reward);
        OnClose();
    }
    void OnClose()
    {
        // Removed here because OnDisable clears only the button listeners.
        Eee.off(UIEvent.CommonVideoBtn_RestaurantLvup, ClickVideo);
        UIManager.hidePopUp("RestaurantLvUp");
        Eee.Invoke(UIEvent.shebei_lvup);
    }


}
