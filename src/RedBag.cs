/*
 * Cash redeem panel. Start fills the static texts, shows the Wx name if login already holds an
 * open_id, shows the diamond count and builds a grid of PreDuiHuan options with the first one
 * selected. Event handlers are added in OnEnable and removed in OnDisable, so they respond only
 * while the panel is active. Either auth success event both triggers a payment for the selected
 * option and shows the linked Wx name. The cash button starts an auth check when no auth flag is
 * saved, and otherwise pays straight away with the selected option's priceNum.
 */
using UnityEngine;
using UnityEngine.UI;
using xls;

public class RedBag : MonoBehaviour
{
    public Text txt_0;
    public Text txt_1;
    public Text txt_2;
    public Text txt_3;
    public Text txt_4;
    public Text txt_wx_name;
    public Text txt_6;
    public Text txt_7;
    public Text txt_8;
    public Text txt_9;
    public Text txt_diamond;
    public RedBagAlert redBagAlert;
    public Button btn_shouquan;
    public Button btn_cash;
    public Button btn_back;
    public Button btn_zhifubao;

    public GameObject pre_duihuan;
    public Transform sp_duihuan;
    void Start()
    {
        txt_0.text = LangManager.getStringById(9003);
        txt_1.text = LangManager.getStringById(9004);
        txt_2.text = LangManager.getStringById(9005);
        txt_3.text = LangManager.getStringById(9006);
        txt_4.text = LangManager.getStringById(9007);
        txt_wx_name.text = LangManager.getStringById(9008);
        LoginInfoResult login = HttpManager.S.loginInfoResult;
        if (!string.IsNullOrEmpty(login.open_id))
        {
            showWxInfo(login.name, login.headImg);
        }
        txt_6.text = LangManager.getStringById(9011);
        txt_7.text = LangManager.getStringById(9012);
        txt_8.text = LangManager.getStringById(9015);
        txt_9.text = LangManager.getStringById(9016);
        
        txt_diamond.text = GameManager.diamond.ToString();

        // The template is hidden before the grid is built; each clone is then activated on its
        // own.
        pre_duihuan.gameObject.SetActive(false);
        initEvent();
        initDuiHuan();
        
        redBagAlert.hide();
    }

    private void initEvent()
    {
        btn_back.onClick.AddListener(clickBack);
        btn_zhifubao.onClick.AddListener(clickZhifubao);
        
        btn_cash.onClick.AddListener(clickCash);
        
        btn_shouquan.onClick.AddListener(clickShouQuan);
    }

    private void OnEnable()
    {
        // Both auth success events lead to the same payment and name display, so either path
        // completes a pending redeem.
        Eee.on(WXEVENT.ServerAuthSucc,CallPay);
        Eee.on(WXEVENT.ServerCheckAuthSucc,CallPay);
        Eee.on(WXEVENT.PayResult,CallPayBack);
        Eee.on(WXEVENT.ServerAuthSucc,WxLinked);
        Eee.on(WXEVENT.ServerCheckAuthSucc,WxLinked);
    }
    
    private void OnDisable()
    {
        Eee.off(WXEVENT.ServerAuthSucc,CallPay);
        Eee.off(WXEVENT.ServerCheckAuthSucc,CallPay);
        Eee.off(WXEVENT.PayResult,CallPayBack);
        Eee.off(WXEVENT.ServerAuthSucc,WxLinked);
        Eee.off(WXEVENT.ServerCheckAuthSucc,WxLinked);
    }

    //微信绑定成功, 显示微信名字
    public void WxLinked(EventData data = null)
    {
        // The event payload is cast to WXDataUser, so these events must carry that type.
        WXDataUser user = (WXDataUser)data.data;
        showWxInfo(user.name, user.headImg);
    }

    public void CallPay(EventData data = null)
    {
        // Nothing is paid unless an option is selected.
        if (PreDuiHuan.curr_select == null)
            return;
        WxSDKManager.S.WxPay(PreDuiHuan.curr_select.priceNum);
    }
    
    public void CallPayBack(EventData data = null)
    {
        if (PreDuiHuan.curr_select == null)
            return;
        // The payment result arrives as a bool payload; success and failure are only logged.
        var result = (bool)data.data;
        if (result)
        {
            Debuger.IDebug.LogError("支付成功");
        }
        else
        {
            Debuger.IDebug.LogError("支付失败");
        }
    }

    private void clickShouQuan()
    {
        WxSDKManager.S.WxAuth();
    }

    public void showWxInfo(string txt, string img_url)
    {
        txt_wx_name.text = txt;
    }

    private void clickCash()
    {
        //若没授权则打开授权页面，若授权则直接请求兑换
        if (ES3.Load(HttpManager.S.str_WxAuthSucc, 0) == 0)
        {
            HttpManager.S.wxCheck();
        }else
        {
            HttpManager.S.wxPay(PreDuiHuan.curr_select.priceNum);
        }

    }

    private void clickZhifubao()
    {
        redBagAlert.show(LangManager.getStringById(9010),LangManager.getStringById(9003));
    }

    private void clickBack()
    {
        UIManager.hidePopUp("RedBag");
    }

    /// <summary>
    /// 初始化兑换选项
    /// </summary>
    private void initDuiHuan()
    {
        // Options are laid out three per row: column i % 3 - 1 gives x of -233, 0 or 233, and each
        // row is 140 lower, starting at -77; i = 4 lands at (0, -217).
        int num = cashData.getItems().Count;
        int w = 233;
        int h = 140;

        for (int i = 0; i < num; i++)
        {
            var go = GameObject.Instantiate(pre_duihuan);
            go.transform.SetParent(sp_duihuan);
            go.SetActive(true);
            go.transform.localScale = Vector3.one;

            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(w * (i % 3 - 1), -77 - (i / 3) * h);
            var duihuan = go.GetComponent<PreDuiHuan>();
            // The first option becomes curr_select here, so CallPay and clickCash have a selection
            // before any click.
            if (i == 0)
            {
                PreDuiHuan.curr_select = duihuan;
                duihuan.selected();
            }
            else
            {
                duihuan.unSelected();
            }
            // cashData ids start at 1, so option i shows row i + 1.
            duihuan.init(cashData.getItem(i + 1));
        }
    }
}
