/*
 * Runs a bonus flyer that sways and falls down the screen and, when tapped, opens a popup with a
 * weighted random reward. init sets the single instance, builds the weight totals, reads timings
 * from globalData, hides the flyer and polls checkKitchenLv every 5 seconds. showFly starts the
 * sprite animation and the fall, and stops that poll. If the flyer drops below the bottom edge, it
 * hides and calls startNextCD(false) to schedule the next showFly.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using xls;

public class FlyRandom : MonoBehaviour
{
    Transform rect;

    float angle_spd = 0.5f;//角速度
    float spdy = 60;//y轴速度

    float posy = 1;

    int flyW = 350;
    int flyH = 800;

    float angle;

    float totaltime;
    float flytime;

    float refreshCD;


    public static FlyRandom instance;

    bool isFly;//是飞行中

    List<int> quanzhong_list;
    int quanzhong_total;

    public Button button;




    private FlyBox flyBox;
    public void init()
    {
        // Only the first caller becomes the instance and is set up; a later init on another object
        // does nothing.
        if (instance == null)
        {
            instance = this;

            initQuanZhong();

            rect = transform;

            

            totaltime = globalData.getItem(3002).value;
            refreshCD = globalData.getItem(3003).value;

            flyBox = GetComponent<FlyBox>();


            hideFly();

            InvokeRepeating("checkKitchenLv", 1f, 5f);
            button.onClick.AddListener(clickFly);
        }
    }

    public void startNextCD(bool isWatchVideo)
    {
        if (isWatchVideo)
        {
            CancelInvoke("showFly");
            // The delay is refreshCD scaled by a percentage, so refreshCD 300 with a value of 50
            // waits 150 seconds. Cancelling first leaves only one pending showFly.
            Invoke("showFly", refreshCD * globalData.getItem(3005).value * 0.01f);
        }else
        {
            CancelInvoke("showFly");
            Invoke("showFly", refreshCD * globalData.getItem(3004).value * 0.01f);
        }
    }


    //随机得一个index
    private int getRandomRewardIndex()
    {
        // quanzhong_list holds running totals, so weights 10, 30 and 60 become 10, 40 and 100. A
        // roll of 25 is first below 40 and picks index 1.
        int ran = Random.Range(0, quanzhong_total);


        for (int i = 0; i < quanzhong_list.Count; i++)
        {
            if (ran < quanzhong_list[i])
            {
                return i;
            }
        }

        return 0;
    }

    private void initQuanZhong()
    {
        quanzhong_list = new List<int>();
        int total = 0;
        // Each row is read as an id at [0] and a weight at [1]. clickFly reads the same table
        // chosen by isTixian, so each index maps to its own id.
        List<List<int>> rewardWeights = globalData.getItem(3006).valuearr2;
        if (GameManager.isTixian)
        {
            rewardWeights = globalData.getItem(3007).valuearr2;
        }
        for (int i = 0; i < rewardWeights.Count; i++)
        {
            total += rewardWeights[i][1];
            quanzhong_list.Add(total);
        }
        quanzhong_total = total;
    }


    //点击飞行物
    private void clickFly()
    {
        hideFly();


        //显示结果弹窗
        GameObject go = UIManager.showPopUp("ZhuanPanResultRandom", true);

        int index = getRandomRewardIndex();

        int randomId = globalData.getItem(3006).valuearr2[index][0];

        if (GameManager.isTixian)
        {
            randomId = globalData.getItem(3007).valuearr2[index][0];
        }

        go.GetComponent<ZhuanResultRandom>().init(rewarditemData.getItem(randomId));


        //埋点
        StatisticsManager.S.TaskEvent(10000 + randomId, 1);
    }

    private void showFly()
    {
        Debuger.IDebug.Log("----------showFly");
        flyBox.startAni();

        

        // The level poll stops on the first appearance; later appearances come from startNextCD.
        CancelInvoke("checkKitchenLv");
        isFly = true;
        gameObject.SetActive(true);

        // Horizontal position is sin(angle) times 350, so angle 30 starts at x = 175. y starts at
        // 800 plus up to 2.
        angle = Random.Range(0, 180);
        posy = flyH + Random.Range(0f, 2f);
        flytime = 0;

        rect.localPosition = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad) * flyW, posy, 0);


        StatisticsManager.S.TaskEvent(3020, 1);
    }

    private void checkKitchenLv()
    {
        if (GameManager.getTwolv() >= globalData.getItem(3001).value)
        {
            showFly();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isFly)
        {
            // The angle grows 0.5 degree per frame, so the sway speed depends on frame rate. y
            // falls 60 units per second, so the trip from 800 to -800 takes about 27 seconds.
            angle += angle_spd;
            posy -= Time.deltaTime * spdy;

            flytime += Time.deltaTime;




            rect.localPosition = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad) * flyW, posy, 0);

            if (posy < -flyH)
            {
                posy = flyH;
                hideFly();

                //下一轮
                startNextCD(false);
            }
        }
    }

    private void hideFly()
    {
        flyBox.stopAni();

        Debuger.IDebug.Log("----------hideFly-------");
        isFly = false;
        gameObject.SetActive(false);
        angle = 0;
        posy = flyH;
        flytime = 0;
    }
}
