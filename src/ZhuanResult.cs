/*
 * Shows the reward won on the wheel and grants it. init fills icons and texts by rewardType and
 * wires the get, close and rewarded-video buttons. clickGet grants the reward at multiplier beishu
 * and hides the popup; the close and video paths both go through it. An express ad is shown while
 * the popup is enabled and hidden when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZhuanResult : MonoBehaviour
{
    public Image gold;
    public Text txt_0, txt_1, txt_2, txt_3;
    public Text txt_get;
    public Text txt_double;
    public Button btn_get;
    public CommonBtnVideo btn_double;
    public Button btn_close;
    public Image icon;
    public Image img_type;
    xls.rewarditemData rewarditem;
    /// <summary>
    /// Multiplier used by clickGet. It is 1 normally and parAd only for the duration of a
    /// video-doubled claim.
    /// </summary>
    public int beishu=1;
    public void init(xls.rewarditemData _rewarditem)
    {
        this.rewarditem = _rewarditem;

        img_type.sprite = AtlasManager.GetSpriteByUrl("ui/images/linggan/" + rewarditem.icon2);

        btn_close.onClick.AddListener(clickClose);
        btn_get.onClick.AddListener(clickGet);

        // The video button raises this event. The handler is removed in OnDestroy, which must stay
        // paired with this registration.
        Eee.on(UIEvent.CommonVideoBtn_ZhuanResult, clickDouble);
        btn_double.Init(UIEvent.CommonVideoBtn_ZhuanResult, LangManager.getStringById(rewarditem.des2));


        gold.gameObject.SetActive(false);
        if (rewarditem.rewardType == 1)
        {
            // Type 1 is gold. ui2 shows par divided by 60, and ui3 shows par times goldEverySec
            // times beishu; beishu is still 1 here, so the text shows the single amount.
            txt_1.text = LangManager.getStringById(rewarditem.ui2, rewarditem.par / 60);
            string s = "+" + StringUtil.getValidString(beishu * rewarditem.par * Gongshi.goldEverySec());
            txt_2.text = LangManager.getStringById(rewarditem.ui3, s);
            gold.gameObject.SetActive(true);
        }
        else if (rewarditem.rewardType == 2)
        {
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            // Type 2 shows global config value 2008 divided by 100.
            txt_2.text = LangManager.getStringById(rewarditem.ui3, xls.globalData.getItem(2008).value / 100);
        }
        else if (rewarditem.rewardType == 3)
        {
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            txt_2.text = LangManager.getStringById(rewarditem.ui3);
        }
        else if (rewarditem.rewardType == 4)
        {
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            txt_2.text = LangManager.getStringById(rewarditem.ui3);
        }
        else if (rewarditem.rewardType == 5)
        {
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            txt_2.text = LangManager.getStringById(rewarditem.ui3);
        }

        txt_3.text = LangManager.getStringById(rewarditem.ui4);
        txt_get.text = LangManager.getStringById(rewarditem.des1);
        txt_double.text = LangManager.getStringById(rewarditem.des2);

        icon.sprite = AssetManager.LoadSpriteInRoot("ui/images/buff/" + rewarditem.icon);
    }

    void OnEnable()
    {
        SDKManager.S.ShowExp(null);
    }
    void OnDisable()
    {
        SDKManager.S.HideExpressAd();
    }

    void clickGet()
    {
        // Type 1 grants gold, type 5 adds diamonds through HttpManager, and every other type
        // becomes a buff with beishu as its multiplier.
        if (rewarditem.rewardType == 1)
        {
            GameManager.kc.addGold(beishu * rewarditem.par * Gongshi.goldEverySec(),true);
        }
        else if (rewarditem.rewardType == 5)
        {
            HttpManager.S.AddRtDimond(beishu * rewarditem.par);
        }
        else
        {
            BuffManager.S.addBuff(rewarditem, beishu, 0);

        }
        Debuger.IDebug.Log("clickGet hidePopUp???????????????????????");
        UIManager.hidePopUp("ZhuanPanResult", false);

    }
    void clickDouble(EventData ed)
    {
        // beishu is raised only around this one clickGet call and reset right after, so a later
        // plain claim is not doubled.
        beishu = rewarditem.parAd;
        this.clickGet();

        beishu = 1;
        // Task event keyed by 12000 plus the reward item id, sent only for video-doubled claims.
        StatisticsManager.S.TaskEvent(12000 + rewarditem.id, 1);
    }
    void clickClose()
    {
        // Closing still grants the reward, at the normal multiplier.
        this.clickGet();
    }
    public void OnDestroy()
    {
        Eee.off(UIEvent.CommonVideoBtn_ZhuanResult, clickDouble);

        btn_close.onClick.RemoveListener(clickClose);
        btn_get.onClick.RemoveListener(clickGet);
    }
}
