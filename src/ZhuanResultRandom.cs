/*
 * Shows a reward popup for types 1001 to 1005 and 2001, where the reward can only be claimed
 * through the rewarded-video button. init sets texts and panels per type and registers the video
 * event. clickGet grants the reward multiplied by GameManager.flyRandomDouble, while clickClose
 * grants nothing. Both hide the popup and restart FlyRandom's cooldown, passing true after a claim
 * and false after a close.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZhuanResultRandom : MonoBehaviour
{
    public Transform sp_diamond;
    public Image gold;
    public Text txt_0, txt_1, txt_2, txt_3, txt_4;
    public Text txt_my_diamond;
    public Text txt_get;
    public CommonBtnVideo btn_get;
    public Button btn_close;
    public Image icon;
    public Image img_type;
    xls.rewarditemData rewarditem;
    /// <summary>
    /// Overwritten from GameManager.flyRandomDouble in clickGet; its starting value of 1 only
    /// affects the gold text built in init.
    /// </summary>
    public int beishu = 1;
    public void init(xls.rewarditemData _rewarditem)
    {
        this.rewarditem = _rewarditem;
        // Both panels start hidden, and the type branches below turn one of them on.
        gold.gameObject.SetActive(false);
        sp_diamond.gameObject.SetActive(false);

        btn_close.onClick.AddListener(clickClose);

        img_type.sprite = AtlasManager.GetSpriteByUrl("ui/images/linggan/" + rewarditem.icon2);
        if (rewarditem.rewardType == 1001)
        {
            gold.gameObject.SetActive(true);
            // For gold, ui2 shows par divided by 60, and ui3 shows par times goldEverySec times
            // beishu, which is 1 at this point.
            txt_1.text = LangManager.getStringById(rewarditem.ui2, rewarditem.par / 60);
            string s = "+" + StringUtil.getValidString(beishu * rewarditem.par * Gongshi.goldEverySec());
            txt_2.text = LangManager.getStringById(rewarditem.ui3, s);
        }
        else if (rewarditem.rewardType == 1002)
        {
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            txt_2.text = LangManager.getStringById(rewarditem.ui3);
        }
        else if (rewarditem.rewardType == 1003)
        {
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            txt_2.text = LangManager.getStringById(rewarditem.ui3, GameManager.upmanData.people);
        }
        else if (rewarditem.rewardType == 1004)
        {
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            txt_2.text = LangManager.getStringById(rewarditem.ui3);
        }
        //钻石
        else if (rewarditem.rewardType == 1005 || rewarditem.rewardType == 2001)
        {
            sp_diamond.gameObject.SetActive(true);
            txt_1.text = LangManager.getStringById(rewarditem.ui2);
            txt_2.text = LangManager.getStringById(rewarditem.ui3, rewarditem.par);
            txt_4.text = LangManager.getStringById(9004);
            // The balance is divided by 100 twice for the converted figure; e.g. 25000 gives 2.5.
            txt_my_diamond.text = GameManager.diamond + "≈" + LangManager.getStringById(9013, GameManager.diamond / 100 / 100f);
            txt_3.gameObject.SetActive(false);
        }


        Debuger.IDebug.Log("??????????????", rewarditem.id, rewarditem.des2);
        // txt_3 is filled for every type, including the diamond types, where it stays hidden.
        txt_3.text = LangManager.getStringById(rewarditem.ui4, rewarditem.par, "");
        icon.sprite = AssetManager.LoadSpriteInRoot("ui/images/buff/" + rewarditem.icon);

        // The 1003 text depends on GameManager.upmanData.people as read when init runs.
        if (rewarditem.rewardType == 1003)
        {
            txt_2.text = LangManager.getStringById(rewarditem.ui3, GameManager.upmanData.people);
        }


        // Claiming happens only when the video button raises this event. The handler is removed in
        // OnDestroy.
        Eee.on(UIEvent.CommonVideoBtn_ZhuanResultRandom, clickGet);
        btn_get.Init(UIEvent.CommonVideoBtn_ZhuanResultRandom, LangManager.getStringById(rewarditem.des2));
    }

    void clickGet(EventData ed)
    {
        // The multiplier is read when the reward is claimed, not when the popup is built.
        beishu = GameManager.flyRandomDouble;
        Debuger.IDebug.Log("--clickget", rewarditem.rewardType);

        // Gold uses the same formula as the text in init, but with the claim-time multiplier.
        if (rewarditem.rewardType == 1001)
        {
            GameManager.kc.addGold(beishu * rewarditem.par * Gongshi.goldEverySec(), true);
        }
        //钻石
        else if (rewarditem.rewardType == 1005 || rewarditem.rewardType == 2001)
        {
            HttpManager.S.AddRtDimond(beishu * rewarditem.par);
        }
        else
        {
            BuffManager.S.addBuff(rewarditem, beishu, 0);
        }
        UIManager.hidePopUp("ZhuanPanResultRandom", false);

        // true tells FlyRandom the reward was claimed; clickClose passes false.
        FlyRandom.instance.startNextCD(true);

        // Task event keyed by 12000 plus the reward item id, the same key ZhuanResult uses for its
        // doubled claim.
        StatisticsManager.S.TaskEvent(12000 + rewarditem.id, 1);
    }

    void clickClose()
    {
        // Closing grants no reward. The listener is removed here and again in OnDestroy.
        btn_close.onClick.RemoveListener(clickClose);
        UIManager.hidePopUp("ZhuanPanResultRandom", false);


        FlyRandom.instance.startNextCD(false);
    }

    void OnEnable()
    {
        SDKManager.S.ShowExp(null);
    }
    void OnDisable()
    {
        SDKManager.S.HideExpressAd();
    }
    public void OnDestroy()
    {
        Eee.off(UIEvent.CommonVideoBtn_ZhuanResultRandom, clickGet);
        btn_close.onClick.RemoveListener(clickClose);
    }
}
