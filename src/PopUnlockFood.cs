/*
 * Popup shown when a new dish is unlocked. It reads the dish from GameManager.upfoodData.unlock,
 * fills the texts, sets up a video reward button and spawns an effect under the main camera that
 * holds the dish model, spinning without end. The reward event is subscribed in InitEvent and
 * removed only in closePanel, which the close button reaches after the back animation. Watching
 * the video adds gold when upfoodData.button is positive and then closes the popup the same way.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using xls;

//解锁新菜
public class PopUnlockFood : MonoBehaviour
{
    public Text txt_0;
    public Text txt_1;
    public Text txt_2;
    public Text txt_3;
    public Text txt_5;

    public CommonBtnVideo btn_get;

    public Button btn_close;

    public Image icon;

    GameObject xin;  //特效

    private foodeatData eatData;

    Animator food_ani; //用于开始和结束菜特效动画

    void Start()
    {
        InitView();
        InitEvent();
        StatisticsManager.S.TaskEvent(StatisticsManager.TASKEVENT.TOAST, 1);
    }

    void InitView()
    {
        // The unlock id from the current upgrade row selects the foodeatData entry used by the
        // rest of the popup.
        int unlockid = GameManager.upfoodData.unlock;
        eatData = foodeatData.getItem(unlockid);

        txt_0.text = LangManager.getStringById(107);
        txt_1.text = LangManager.getStringById(eatData.name);
        // The dish's price is shown relative to dish 1's price as a whole percentage, for example
        // 250 against 100 gives "+250%".
        txt_2.text = "+" + Math.Floor(eatData.price * 100 / foodeatData.getItem(1).price) + "%";
        txt_3.text = LangManager.getStringById(108);
        txt_5.text = LangManager.getStringById(109);
        // The button is tied to the CommonVideoBtn_UnlockFood event that GetSucc handles, and its
        // label joins the reward amount with its unit string.
        btn_get.Init(UIEvent.CommonVideoBtn_UnlockFood, GameManager.upfoodData.button + GameManager.upfoodData.buttonP.getUnitString());

        //读取解锁菜的模型
        loadFood();
    }

    void InitEvent()
    {
        btn_close.onClick.AddListener(clickClose);
        Eee.on(UIEvent.CommonVideoBtn_UnlockFood, GetSucc);
    }

    private void loadFood()
    {
        xin = AssetManager.LoadAsset("effects/prefab/xincai_popup");
        // The effect is parented to the main camera with zero local offset and rotation, so it
        // follows the camera.
        xin.transform.SetParent(Camera.main.transform);
        xin.transform.localPosition = Vector3.zero;
        xin.transform.localScale = Vector3.one;
        xin.transform.localEulerAngles = Vector3.zero;

        food_ani = xin.transform.Find("cai_dian").GetComponent<Animator>();

        var go = AssetManager.LoadAsset("foodeat/cook_" + eatData.res);
        // The dish model sits under the cai_dian node, so the Animator found there moves the model
        // along with it.
        go.transform.parent = xin.transform.Find("cai_dian");
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localEulerAngles = new Vector3(0, 0, 0);
        go.transform.localScale = Vector3.one;
        // Spins the model a full turn every 5 seconds at a linear rate; -1 repeats it endlessly
        // until the effect is destroyed.
        go.transform.DOLocalRotate(new Vector3(0, 360f, 0f), 5, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

        
    }

    private void clickClose()
    {
        food_ani.CrossFade("cai_dian_back", 0.1f);
        // The 0.4 second delay lets the back animation play before closePanel destroys the effect;
        // closePanel is found by name by Invoke.
        Invoke("closePanel", 0.4f);
    }

    private void closePanel()
    {
        // Unsubscribing here and not earlier keeps GetSucc active for as long as the popup is
        // open.
        Eee.off(UIEvent.CommonVideoBtn_UnlockFood, GetSucc);
        GameObject.Destroy(xin);
        UIManager.hidePopUp(UIType.PopUnlockFood,true);
        Eee.Invoke(UIEvent.hide_show_main_top_gold, true);
    }

    private void GetSucc(EventData data = null)
    {
        StatisticsManager.S.TaskEvent(StatisticsManager.TASKEVENT.WATCHING_TOAST_VIDEOS, 1);
        if (GameManager.upfoodData.button > 0)
        {
            // Gold is built from the button value and its buttonP unit through getBigInt and is
            // only added when the value is above zero.
            GameManager.kc.addGold(GameManager.getBigInt(GameManager.upfoodData.button, GameManager.upfoodData.buttonP), true);
        }
        clickClose();
    }
}
