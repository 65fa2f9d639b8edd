/*
 * Counts seconds toward a full-screen ad once GameManager.getTwolv() reaches global entry 7001.
 * The elapsed count and the threshold are saved with ES3, so the countdown survives restarts.
 * Start publishes the instance in S, tries to begin, and retries on each twolv_update event.
 * showForceVideoAD shows the ad only when the count has reached the threshold.
 */
using System;
using Debuger;
using UnityEngine;

public class KForceAD : MonoBehaviour
{
    private bool isAlreadyForceAD;//是否已经触发强弹
    private int forceTime;//已经停留时间
    private int forceTimeTan;//需要多久才弹

    private string so_forceTime = "so_forceTime";
    private string so_forceTimeTan = "so_forceTimeTan";
    public static KForceAD S;
    void Start()
    {
        S = this;
        startForceAD();
        Eee.on(UIEvent.twolv_update, twolv_update);
    }

    private void twolv_update(EventData ed = null)
    {
        startForceAD();
    }

    //达到所需等级后开始强弹计时
    public void startForceAD()
    {
        // isAlreadyForceAD lets this run only once per instance, so later events do not stack
        // InvokeRepeating.
        if (!isAlreadyForceAD && 
            GameManager.getTwolv()
            >= xls.globalData.getItem(7001).value)
        {
            IDebug.Log("+++++++++++++++++开始触发强弹");

            isAlreadyForceAD = true;
            if (ES3.KeyExists(so_forceTime))
            {
                forceTime = ES3.Load<int>(so_forceTime);
                forceTimeTan = ES3.Load<int>(so_forceTimeTan);
            }
            else
            {
                forceTimeTan = xls.globalData.getItem(7002).value;//强弹开始时间
                forceTime = 0;
                ES3.Save<int>(so_forceTime, forceTime);//记录已经停留时间
                ES3.Save<int>(so_forceTimeTan, forceTimeTan);//记录强弹时间
            }
            // addForceTime runs every second, starting one second from now, and saves after each
            // tick.
            InvokeRepeating("addForceTime", 1f, 1f);
        }
    }

    //清除强弹计时
    void cleanForceTime()
    {
        forceTime = 0;
        // The next threshold is a percentage of global 7002: values 300 and 50 give 150, and
        // integer division truncates.
        forceTimeTan = xls.globalData.getItem(7002).value*xls.globalData.getItem(7004).value/100;
        ES3.Save<int>(so_forceTime, forceTime);
        ES3.Save<int>(so_forceTimeTan, forceTimeTan);
    }

    private void addForceTime()
    {
        IDebug.Log("addForceTime----------", forceTime, forceTimeTan);
        forceTime++;
        ES3.Save<int>(so_forceTime, forceTime);
    }

    private bool canForceVideoAD()
    {
        return forceTime >= forceTimeTan && isAlreadyForceAD;
    }

    public void cleanForceTimeByWatchVideo()
    {//看完了 重置时间
        forceTime = 0;
        // Same reset as after a forced ad, but scaled by global 7003 instead.
        forceTimeTan = xls.globalData.getItem(7002).value * xls.globalData.getItem(7003).value / 100;
        ES3.Save<int>(so_forceTime, forceTime);
        ES3.Save<int>(so_forceTimeTan, forceTimeTan);
    }

    public void showForceVideoAD()
    {
        if (canForceVideoAD())
        {
            IDebug.Log("++++++++触发强弹广告");
            SDKManager.S.ShowExpAd_FullScreen(null);
            cleanForceTime();
        }
    }
}
