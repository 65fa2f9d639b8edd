/*
 * Declares the ad orientation and slot-type enums and the callback interfaces that ad callers
 * implement. Load listeners pair OnError(code, message) with a callback that receives the loaded
 * ad or list of ads. Interaction listeners report clicks, shows, renders and dismissals. Several
 * callbacks pass Unity AndroidJavaObject handles, so those members work with Java-side objects
 * directly. Method casing differs between interfaces, and implementations must match each one
 * exactly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Members take values from 0 upward in declaration order, so inserting one shifts every later
    /// value; SplashExpres is the exact member name callers must use.
    /// </summary>
    public enum AdSlotType
    {
        Banner,
        InteractionAd,
        Splash,
        CachedSplash,
        Feed,
        RewardVideo,
        FullScreenVideo,
        DrawFeed,
        BannerExpress,
        RewardVideoExpress,
        FullScreenVideoExpress,
        InteractionAdExpress,
        SplashExpres
    }

    public interface ExpressVideoAdListener
    {
        void onVideoLoad();
        void onVideoError(int errorCode, int extraCode);
        void onVideoAdStartPlay();
        void onVideoAdPaused();
        void onVideoAdContinuePlay();
        void onProgressUpdate(long current, long duration);
        void onVideoAdComplete();
        void onClickRetry();
    }

    /// <summary>
    /// Has the same four view callbacks as IExpressAdInteractionListener plus onAdDismiss, but the
    /// two are unrelated types, so implementing one does not satisfy the other.
    /// </summary>
    public interface IAdInteractionListener
    {
        void onAdClicked(AndroidJavaObject view, int type);
        void onAdShow(AndroidJavaObject view, int type);
        void onRenderFail(AndroidJavaObject view, string msg, int code);
        void onRenderSuccess(AndroidJavaObject view, float width, float height);
        void onAdDismiss();
    }

    public interface IBannerAdInteractionListener
    {
        void OnAdClicked(int type);
        void OnAdShow(int type);
    }

    public interface IBannerAdListener
    {
        void OnError(int code, string message);
        void OnBannerAdLoad(BannerAd ad);
    }

    public interface IDislikeInteractionListener
    {
        void OnSelected(int position, string value);
        void OnCancel();
    }

    public interface IDrawFeedAdListener
    {
        void OnError(int code, string message);
        /// <summary>
        /// Feed and draw feed listeners receive every loaded ad at once as an IList, not one
        /// callback per ad.
        /// </summary>
        void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
    }

    public interface IExpressAdInteractionListener
    {
        void onAdClicked(AndroidJavaObject view, int type);
        void onAdShow(AndroidJavaObject view, int type);
        void onRenderFail(AndroidJavaObject view, string msg, int code);
        void onRenderSuccess(AndroidJavaObject view, float width, float height);
    }

    public interface IFeedAdListener
    {
        void OnError(int code, string message);
        void OnFeedAdLoad(IList<FeedAd> ads);
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    public interface IInteractionAdInteractionListener
    {
        void OnAdClicked();
        void OnAdShow();
        void OnAdDismiss();
    }

    public interface IInteractionAdListener
    {
        void OnError(int code, string message);
        void OnInteractionAdLoad(InteractionAd ad);
    }

    public interface INativeAdListener
    {
        void OnError(int code, string message);
        /// <summary>
        /// Receives both the raw Java list and a NativeAd wrapper in a single call.
        /// </summary>
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    public interface INativeExpressAdListener
    {
        void OnError(int code, string message);
        /// <summary>
        /// Unlike INativeAdListener, only the Java list arrives here, and the method name starts
        /// lower-case.
        /// </summary>
        void onNativeExpressAdLoad(AndroidJavaObject list);
    }

    /// <summary>
    /// Loading and caching are separate callbacks: OnRewardVideoAdLoad hands over the ad object,
    /// and OnRewardVideoCached takes no arguments.
    /// </summary>
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    /// <summary>
    /// Has the same three callbacks as IRewardVideoAdListener and differs only in handing over a
    /// RewardVideoExpressAd.
    /// </summary>
    public interface IRewardVideoExpressAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoExpressAd ad);
        void OnRewardVideoCached();
    }

    public interface ISplashAdInteractionListener
    {
        void OnAdClicked(int type);
        void OnAdShow(int type);
        void OnAdSkip();
        void OnAdTimeOver();
    }

    public interface ISplashAdListener
    {
        void OnError(int code, string message);
        void OnSplashAdLoad(SplashAd ad);
    }
}
