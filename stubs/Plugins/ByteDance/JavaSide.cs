// Stand-in for the Java side of the ByteDance ad SDK's express (template) ads, played through the
// Android bridge's handler registry: java.util.ArrayList (size, get) and
// com.bytedance.sdk.openadsdk.TTNativeExpressAd with the Android SDK's method names:
//   setExpressInteractionListener(proxy)  src's ExpressAdInteractionListener (banner / feed ads) or
//                                         AdInteractionListener (interaction ads, with onAdDismiss)
//   render()                              -> onRenderSuccess(view, width, height); a banner / feed ad
//                                            is then on screen: -> onAdShow(view, 1)
//   showInteractionExpressAd(activity)    -> onAdShow(view, 1), then the ad is closed: -> onAdDismiss()
//   destroy()                             no more callbacks
// A banner / feed ad on screen is tapped by the player through TapShownAd: -> onAdClicked(view, 1).
// It calls the proxies by method name, as the Android SDK does; they post to UnityDispatcher.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public static class JavaSide
    {
        const string ListClass = "java.util.ArrayList", AdClass = "com.bytedance.sdk.openadsdk.TTNativeExpressAd";
        const int InteractionTypeBrowser = 1;

        static ExpressAd shown;

        /// <summary>The player taps the banner / feed ad on screen; false when none shows.</summary>
        public static bool TapShownAd()
        {
            AndroidJavaProxy l = shown?.listener;
            if (l == null) return false;
            l.Invoke("onAdClicked", shown.view, InteractionTypeBrowser);
            return true;
        }

        static JavaSide()
        {
            AndroidJavaClass.RegisterHandler(ListClass, new ListHandler());
            AndroidJavaClass.RegisterHandler(AdClass, new AdHandler());
        }

        internal static AndroidJavaObject NewExpressAdList(AdSlot slot)
        {
            var list = new JavaList();
            for (int i = 0; i < slot.adCount; i++) list.items.Add(new ExpressAd(slot));
            return list;
        }

        sealed class JavaList : AndroidJavaObject
        {
            internal readonly List<AndroidJavaObject> items = new List<AndroidJavaObject>();
            public JavaList() : base(ListClass) { }
        }

        sealed class ExpressAd : AndroidJavaObject
        {
            internal readonly AdSlot slot;
            internal readonly AndroidJavaObject view = new AndroidJavaObject("android.view.View");
            internal AndroidJavaProxy listener;
            public ExpressAd(AdSlot slot) : base(AdClass) { this.slot = slot; }
        }

        sealed class ListHandler : IAndroidHandler
        {
            public object Call(AndroidJavaObject target, string member, object[] args)
            {
                var list = (JavaList)target;
                switch (member)
                {
                    case "size": return list.items.Count;
                    case "get": return list.items[System.Convert.ToInt32(args[0])];
                }
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + ListClass + "." + member);
            }
        }

        sealed class AdHandler : IAndroidHandler
        {
            public object Call(AndroidJavaObject target, string member, object[] args)
            {
                var ad = (ExpressAd)target;
                AndroidJavaProxy l = ad.listener;
                switch (member)
                {
                    case "setExpressInteractionListener":
                        ad.listener = (AndroidJavaProxy)args[0];
                        return null;
                    case "render":
                        if (l == null) return null;
                        l.Invoke("onRenderSuccess", ad.view, ad.slot.expressWidth, ad.slot.expressHeight);
                        if (l is AdInteractionListener) return null;
                        shown = ad;
                        l.Invoke("onAdShow", ad.view, InteractionTypeBrowser);
                        return null;
                    case "showInteractionExpressAd":
                        if (l == null) return null;
                        l.Invoke("onAdShow", ad.view, InteractionTypeBrowser);
                        if (l is AdInteractionListener) l.Invoke("onAdDismiss");
                        return null;
                    case "destroy":
                        ad.listener = null;
                        if (shown == ad) shown = null;
                        return null;
                }
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + AdClass + "." + member);
            }
        }
    }
}
