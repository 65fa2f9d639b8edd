/*
 * Top-bar panel that shows the player's gold and hides or shows itself on request. Start finds the
 * gold and diamond labels under the "up" child, subscribes showGold to gold_changed and showOrHide
 * to hide_show_main_top_gold, and fills the labels once. clean runs from OnDestroy and removes all
 * three button listeners and both subscriptions.
 */
using xls;
using UnityEngine;
using UnityEngine.UI;
using Debuger;
using DG.Tweening;
public class UIGoldDiamondPanel : MonoBehaviour
{
    /// <summary>
    /// 父节点对象
    /// </summary>
    private Transform tr_up;

    private Text txt_gold;
    private Text txt_diamond;


    public Button btn_del;

    //钻石和金币商城
    public Button sp_diamond;
    public Button sp_gold;

    public GameObject sp_tool;



    // Use this for initialization
    public void Start()
    {
        //获取根节点

        tr_up = transform.Find("up");

        //获取数据模块
        txt_gold = tr_up.Find("sp_gold/txt_gold").GetComponent<Text>();
        txt_diamond = tr_up.Find("sp_diamond/txt_diamond").GetComponent<Text>();

        //初始化
        Eee.on(UIEvent.gold_changed, showGold);

        Eee.on(UIEvent.hide_show_main_top_gold, showOrHide);

        

        showGold();
        showDiamond();



        //绑定点击事件
        if (btn_del.IsActive())
        {
            // Listeners are attached only when btn_del is active at Start; otherwise none of the
            // three buttons responds.
            btn_del.onClick.AddListener(clickdel);
            sp_diamond.onClick.AddListener(clickdiamond);
            sp_gold.onClick.AddListener(clickgold);
        }

        sp_tool.SetActive(false);

    }

    private void showOrHide(EventData ed)
    {
        // The event payload must be a boxed bool; anything else throws on this cast.
        bool show = (bool)ed.data;
        gameObject.SetActive(show);
    }

    /// <summary>
    /// 净化事件
    /// </summary>
    public void clean()
    {
        btn_del.onClick.RemoveAllListeners();
        sp_diamond.onClick.RemoveAllListeners();
        sp_gold.onClick.RemoveAllListeners();

        Eee.off(UIEvent.gold_changed, showGold);

        Eee.off(UIEvent.hide_show_main_top_gold, showOrHide);


    }

    /// <summary>
    /// 点击删除
    /// </summary>
    private void clickdel()
    {
        // Each press flips sp_tool between shown and hidden, and Start leaves it hidden.
        sp_tool.SetActive(!sp_tool.activeSelf);
    }

    private void clickdiamond()
    {
    }

    private void clickgold()
    {

        // The literal is parsed on every press and is too long for any fixed-size integer type,
        // hence BigInteger.
        System.Numerics.BigInteger a = System.Numerics.BigInteger.Parse("100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
        GameManager.kc.addGold(a, true);

    }


    /// <summary>
    /// 显示钻石
    /// </summary>
    /// <param name="eventArg"></param>
    private void showDiamond(EventData eventArg = null)
    {
    }

    /// <summary>
    /// 显示金币
    /// </summary>
    /// <param name="eventArg"></param>
    private void showGold(EventData eventArg = null)
    {
        // The label is rebuilt from the current gold and the event data is ignored, so Start can
        // call showGold with no argument.
        txt_gold.text = StringUtil.getValidString(GameManager.km.gold);
        



    }


    void OnDestroy()
    {
        clean();

    }
}
