/*
 * Runs the kitchen star level-up popup: it shows praise progress toward the next star level,
 * enables the upgrade button once enough praise is collected, and animates stars and the bonus
 * number after an upgrade. InitView fills the fixed texts and calls Init, which draws the current
 * state with no animation. ClickUp raises the level and redraws, passing the old level so the star
 * and number animations play. When an AnimationOver event arrives, StarAnimOver restores the star
 * sprite kept in spRes and redraws the bar.
 */
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class StarLvUpPanel : BasePopPanel
{
    public Button btnClose;
    public Button btnUp;
    public Image imgUpBg;
    public Image imgStarBg;
    public Image imgStar;
    public Image imgPro;
    public GameObject imgArrow;
    public Text lbTitle;
    public Text lbDesc;
    public Text txt_kan;//只阅读
    public Text txtcurExp;
    public Text txtNextNeed;
    public Text txtNextdesc;
    public Text txtAddMulti;
    public Text txtUp;
    public NumberIncreaseAni animTxt;
    public Animator addStar1;
    public Animator addStar5t1;
    /// <summary>
    /// Star sprite path that imgStar shows for the current state; StarAnimOver reloads it once an
    /// animation ends.
    /// </summary>
    private string spRes;

    /// <summary>
    /// Undoes what InitEvent adds, including the AnimationOver subscription.
    /// </summary>
    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        btnClose.onClick.RemoveAllListeners();
        btnUp.onClick.RemoveAllListeners();
        Eee.off(AnimationEvent.AnimationOver, StarAnimOver);
    }

    protected override void InitEvent()
    {
        base.InitEvent();
        btnUp.onClick.AddListener(ClickUp);
        btnClose.onClick.AddListener(ClickClose);
        Eee.on(AnimationEvent.AnimationOver, StarAnimOver);
    }

    protected override void InitView()
    {
        base.InitView();
        lbDesc.text =LangManager.getStringById(1037);
        txtUp.text = LangManager.getStringById(1039);
        txtNextdesc.text = LangManager.getStringById(1036);
        txt_kan.text = LangManager.getStringById(1040);
        Init();
    }

    /// <summary>
    /// Shows an express ad while the panel is enabled; OnDisable hides it.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        SDKManager.S.ShowExp(null);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SDKManager.S.HideExpressAd();
    }

    /// <summary>
    /// Passes the current level as the previous one, so RefreshCtrlData sees no change and skips
    /// the animations.
    /// </summary>
    public void Init()
    {
        int curLv = GameManager.km.kitchen_starLv;
        RefreshCtrlData(curLv);
    }

    /// <summary>
    /// preLv is the level before the last change; only when it differs from the stored level do the
    /// star and bonus animations play.
    /// </summary>
    void RefreshCtrlData(int preLv)
    {
        int curLv = GameManager.km.kitchen_starLv;
        int nextLv = curLv + 1;
        lbTitle.text = LangManager.getStringById(1035,curLv);
        var starNow = xls.starData.getItem(nextLv);
        bool isMax = false;
        // When nextLv has no data row, the entry whose id equals the row count is used, and the
        // panel is treated as max level.
        if (starNow == null)
        {
            //到达最高等级
            starNow = xls.starData.getItem(xls.starData.getItems().Count);
            if (nextLv > 0)
            {
                isMax = true;
            }
        }
        // num1 is the bonus of the previous level and num2 the bonus of the current one; the
        // number animation receives both.
        var starPre = xls.starData.getItem(preLv);
        int num1 = starPre != null ? starPre.increase : 0; // 模拟starPre?0

        var starCur = xls.starData.getItem(GameManager.km.kitchen_starLv);
        if (starCur == null && curLv > 0)
        {
            starCur = xls.starData.getItem(xls.starData.getItems().Count);
        }

        int num2 = starCur != null ? starCur.increase : 0; // 模拟starCur?0
        int num3 = starCur != null ? starCur.praiseNum : 0; // 模拟starCur?0

        int curExp = GameManager.km.kitchen_starExp;

        //好评度文字
        txtcurExp.text = curExp.ToString();

        Vector2 sizeDelta = imgPro.rectTransform.sizeDelta;
        // The bar measures praise earned past the current level's threshold against the gap to the
        // next one. Example: next needs 300, current 100, curExp 200, so 502 * min(200, 100) / 200
        // = 251. The product is computed before the integer division.
        int needExp = starNow.praiseNum - num3;
        sizeDelta.x = needExp > 0 ? 502 * Math.Min(needExp, curExp - num3) / needExp : 502;
        Debug.Log("长度:"+(starNow.praiseNum - num3)+"_"+(curExp - num3));  
        imgPro.rectTransform.sizeDelta = sizeDelta;
        txtNextNeed.text = (curExp - num3) + "/" + (starNow.praiseNum - num3);
        txtAddMulti.text = LangManager.getStringById(1038,starNow.increase);

        // The button only works when the level is not max and the stored praise reaches the next
        // threshold.
        if (!isMax && GameManager.km.kitchen_starExp >= starNow.praiseNum)
        {
            imgUpBg.sprite = AtlasManager.getSpriteInAtlas(KAtlas.common2,"bt_b");
            btnUp.enabled = true;
        }
        else
        {
            imgUpBg.sprite = AtlasManager.getSpriteInAtlas(KAtlas.common2, "bt_hui");
            btnUp.enabled = false;
        }

        Vector2 sizeDelta2 = imgStar.rectTransform.sizeDelta;
        // Each partial star is 89 units wide, so level 7 gives mod 2 and a width of 178. num
        // counts full groups of five and selects the background sprite.
        int mod = curLv % 5;
        sizeDelta2.x = 89 * mod;
        imgStar.rectTransform.sizeDelta = sizeDelta2;
        int num = (int)Mathf.Floor(curLv / 5f);
        string str1 = ((num < 10) ? "ui/images/stars/icon_star_00" : "ui/images/stars/icon_star_0");
        // str2 is joined with num + 1, so its threshold is 9 where str1 uses 10. With num = 9,
        // str1 gives icon_star_009 and str2 gives icon_star_010.
        string str2 = ((num < 9) ? "ui/images/stars/icon_star_00" : "ui/images/stars/icon_star_0");
        imgStarBg.sprite = AssetManager.LoadSpriteInRoot(str1 + num);
        if (isMax)
        {
            spRes = str1 + num;
            imgStar.sprite = imgStarBg.sprite;
        }
        else
        {
            spRes = str2 + (num + 1);
            imgStar.sprite = AssetManager.LoadSpriteInRoot(spRes);
        }

        addStar5t1.gameObject.SetActive(false);
        addStar1.gameObject.SetActive(false);
        if (preLv != curLv)
        {
            // Levels 6, 11 and so on (mod 1, except level 1) play the five-star animation. Other
            // levels play the single-star one.
            if (mod != 1 || curLv == 1) {
                //显示1个星
                addStar5t1.gameObject.SetActive(false);//5动画
                addStar1.gameObject.SetActive(true);//1动画
                Vector3 localPos1 = addStar1.transform.localPosition;
                // A finished group has mod 0 and is treated as its fifth star. Then x = 89 * (5 -
                // 3) = 178, while mod 1 gives -178.
                if (mod == 0)
                    mod = 5;
                localPos1.x = 89 * (mod - 3);
                addStar1.transform.localPosition = localPos1;
                addStar1.Play(0);
                Debuger.IDebug.Log("1颗星",mod);
            }
            else
            {
                //显示5个星
                imgStar.sprite = imgStarBg.sprite;
                addStar1.gameObject.SetActive(false);//1动画
                addStar5t1.gameObject.SetActive(true);//5动画
                addStar5t1.Play(0);
                Debuger.IDebug.Log("5颗星");
            }

            //好评度增加文字
            txtAddMulti.text = LangManager.getStringById(1038, num1);
            // The animator is switched off and on again so it restarts from the first frame with
            // the new values.
            animTxt.anim.enabled = false;
            animTxt.SetAnimData(num1, num2);
            animTxt.anim.enabled = true;
            animTxt.anim.PlayInFixedTime(0);
        }
        else
        {
            txtAddMulti.text = LangManager.getStringById(1038,num1);
        }
    }

    /// <summary>
    /// Recomputes the bar for the stored level. At max level num3Now falls back to num3, so needExp
    /// is 0 and the bar is drawn at the full 502.
    /// </summary>
    private void StarAnimOver(EventData data = null)
    {
        Debuger.IDebug.Log("接受动画结束数据",data.data);
        if (imgStar != null && imgStar.IsActive()) //如果没销毁
        {
            imgStar.sprite = AssetManager.LoadSpriteInRoot(this.spRes);
        }
        if (imgPro != null && imgPro.IsActive()) //如果没销毁
        {
            var starCur = xls.starData.getItem(GameManager.km.kitchen_starLv);
            var starNow = xls.starData.getItem(GameManager.km.kitchen_starLv + 1);

            int num3 = starCur != null ? starCur.praiseNum : 0; // 模拟starCur?0
            int num3Now = starNow != null ? starNow.praiseNum : num3; // 模拟starCur?0
            
            Vector2 sizeDelta = imgPro.rectTransform.sizeDelta;
            int curExp = GameManager.km.kitchen_starExp;
            int needExp = num3Now - num3;
            sizeDelta.x = needExp > 0 ? 502 * Math.Min(needExp, curExp - num3) / needExp : 502;
            Debug.Log("长度:"+(num3Now - num3)+"_"+(curExp - num3));  
            imgPro.rectTransform.sizeDelta = sizeDelta;
            txtNextNeed.text = (curExp - num3) + "/" + (num3Now - num3);
        }
    }

    /// <summary>
    /// Raycasts are blocked while the level changes. curLv is read before addKitchenStarLv, so
    /// RefreshCtrlData gets the old level and plays the animations.
    /// </summary>
    private void ClickUp()
    {
        btnUp.image.raycastTarget = false;
        int curLv = GameManager.km.kitchen_starLv;
        GameManager.kc.addKitchenStarLv(1);
        RefreshCtrlData(curLv);
        btnUp.image.raycastTarget = true;
    }

    private void ClickClose()
    {
        // Animators are stopped before the popup is hidden.
        addStar1.enabled = false;
        addStar5t1.enabled = false;
        UIManager.hidePopUp("StarUpPop", false);
    }
}
