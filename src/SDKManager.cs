/*
 * Wraps an ad SDK for three ad kinds and turns its callbacks into SDKEvent broadcasts and
 * statistics calls. A rewarded video and a full-screen video are preloaded in Awake; a show call
 * consumes the loaded ad, and if none is ready it sets a pending flag so the load callback shows
 * it on arrival. Closing either video starts loading the next one. The feed ad under popups is
 * loaded on demand by ShowExp, rendered when it arrives if still wanted, and destroyed by
 * HideExpressAd. The instance is created lazily by S and kept across scene loads.
 */
using System;
using ByteDance.Union;
using UnityEngine;

/// <summary>
/// 穿山甲广告: 激励视频, 全屏视频, 信息流(模板)广告. 回调转成 SDKEvent 和打点
/// </summary>
public class SDKManager : MonoBehaviour, IRewardVideoExpressAdListener, IRewardAdInteractionListener,
    IFullScreenVideoAdListener, IFullScreenVideoAdInteractionListener, INativeExpressAdListener, IExpressAdInteractionListener
{
    private static SDKManager instance;
    public static SDKManager S
    {
        get
        {
            // First access creates a GameObject carrying this component, whose Awake then sets up
            // the SDK.
            if (instance == null)
            {
                GameObject _go = new GameObject("SDKManager");
                instance = _go.AddComponent<SDKManager>();
            }
            return instance;
        }
    }

    public static int isPauseBack = 1;//0 切到后台, 1 回到前台 (KCtrl 设置)

    private string code_reward = "YOUR_REWARD_VIDEO_CODE_ID";
    private string code_fullscreen = "YOUR_FULLSCREEN_VIDEO_CODE_ID";
    private string code_express = "YOUR_EXPRESS_AD_CODE_ID";

    private AdNative adNative;
    private RewardVideoAd rewardAd;
    private FullScreenVideoAd fullScreenAd;
    private AndroidJavaObject expressAd;
    private bool showRewardOnLoad;//加载好就播
    private bool showFullScreenOnLoad;
    private bool expressWanted;//信息流广告要显示
    private bool isRewarded;//本次激励视频给奖励
    private Action fullScreenCallback;
    private Action expressCallback;

    void Awake()
    {
        // Kept across scenes so loaded ads and pending callbacks survive scene changes.
        DontDestroyOnLoad(this.gameObject);
        adNative = SDK.CreateAdNative();
        loadRewardAd();
        loadFullScreenAd();
    }

    #region 激励视频

    public void ShowExpAd_Reward()
    {
        // Nothing loaded yet: remember the request, and OnRewardVideoAdLoad calls back into this
        // method once the ad arrives.
        if (rewardAd == null)
        {
            showRewardOnLoad = true;
            loadRewardAd();
            return;
        }
        RewardVideoAd ad = rewardAd;
        // The field is cleared so a loaded ad is shown only once; OnAdClose loads a replacement.
        rewardAd = null;
        // Reset here so OnAdClose reports success only if OnRewardVerify confirms this showing.
        isRewarded = false;
        ad.SetRewardAdInteractionListener(this);
        ad.ShowRewardVideoAd();
    }

    public void ShowRewardExpressAd()
    {
        ShowExpAd_Reward();
    }

    private void loadRewardAd()
    {
        AdSlot slot = new AdSlot.Builder().SetCodeId(code_reward).SetExpressViewAcceptedSize(750, 1334)
            .SetRewardName("reward").SetRewardAmount(1).Build();
        adNative.LoadExpressRewardAd(slot, this);
    }

    void IRewardVideoExpressAdListener.OnError(int code, string message)
    {
        Debuger.IDebug.LogError("激励视频加载失败", code, message);
        // Errors are reported to listeners only when a show was waiting; a failed background
        // preload is just logged.
        if (showRewardOnLoad)
        {
            showRewardOnLoad = false;
            Eee.Invoke(SDKEvent.VideoError);
            Eee.Invoke(SDKEvent.VideoReLoad);
        }
    }

    public void OnRewardVideoAdLoad(RewardVideoExpressAd ad)
    {
        rewardAd = ad;
        Eee.Invoke(SDKEvent.RewardVideoLoaded);
        if (showRewardOnLoad)
        {
            showRewardOnLoad = false;
            ShowExpAd_Reward();
        }
    }

    public void OnRewardVideoCached()
    {
    }

    void IRewardAdInteractionListener.OnAdShow()
    {
        Eee.Invoke(SDKEvent.VideoShow);
    }

    void IRewardAdInteractionListener.OnVideoComplete()
    {
        Eee.Invoke(SDKEvent.VideoComplete);
    }

    public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        isRewarded = rewardVerify;
        Eee.Invoke(SDKEvent.VideoRewardVerify, rewardVerify);
    }

    void IRewardAdInteractionListener.OnAdClose()
    {
        Eee.Invoke(SDKEvent.VideoClose);
        // Closing counts as success only after a positive reward verification; closing early
        // raises VideoError.
        if (isRewarded)
        {
            Eee.Invoke(SDKEvent.VideoSucc);
            if (KForceAD.S != null)
            {
                KForceAD.S.cleanForceTimeByWatchVideo();//看完视频, 强弹重新计时
            }
        }
        else
        {
            Eee.Invoke(SDKEvent.VideoError);
        }
        // Every close triggers the next preload, so a rewarded ad is normally ready for the next
        // request.
        loadRewardAd();
        Eee.Invoke(SDKEvent.VideoReLoad);
    }

    #endregion

    #region 全屏视频

    //callback: 全屏视频关闭后调用
    public void ShowExpAd_FullScreen(Action callback)
    {
        // The callback is stored before the loaded check so a deferred show, replayed from
        // OnFullScreenVideoAdLoad, still has it.
        fullScreenCallback = callback;
        if (fullScreenAd == null)
        {
            showFullScreenOnLoad = true;
            loadFullScreenAd();
            return;
        }
        FullScreenVideoAd ad = fullScreenAd;
        fullScreenAd = null;
        ad.SetFullScreenVideoAdInteractionListener(this);
        ad.ShowFullScreenVideoAd();
    }

    private void loadFullScreenAd()
    {
        adNative.LoadFullScreenVideoAd(new AdSlot.Builder().SetCodeId(code_fullscreen).SetExpressViewAcceptedSize(750, 1334).Build(), this);
    }

    void IFullScreenVideoAdListener.OnError(int code, string message)
    {
        Debuger.IDebug.LogError("全屏视频加载失败", code, message);
        // Only the pending flag is cleared here.
        showFullScreenOnLoad = false;
    }

    public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
    {
        fullScreenAd = ad;
        Eee.Invoke(SDKEvent.FullScreenLoaded);
        if (showFullScreenOnLoad)
        {
            showFullScreenOnLoad = false;
            // Re-entering with the stored callback, now with fullScreenAd set, shows the ad at
            // once.
            ShowExpAd_FullScreen(fullScreenCallback);
        }
    }

    public void OnFullScreenVideoCached()
    {
    }

    void IFullScreenVideoAdInteractionListener.OnAdShow()
    {
    }

    void IFullScreenVideoAdInteractionListener.OnVideoComplete()
    {
    }

    void IFullScreenVideoAdInteractionListener.OnAdClose()
    {
        Eee.Invoke(SDKEvent.FullScreenVideoClose);
        Action cb = fullScreenCallback;
        // Cleared before invoking so the callback runs once per close.
        fullScreenCallback = null;
        if (cb != null) cb();
        loadFullScreenAd();
    }

    #endregion

    #region 信息流广告 (弹窗下面)

    //callback: 广告显示出来后调用
    public void ShowExp(Action callback = null)
    {
        expressWanted = true;
        expressCallback = callback;
        // A new load is requested only when no feed ad exists; with one already shown only the
        // flag and callback change.
        if (expressAd == null)
        {
            adNative.LoadNativeExpressAd(new AdSlot.Builder().SetCodeId(code_express).SetExpressViewAcceptedSize(690, 388).SetAdCount(1).Build(), this);
        }
    }

    public void HideExpressAd()
    {
        expressWanted = false;
        expressCallback = null;
        if (expressAd != null)
        {
            expressAd.Call("destroy");
            expressAd = null;
            // ExpressAdClose fires only when an ad was actually destroyed.
            Eee.Invoke(SDKEvent.ExpressAdClose);
        }
    }

    void INativeExpressAdListener.OnError(int code, string message)
    {
        Debuger.IDebug.LogError("信息流广告加载失败", code, message);
    }

    public void onNativeExpressAdLoad(AndroidJavaObject list)
    {
        Eee.Invoke(SDKEvent.ExpressLoaded);
        // Ignores the result if HideExpressAd ran meanwhile, an ad is already held, or the list is
        // empty; otherwise the first element is used.
        if (!expressWanted || expressAd != null || list.Call<int>("size") == 0) return;
        expressAd = list.Call<AndroidJavaObject>("get", 0);
        expressAd.Call("setExpressInteractionListener", new ExpressAdInteractionListener(this));
        expressAd.Call("render");
    }

    public void onAdClicked(AndroidJavaObject view, int type)
    {
        StatisticsManager.S.ExpressInfoAdClick();
    }

    public void onAdShow(AndroidJavaObject view, int type)
    {
        StatisticsManager.S.ExpressInfoAdShow();
        Action cb = expressCallback;
        // Cleared before invoking, so the callback runs on the first show only.
        expressCallback = null;
        if (cb != null) cb();
    }

    public void onRenderFail(AndroidJavaObject view, string msg, int code)
    {
        Debuger.IDebug.LogError("信息流广告渲染失败", code, msg);
        // A failed render is torn down like a hide, so the next ShowExp loads afresh.
        HideExpressAd();
    }

    public void onRenderSuccess(AndroidJavaObject view, float width, float height)
    {
    }

    #endregion

    //广告id (渠道包写入, 没写时是默认的)
    public string getAdvId()
    {
        return APKManager.adv_id.ToString();
    }

    //安装来源 (应用商店包名), 取不到时为空
    public string getInstallName()
    {
        try
        {
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            string packageName = activity.Call<string>("getPackageName");
            // getInstallerPackageName can return null; that becomes an empty string.
            return activity.Call<AndroidJavaObject>("getPackageManager").Call<string>("getInstallerPackageName", packageName) ?? "";
        }
        catch (Exception e)
        {
            Debuger.IDebug.Log("getInstallName", e.Message);
            // Any Java call failure also yields an empty string instead of throwing.
            return "";
        }
    }
}
