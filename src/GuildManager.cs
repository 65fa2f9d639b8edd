/*
 * Drives the new-player tutorial: an overlay with a girl, a message, a gold label and a pointing
 * hand that singles out one UI element at a time. The step number is stored in ES3, and guildStep
 * shows steps 0 to 3. Screen taps advance steps 0 and 3, while finishStep1 and finishStep2 set the
 * next step and show it 1.5 seconds later. The other start and finish pairs show single hints for
 * the star, kitchen upgrade, diamond, red bag and LingGan, and log statistic events. showGuild and
 * hideGuild stop and resume character movement through Man.isInGuild and KEvent.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using UnityEngine.UI;
using Debuger;
using xls;

public class GuildManager : MonoBehaviour
{
    public GameObject bg;
    public GameObject alpha_kuang;

    public Transform sp_girl;
    public Transform sp_gold;
    public Transform sp_hand;

    public Text txt_name;
    public Text txt_msg;
    public Text txt_gold;
    public Text txt_next;

    /// <summary>
    /// guildstep holds the current step number; guildonce marks completion just by existing.
    /// </summary>
    private string guildstep = "guildstep";
    private string guildonce = "guildonce";
    //记录线程阿新手引导


    public bool canClick = true;

    public static GuildManager S;

    // Use this for initialization
    void Awake()
    {
        S = this;
        hideGuild();
    }

    void Start()
    {
        // The tap handler is registered only while the saved step is 3 or below. clickStage
        // removes it after step 3, and OnDestroy removes it in any case.
        if (getStep() <= 3)
        {
            EasyTouch.On_SimpleTap += clickStage;
        }
    }

    void OnDestroy()
    {
        EasyTouch.On_SimpleTap -= clickStage;
    }

    public bool isAlreadyGuild()
    {
        // Completion is judged by the key's presence, not its value.
        if (ES3.KeyExists(guildonce))
        {
            return true;
        }

        return false;
    }

    public void setAlreadyGuild()
    {
        ES3.Save(guildonce, 1);
    }

    public int getStep()
    {
        // On a fresh save, the first read creates the key with 0, so even a query writes to ES3.
        if (!ES3.KeyExists(guildstep))
        {
            ES3.Save(guildstep, 0);
        }

        return ES3.Load<int>(guildstep);
    }

    public void addStep()
    {
        int now = getStep();

        IDebug.Log("新手 addStep", now + 1);

        // The increment is based on the stored value, so step 0 becomes 1, and two calls in a row
        // advance by two.
        ES3.Save(guildstep, now + 1);
    }

    public void setStep(int step)
    {
        ES3.Save(guildstep, step);
    }

    public void startGuild()
    {
        // Once guildonce exists, the step flow is skipped entirely.
        if (isAlreadyGuild())
        {
            return;
        }

        txt_name.text = LangManager.getStringById(300001);
        guildStep();
    }

    public void guildStep()
    {
        int step = getStep();

        IDebug.Log("新手 step", step);

        // Both helpers are hidden first so that each step shows only the one it turns on.
        sp_gold.gameObject.SetActive(false);
        sp_hand.gameObject.SetActive(false);

        // A step of 4 or more matches no case, so nothing is shown.
        switch (step)
        {
            case 0:
                showGuild();

                //控件
                txt_gold.text = globalData.getItem(21).value.ToString();

                //文本
                txt_msg.text = LangManager.getStringById(7001);
                //统一起来
                txt_next.text = LangManager.getStringById(7201);
                sp_gold.gameObject.SetActive(true);

                StatisticsManager.S.TaskEvent(1051, 1);
                break;
            case 1:
                showGuild();

                //文本
                txt_msg.text = LangManager.getStringById(7002);

                //UI上的位置
                UIMainView.S.btn1.transform.SetParent(transform);
                // SetParent keeps the button's world position, so its localPosition is now in this
                // overlay's space. The hand placed 160 units above it then lines up. Being the
                // overlay's last child also draws the button over bg.
                RectTransform rect = UIMainView.S.btn1.GetComponent<RectTransform>();
                UIMainView.S.btn1.transform.Find("light").gameObject.SetActive(true);

                IDebug.Log("++++++++++++++++++++++++++++2");

                sp_hand.gameObject.SetActive(true);
                //位置上的变化
                sp_hand.GetComponent<RectTransform>().localPosition = new Vector2(rect.localPosition.x, rect.localPosition.y + 160);

                StatisticsManager.S.TaskEvent(1071, 1);
                break;
            case 2:
                showGuild();

                //文本
                txt_msg.text = LangManager.getStringById(7003);

                //UI上的位置
                UIMainView.S.btn2.transform.SetParent(transform);
                UIMainView.S.btn2.transform.Find("light").gameObject.SetActive(true);
                rect = UIMainView.S.btn2.GetComponent<RectTransform>();
                sp_hand.gameObject.SetActive(true);
                //位置上的变化
                sp_hand.GetComponent<RectTransform>().localPosition = new Vector2(rect.localPosition.x, rect.localPosition.y + 160);

                StatisticsManager.S.TaskEvent(1091, 1);

                break;
            case 3:
                IDebug.Log("新手 33333333333333333333333", step);
                // canClick stays false until changeCanClick runs a second later, so clickStage
                // ignores taps during that window.
                canClick = false;
                showGuild();

                //文本
                txt_msg.text = LangManager.getStringById(7004);

                sp_hand.gameObject.SetActive(true);

                //位置上的变化
                sp_hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(130, 91);
                sp_hand.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 220);

                //临时小女孩位置
                sp_girl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
                Invoke("changeCanClick", 1f);

                StatisticsManager.S.TaskEvent(1111, 1);

                break;


        }
    }

    private void changeCanClick()
    {
        canClick = true;
    }

    public void startGuildClickStar()
    {
        showGuild();

        sp_gold.gameObject.SetActive(false);

        //文本
        txt_msg.text = LangManager.getStringById(7104);

        //UI上的位置
        UIMainView.S.btn_star.transform.SetParent(transform);
        RectTransform rect = UIMainView.S.btn_star.GetComponent<RectTransform>();
        sp_hand.gameObject.SetActive(true);
        //位置上的变化
        sp_hand.GetComponent<RectTransform>().localPosition = new Vector2(rect.localPosition.x + 130, rect.localPosition.y);
        sp_hand.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -90);
        //临时小女孩位置
        sp_girl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        StatisticsManager.S.TaskEvent(1321, 1);
    }

    //外部调用的
    public void finishGuildClickStar()
    {
        hideGuild();
        StatisticsManager.S.TaskEvent(1322, 1);
    }

    public void startGuildUpKitchen()
    {
        showGuild();

        sp_gold.gameObject.SetActive(false);

        //文本
        txt_msg.text = LangManager.getStringById(7101);

        //UI上的位置
        TopBar.S.btn_update.transform.SetParent(transform);
        TopBar.S.btn_update_guild_light.gameObject.SetActive(true);
        RectTransform rect = TopBar.S.btn_update.GetComponent<RectTransform>();
        sp_hand.gameObject.SetActive(true);
        //位置上的变化
        sp_hand.GetComponent<RectTransform>().localPosition = new Vector2(rect.localPosition.x - 30, rect.localPosition.y - 140);
        sp_hand.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 160);
        //临时小女孩位置
        sp_girl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 200);

        StatisticsManager.S.TaskEvent(1311, 1);
    }

    //外部调用的
    public void finishGuildUpKitchen()
    {
        hideGuild();
        StatisticsManager.S.TaskEvent(1312, 1);
    }

    public void startGuildDiamond(Man man)
    {
        //这个位置已经不准了

        Vector2 pos = GameObjectTool.world2ugui(man.transform);

        // The man's position is read once before showGuild sends man_stop_move, and the hand is
        // not updated afterwards.
        showGuild();
        // This must come after showGuild, which turns alpha_kuang off and bg on; here the order is
        // swapped to use the transparent frame.
        bg.SetActive(false);
        alpha_kuang.SetActive(true);

        sp_gold.gameObject.SetActive(false);

        //文本
        txt_msg.text = LangManager.getStringById(7301);
        sp_hand.gameObject.SetActive(true);
        //位置上的变化
        sp_hand.GetComponent<RectTransform>().localPosition = new Vector3(pos.x + 30, pos.y, 0);
        sp_hand.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 220);
        //临时小女孩位置
        sp_girl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -350);


        StatisticsManager.S.TaskEvent(1351, 1);


    }

    public void startGuildClickRedBag()
    {
        showGuild();

        sp_gold.gameObject.SetActive(false);

        //文本
        txt_msg.text = LangManager.getStringById(7302);

        //UI上的位置
        UIMainView.S.sp_diamond.transform.SetParent(transform);
        RectTransform rect = UIMainView.S.sp_diamond.GetComponent<RectTransform>();
        sp_hand.gameObject.SetActive(true);
        //位置上的变化
        sp_hand.GetComponent<RectTransform>().localPosition = new Vector2(rect.localPosition.x, rect.localPosition.y - 130);
        sp_hand.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 180);
        //临时小女孩位置
        sp_girl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);

        StatisticsManager.S.TaskEvent(1353, 1);
    }

    public void finishGuildClickRedBag()
    {
        hideGuild();
        StatisticsManager.S.TaskEvent(1354, 1);
    }

    public void startGuildLingGan(Man man)
    {
        //这个位置已经不准了

        Vector2 pos = GameObjectTool.world2ugui(man.transform);

        showGuild();
        // Same ordering rule as the diamond hint: alpha_kuang is enabled after showGuild resets
        // it.
        bg.SetActive(false);
        alpha_kuang.SetActive(true);

        sp_gold.gameObject.SetActive(false);

        //文本
        txt_msg.text = LangManager.getStringById(7105);
        sp_hand.gameObject.SetActive(true);
        //位置上的变化
        sp_hand.GetComponent<RectTransform>().localPosition = new Vector3(pos.x + 30, pos.y, 0);
        sp_hand.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 220);
        //临时小女孩位置
        sp_girl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -350);


        StatisticsManager.S.TaskEvent(1331, 1);
    }

    public void finishGuildLingGan()
    {
        hideGuild();
        StatisticsManager.S.TaskEvent(1332, 1);
    }

    public void finishGuildDiamond()
    {
        hideGuild();
        StatisticsManager.S.TaskEvent(1352, 1);
    }

    /// <summary>
    /// 外部调用  所以每次完成后都会自动到下一个
    /// </summary>
    public void nextGuild()
    {
        guildStep();
    }

    public void finishStep1()
    {

        // The step is set to a fixed value rather than incremented, so a repeated call stays at 2.
        // nextGuild shows the step after 1.5 seconds.
        setStep(2);
        hideGuild();
        Invoke("nextGuild", 1.5f);


        StatisticsManager.S.TaskEvent(1081, 1);
    }

    public void finishStep2()
    {
        setStep(3);
        hideGuild();
        Invoke("nextGuild", 1.5f);

        StatisticsManager.S.TaskEvent(1101, 1);
    }

    private void clickStage(Gesture gesture)
    {
        // This runs on every tap while the handler is subscribed, even when canClick is false.
        KSpd.S.stopOnceClick();

        if (canClick)
        {
            // Any tap at step 0 hides the overlay, adds the same gold amount shown in txt_gold at
            // step 0, and shows step 1 one second later.
            if (getStep() == 0)
            {
                //提示点点点
                addStep();
                hideGuild();

                canClick = false;



                //加钱
                GameManager.addGold(globalData.getItem(21).value, true);

                Invoke("nextGuild", 1f);


                StatisticsManager.S.TaskEvent(1061, 1);

            }
            // This check reads the step after the block above has run. From 0 it now reads 1, and
            // canClick is already false, so one tap never completes two steps.
            if (getStep() == 3)
            {
                //设置进入下一个状态  显示点击地图的图示
                canClick = false;

                addStep();
                hideGuild();

                // After this, taps no longer reach the tutorial; steps 1 and 2 only advance
                // through finishStep1 and finishStep2.
                EasyTouch.On_SimpleTap -= clickStage;

                StatisticsManager.S.TaskEvent(1121, 1);

                StatisticsManager.S.FinishGuide4();
            }
        }
    }

    private void hideGuild()
    {
        IDebug.Log("hideGuild");

        gameObject.SetActive(false);
        Man.isInGuild = false;
        Eee.Invoke(KEvent.man_start_move);
    }

    private void showGuild()
    {
        alpha_kuang.SetActive(false);
        bg.SetActive(true);
        gameObject.SetActive(true);
        Man.isInGuild = true;

        Eee.Invoke(KEvent.man_stop_move);

        //请求停止移动
    }
}
