// Stand-in for the Android side of the WeChat SDK plug-in (com.rt.WxSDK.wechat.Wechat) and for
// Unity's com.unity3d.player.UnityPlayer (currentActivity, UnitySendMessage), played through the
// Android bridge's handler registry. Registered when the game's assembly loads.
// sendAuthRequest signs the player in at once: the next frame, "AuthCallSucc" reaches the
// WxSDKManager object with {"code", "state", "lang", "country"}. The code stands for the WeChat user
// (the game server takes it as the openid): env WECHAT_USER, default "wx-player".
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace WeChatStandIn
{
    static class Registration
    {
#pragma warning disable CA2255 // registering the Java handlers when the assembly loads is the point
        [ModuleInitializer]
        internal static void Register()
        {
            AndroidJavaClass.RegisterHandler(Wechat.ClassName, new Wechat());
            AndroidJavaClass.RegisterHandler(UnityPlayer.ClassName, new UnityPlayer());
        }
    }

    sealed class Wechat : IAndroidHandler
    {
        internal const string ClassName = "com.rt.WxSDK.wechat.Wechat";
        AndroidJavaObject manager;

        public object Call(AndroidJavaObject target, string member, object[] args)
        {
            switch (member)
            {
                case "GetManager":
                    return manager ??= new AndroidJavaObject(ClassName);
                case "execute":
                    if ((string)args[0] != "sendAuthRequest") return false;
                    JObject request = JObject.Parse((string)args[1]);
                    string reply = JsonConvert.SerializeObject(new Dictionary<string, string>
                    {
                        ["code"] = Environment.GetEnvironmentVariable("WECHAT_USER") ?? "wx-player",
                        ["state"] = (string)request["state"],
                        ["lang"] = "zh_CN",
                        ["country"] = "CN",
                    });
                    new AndroidJavaClass(UnityPlayer.ClassName).CallStatic<object>("UnitySendMessage", "WxSDKManager", "AuthCallSucc", reply);
                    return true;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + ClassName + "." + member);
        }
    }

    // UnitySendMessage is queued and delivered on the next frame by a hidden object, as Unity does.
    sealed class UnityPlayer : IAndroidHandler
    {
        internal const string ClassName = "com.unity3d.player.UnityPlayer";
        readonly AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");

        public object Call(AndroidJavaObject target, string member, object[] args)
        {
            switch (member)
            {
                case "currentActivity":
                    return activity;
                case "UnitySendMessage":
                    UnityMessages.Post((string)args[0], (string)args[1], (string)args[2]);
                    return null;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + ClassName + "." + member);
        }
    }

    sealed class UnityMessages : MonoBehaviour
    {
        static UnityMessages instance;
        readonly Queue<(string obj, string method, string arg)> queue = new Queue<(string, string, string)>();

        internal static void Post(string obj, string method, string arg)
        {
            if (instance == null)
            {
                var go = new GameObject("UnityPlayerMessages");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UnityMessages>();
            }
            instance.queue.Enqueue((obj, method, arg));
        }

        void Update()
        {
            while (queue.Count > 0)
            {
                var (obj, method, arg) = queue.Dequeue();
                GameObject go = GameObject.Find(obj);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object " + obj);
                else go.SendMessage(method, arg);
            }
        }
    }
}
