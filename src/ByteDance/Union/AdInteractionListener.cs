/*
 * Lets Java code call into C# by acting as an implementation of a Java ad-interaction listener
 * interface, through Unity's AndroidJavaProxy. Each callback forwards its arguments unchanged to
 * the wrapped IAdInteractionListener. It does not call that listener directly. Instead it wraps
 * the call in a closure and hands it to UnityDispatcher.PostTask, so the C# listener runs when the
 * dispatcher runs it rather than on the Java calling thread.
 */
using UnityEngine;

namespace ByteDance.Union
{
    internal sealed class AdInteractionListener : AndroidJavaProxy
    {
        private readonly IAdInteractionListener listener;

        /// <summary>
        /// The base string names the Java interface, with '$' marking the nested class. The proxy
        /// matches Java calls to these methods by name, so the method names and parameter lists
        /// below must keep matching the Java interface.
        /// </summary>
        public AdInteractionListener(IAdInteractionListener listener) :
            base("com.bytedance.sdk.openadsdk.TTNativeExpressAd$AdInteractionListener")
        {
            this.listener = listener;
        }

        public void onAdDismiss()
        {
            UnityDispatcher.PostTask(() => { listener.onAdDismiss(); });
        }

        /// <summary>
        /// 广告创意点击回调
        /// 
        /// 对应 Android 接口类 TTNativeExpressAd.AdInteractionListener 的 onAdClicked 方法<br/>
        /// <value> view 广告被点击的视图
        /// <value> interactionType 广告交互类型
        /// </summary>
        public void onAdClicked(AndroidJavaObject view, int interactionType)
        {
            UnityDispatcher.PostTask(() => { listener.onAdClicked(view, interactionType); });
        }

        /// <summary>
        /// 广告创意曝光回调。
        /// 
        /// 对应 Android 接口类 TTNativeExpressAd.AdInteractionListener 的 onAdShow 方法<br/>
        /// <value> view 被展示的视图
        /// <value> interactionType 广告交互类型
        /// </summary>
        public void onAdShow(AndroidJavaObject view, int interactionType)
        {
            UnityDispatcher.PostTask(() => { listener.onAdShow(view, interactionType); });
        }

        public void onRenderFail(AndroidJavaObject view, string message, int code)
        {
            // The closure captures the view, message and code, which stay alive until the posted
            // task runs.
            UnityDispatcher.PostTask(() => { listener.onRenderFail(view, message, code); });
        }

        public void onRenderSuccess(AndroidJavaObject view, float width, float height)
        {
            UnityDispatcher.PostTask(() => { listener.onRenderSuccess(view, width, height); });
        }
    }
}
