/*
 * Runs a weighted prize wheel with eight slots in a popup. init lays out the reward slots from the
 * current inspiration data and builds cumulative weights. clickChou picks the winning slot first,
 * then starts a chain of timed JumpToNext calls that move a highlight around the ring, slowing
 * near the end and stopping on that slot. showResult then opens the result popup for the reward
 * and closes this one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class ZhuanPan : MonoBehaviour
{
    public GameObject pre;
    public Button btn_open;
    public Text txt_title;
    public Transform sp_eight;



    /// <summary>
    /// Slot offsets, set in init, run clockwise from top-left around a square of half-width jiange.
    /// Reward i goes to pos[i], so a reward list must not exceed these eight entries.
    /// </summary>
    public Vector2[] pos;

    int jumpIndex;//转动到第几个
    int jumpTotalIndex;//总共转动几个道具
    int getRewardIndex;//转动中需要得到的道具下标
    List<GameObject> allpre;//八个道具
    List<GameObject> allLights;//八个道具 光圈
    List<int> allQuanZhong;//每个奖励权重
    int total_qz;
    /// <summary>
    /// Reset to jumpTimeConst in startZhuan, then raised by jumpG on each step once slowing begins.
    /// </summary>
    float jumpTime = 0.2f;
    float jumpTimeConst = 0.05f;
    float jumpTimeSlow = 0.2f;
    float jumpG = 0.05f;
    int jumpLoopTimes = 2;
    int jumpLoopTimesConst = 2;
    int slow_zhuan_num = 5;//最开始需要转几个 才会开始慢下来


    xls.inspirationData data;
    bool onceclick = false;

    List<List<int>> rewards;
    public GameObject effect_light;
    int jiange = 168;
    void Start()
    {
        init();

        btn_open.onClick.AddListener(clickChou);
    }
    void init()
    {
        txt_title.text = LangManager.getStringById(3035);

        pos = new Vector2[]{
             new Vector2(-jiange,jiange),
             new Vector2(0,jiange),
             new Vector2(jiange,jiange),
             new Vector2(jiange,0),
             new Vector2(jiange,-jiange),
             new Vector2(0,-jiange),
             new Vector2(-jiange,-jiange),
             new Vector2(-jiange,0),
         };

        data = GameManager.lingganData;
        Debuger.IDebug.Log("lingganData::::::", data.id);

        pre.SetActive(false);
        allQuanZhong = new List<int>();
        allpre = new List<GameObject>();
        allLights = new List<GameObject>();

        // Each reward row holds the reward item id at [0] and its weight at [1]. isTixian switches
        // to the alternate list.
        rewards = data.rewards;
        if (GameManager.isTixian)
        {
            rewards = data.rewardstixian;
        }
        total_qz = 0;
        for (int i = 0; i < rewards.Count; i++)
        {
            var rewarditem = xls.rewarditemData.getItem(rewards[i][0]);


            total_qz += rewards[i][1];

            GameObject go = GameObject.Instantiate(pre);
            go.transform.SetParent(sp_eight);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            go.GetComponent<RectTransform>().anchoredPosition = pos[i];

            go.transform.Find("img").GetComponent<Image>().sprite = AssetManager.LoadSpriteInRoot("ui/images/buff/" + rewarditem.icon);

            Text txt = go.transform.Find("txt").GetComponent<Text>();
            allpre.Add(go);
            txt.text = "";
            if (rewarditem.ui1 != 0)
            {
                txt.text = LangManager.getStringById(rewarditem.ui1);
            }
            // Stores the running total, so allQuanZhong is cumulative; e.g. weights 10, 30, 60
            // give 10, 40, 100.
            allQuanZhong.Add(total_qz);


            GameObject light = go.transform.Find("light").gameObject;
            light.SetActive(false);
            allLights.Add(light);

            //不是章节匡 把箭头隐藏
            if (rewarditem.rewardType != 1)
            {
                go.transform.Find("jiantou").gameObject.SetActive(false);
            }
        }
    }
    //根据权重获得奖励下标
    int getRewardByQuanZhong()
    {
        // r lies in [0, total_qz), since the int overload excludes the maximum. With the totals
        // above, r=25 picks index 1 because 25 < 40. If every weight is zero, r is 0, no entry
        // passes, and the fallback returns 0.
        int r = Random.Range(0, total_qz);
        for (int i = 0; i < allQuanZhong.Count; i++)
        {
            if (r < allQuanZhong[i])
            {
                Debuger.IDebug.Log("getRewardByQuanZhong::::::", r, i);
                return i;
            }
        }
        return 0;
    }

    void startZhuan()
    {
        jumpTotalIndex = 0;
        jumpTime = jumpTimeConst;
        jumpIndex = 0;
        // Invoke finds the method by its name string, so renaming JumpToNext stops the loop
        // without a compile error.
        Invoke("JumpToNext", jumpTime);
    }
    void JumpToNext()
    {
        //从0-8 循环
        if (jumpIndex == 8)
        {
            jumpIndex = 0;
        }

        GameObject light = allLights[jumpIndex];
        light.SetActive(true);
        Image img = light.GetComponent<Image>();
        img.color = new Color(1, 1, 1, 1);
        // Each visited light flashes fully opaque and fades out over 0.4 s, leaving a trail behind
        // the highlight.
        img.DOColor(new Color(1, 1, 1, 0), 0.4f);


        //开始变慢
        if (jumpTotalIndex >= slow_zhuan_num)
        {
            Debuger.IDebug.Log("开始变慢", slow_zhuan_num, jumpTotalIndex);
            jumpTime += jumpG;
        }

        Debuger.IDebug.Log("jumpTime", jumpTime, jumpTimeSlow, jumpIndex, getRewardIndex);

        Debuger.IDebug.Log(jumpIndex, getRewardIndex, jumpTotalIndex, slow_zhuan_num);
        //当走到获得的道具 并且是需要慢下来的大于slow_zhuan_num，就停止转动
        if (jumpIndex == getRewardIndex && (jumpTotalIndex >= slow_zhuan_num))
        {
            Debuger.IDebug.Log("sto000000000000000p");
            light.GetComponent<Image>().DOColor(new Color(1,1,1,1),0.5f);
            effect_light.SetActive(true);
            effect_light.GetComponent<RectTransform>().anchoredPosition = pos[getRewardIndex];
            // Waits 0.5 s, matching the fade back to full opacity, before showing the result.
            vp_Timer.In(0.5f, () =>
            {
                showResult();
            });
        }
        else
        {
            jumpIndex++;
            jumpTotalIndex++;
            Invoke("JumpToNext", jumpTime);
        }
    }

    void showResult()
    {
        int reward = rewards[getRewardIndex][0];
        Debuger.IDebug.Log("showResult rewarditem", reward);

        var rewarditem = xls.rewarditemData.getItem(reward);



        UIManager.showPopUp("ZhuanPanResult", true).GetComponent<ZhuanResult>().init(rewarditem);
        // clean removes the click listener and hides this popup after the result popup has been
        // opened.
        this.clean();

        // Task event keyed by 10000 plus the reward item id.
        StatisticsManager.S.TaskEvent(10000 + reward, 1);
    }

    void clean()
    {
        btn_open.onClick.RemoveListener(clickChou);
        UIManager.hidePopUp("ZhuanPan", false);
    }

    void clickChou()
    {
        // Removing the listener and hiding the button prevent a second spin from starting while
        // one is running.
        btn_open.onClick.RemoveListener(clickChou);
        btn_open.gameObject.SetActive(false);


        // The outcome is decided here, before any animation; the spin only displays it.
        getRewardIndex = getRewardByQuanZhong();

        // Works out to getRewardIndex + 11, which makes the stop fall exactly two full laps past
        // the winning slot.
        slow_zhuan_num = (getRewardIndex - 5) + 8 * 2;
        Debuger.IDebug.Log("获奖的是", getRewardIndex, jumpIndex, slow_zhuan_num);


        startZhuan();

        // Adds the current inspiration data's need to the total, then clears the current amount.
        GameManager.kc.addTotalLingGan(GameManager.lingganData.need);
        GameManager.kc.cleanCurrLingGan();

        StatisticsManager.S.TaskEvent(3010, 1);
    }
}
