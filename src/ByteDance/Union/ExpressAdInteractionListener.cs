/*
 * Lets Java code call a C# listener for express ad events by posing as the named Java interface.
 * Each callback passes its arguments unchanged to the wrapped listener, handing the call to
 * UnityDispatcher.PostTask instead of invoking the listener directly.
 */
using UnityEngine;

namespace ByteDance.Union
{
    sealed class ExpressAdInteractionListener : AndroidJavaProxy
    {
        private readonly IExpressAdInteractionListener listener;
        /// <summary>
        /// AndroidJavaProxy routes Java calls by method name, so the methods below must keep these
        /// exact names.
        /// </summary>
        public ExpressAdInteractionListener(IExpressAdInteractionListener listener) : base(
            "com.bytedance.sdk.openadsdk.TTNativeExpressAd$ExpressAdInteractionListener")
        {
            this.listener = listener;
        }
        
        public void onAdClicked(AndroidJavaObject view, int type) 
        {
            // The lambda captures view and type, so they reach the listener when the posted task
            // runs.
            UnityDispatcher.PostTask(() => {
                listener.onAdClicked(view, type);
            });
        }

        public void onAdShow(AndroidJavaObject view, int type) 
        {
            UnityDispatcher.PostTask(() => {
                listener.onAdShow(view, type);
            });
        }

        public void onRenderFail(AndroidJavaObject view, string message, int code) 
        {
            UnityDispatcher.PostTask(() => {
                listener.onRenderFail(view, message, code);
            });
        }

        public void onRenderSuccess(AndroidJavaObject view, float width, float height) 
        {
            UnityDispatcher.PostTask(() => {
                listener.onRenderSuccess(view, width, height);
            });
        }
    }
}
