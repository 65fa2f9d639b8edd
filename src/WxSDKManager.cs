/*
 * Handles WeChat authorization on Android through a Java helper class reached with Unity's JNI
 * wrappers. Awake stores the component as the static instance, keeps it across scene loads, and
 * subscribes to ServerCheckAuthError so that a server auth error starts authorization again.
 * WxAuth gets the Java manager lazily via GetWxSDK, using the cached current activity, and asks it
 * to execute a JSON-encoded auth request. AuthCallSucc parses the returned JSON and raises
 * WxAuthSucc with the code. authSuccLogic forwards that code to HttpManager, but only after
 * WxAuthBackLogic has subscribed it; the other string methods just log what they receive.
 */
using UnityEngine;
using Newtonsoft.Json;
using ByteDance.Union;


public class WxAuthInfo{
    public string scope; //应用授权作用域，如获取用户个人信息则填写 snsapi_userinfo
    public string state; //非必填，用于保持请求和回调的状态，授权请求后原样带回给第三方

    /// <summary>
    /// state defaults to "wxsdk" when omitted; WxAuth passes its own value.
    /// </summary>
    public WxAuthInfo(string scope, string state = "wxsdk")
    {
        this.scope = scope; 
        this.state = state;
    }
}

/// <summary>
/// Json.NET fills these fields by matching JSON keys in AuthCallSucc; any key that is absent leaves
/// its field null.
/// </summary>
public class WxAuthBackInfo{
    public string code; //微信授权返回码
    public string country;//微信授权返回国家
    public string lang; //微信授权返回语言： zh_CN
    public string state;//微信授权回复的状态
}


public class WxSDKManager : MonoBehaviour
{
     // 静态变量 instance 存放唯一的WxSDKManager实例 
    private static WxSDKManager instance;
    /// <summary>
    /// Returns null until some Awake has run; a later instance's Awake replaces the stored one.
    /// </summary>
    public static WxSDKManager S { get { return instance; } }

    private static AndroidJavaObject activity;
    
    private AndroidJavaObject jo;

    public AndroidJavaObject wechat;

    private void Awake()
    {
        //设置该对象为常驻内存，切换场景时不会被销毁
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        Eee.on(WXEVENT.ServerCheckAuthError, CallSendAuth);
    }

    

    /// <summary>
    /// Builds the Java manager once and caches it in jo, so the first call both creates the manager
    /// and fills the static activity through GetActivity.
    /// </summary>
    private AndroidJavaObject GetWxSDK()
    {
        if(jo == null){
            Debug.LogError("GetXSDK1");
            AndroidJavaClass wxsdk = new AndroidJavaClass("com.rt.WxSDK.wechat.Wechat");
            Debug.LogError("GetXSDK2");
            AndroidJavaObject ac = GetActivity();
            jo = wxsdk.CallStatic<AndroidJavaObject>("GetManager", ac);
            Debug.LogError("GetXSDK3");
        }
        return jo;
    }

    /// <summary>
    /// The activity is cached in a static field shared by all instances and fetched only while it
    /// is null.
    /// </summary>
    internal static AndroidJavaObject GetActivity(){
        if(activity == null){
            activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                        .GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    public void CallSendAuth(EventData data = null){//授权逻辑
        WxAuth();
    }

    /// <summary>
    /// This must run before AuthCallSucc fires, or nothing here reacts to WxAuthSucc.
    /// </summary>
    public void WxAuthBackLogic(){//授权逻辑
        Eee.on(WXEVENT.WxAuthSucc, authSuccLogic);
    }



    public void WxAuth(){
        Debuger.IDebug.Log("微信授权0");
        AndroidJavaObject jo = GetWxSDK();
        //从json出来的授权信息
        string json = JsonUtility.ToJson(new WxAuthInfo("snsapi_userinfo", "IdleKitchen"));
        Debuger.IDebug.Log("微信授权1" + json);
        // Passes the static activity field, which GetWxSDK has already filled; the bool result is
        // ignored.
        jo.Call<bool>("execute", "sendAuthRequest", json, activity);//此处也可以用send
        
        Debuger.IDebug.Log("微信授权2");
    }


    public void authSuccLogic(EventData data = null){//授权微信之后的逻辑，后端交互授权信息，再进行记录
        // Expects data to be non-null with a string payload, as AuthCallSucc supplies.
        string code = (string)data.data;
        Debuger.IDebug.Log("和后端交互授权信息0");
        //发送消息给后台请求逻辑
        if(HttpManager.S != null)
           HttpManager.S.wxAuth(code);
        Debuger.IDebug.Log("和后端交互授权信息1");
    }

    public void WxPay(int payNum){
        Debuger.IDebug.Log("微信支付0");
        HttpManager.S.wxPay(payNum);
        Debuger.IDebug.Log("微信支付1");
    }

    public void GoToGetMsgFromWx()
    {
       //从微信获取信息来了...
       Debug.LogError("微信返回获取信息todo");
    }

    public void GoToShowMsgFromWx(string str)
    {
       //从微信收到展示信息来了...
       Debug.LogError("微信返回信息展示???:" + str);
    }

    public void ShareBack(string desc){
        Debug.LogError("微信分享返回:" + desc);
    }

    public void ShareBackError(string desc){
        Debug.LogError("微信分享失败返回:" + desc);
    }

    public void ErrorCall(string desc){
        Debug.LogError("微信返回错误:" + desc);
    }

    public void SuccCall(string desc){
        Debug.LogError("微信成功安装返回:" + desc);
    }

    public void PaySuccessOK(string desc){
        Debug.LogError("微信支付成功返回:" + desc);
    }

    public void OnRespErr(string desc){
        Debug.LogError("请求错误返回:" + desc);
    }

    public void LaunchMiniProResp(string desc){
        Debug.LogError("登陆小程序请求返回:" + desc);
    }

    public void AuthCallSucc(string desc){
        //授权成功之后的返回信息
        //登陆授权返回码 desc.code
        Debug.LogError("授权成功请求返回");
        // Only the code of the parsed JSON is passed on through the event.
        WxAuthBackInfo backInfo = JsonConvert.DeserializeObject<WxAuthBackInfo>(desc);
        Eee.Invoke(WXEVENT.WxAuthSucc, backInfo.code);
    }
    public void PlunckInvoiceData(string desc){//卡包的消息返回内容
        Debug.LogError("todo 卡包相关返回:" + desc);
    }
}
