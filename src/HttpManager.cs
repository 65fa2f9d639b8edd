/*
 * Posts JSON requests to a registration server and a game server and parses the JSON replies into
 * the result classes declared below. The singleton chooses both base URLs once, in its
 * constructor. startRegOrLogin begins the account flow: with a saved registration it logs in,
 * otherwise it registers, and a 10017 register reply detours through account recovery before
 * logging in. regInfoResult then supplies userId and sign to the wx calls, and a successful login
 * puts the session id on the shared client that every later request uses.
 */
using UnityEngine;
using CI.HttpClient;
using System;
using Newtonsoft.Json;

public class HttpManager
{
    /// <summary>
    /// Created on the first read of S and returned on every later read.
    /// </summary>
    private static HttpManager instance;
    /// <summary>
    /// One client serves every request, so the session header that sendlogin sets on it travels
    /// with all requests made afterwards.
    /// </summary>
    public  HttpClient client;
    /// <summary>
    /// Reused body for sendTask and sendDist; each call overwrites both fields before serializing,
    /// so nothing from an earlier event is sent.
    /// </summary>
    public  TongjiInfo tongji;
    /// <summary>
    /// Set true only in the login callback on code 0; nothing in this class sets it back to false.
    /// </summary>
    public bool isLoginSucc=false;
    /// <summary>
    /// Set by a register reply, a recovery reply or sendlogin; wxAuth, wxPay and wxCheck read
    /// data.userId and data.sign from it, so one of those must have run first.
    /// </summary>
    public RegInfoResult regInfoResult;
    public LoginInfoResult loginInfoResult;
    private FindAccountResultInfo findAccountInfoResult;
    public static HttpManager S
    {
        get
        {
            if (instance == null)
            {
                instance = new HttpManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Empty until inittongji runs; every request URI is one of these bases followed by one of the
    /// path fields below.
    /// </summary>
    string server_reg = "";
    string server_game = "" ;

    string server_reg_in = "http://192.168.199.164:9080";
    string server_reg_out = "https://reg.example";

    string server_game_in = "http://192.168.199.165:8083";
    string server_game_out = "https://game.example";
    string wx_appid = "YOUR_WX_APP_ID";
    string url_register = "/register";
    string url_wxAuth = "/wxAuth";
    string url_wxPay = "/wxPay";
    string url_wxCheck = "/wxCheck";
    string url_getAccountByOpenid = "/getAccountByOpenid";
    string url_AddCoin = "/api/AddCoin";
    string url_login = "/api/RtGameLogin";
    string url_task = "/api/TaskEvent";
    string url_dist = "/api/DistributeEvent";
    string url_AddRtDimond = "/api/AddRtDimond";
    string url_GetRtDimond = "/api/GetRtDimond";
    string url_SubRtDimond = "/api/SubRtDimond";

    /// <summary>
    /// Key for the saved registration JSON; whether it exists decides between login and register in
    /// startRegOrLogin.
    /// </summary>
    string str_RegInfoResult = "str_RegInfoResult";
    public string str_WxAuthSucc = "str_WxAuthStr";

    public HttpManager()
    {
        inittongji();
    }

    /// <summary>
    /// Called only from the constructor; by default the _in pair is used when isDebug is true and
    /// the _out pair otherwise.
    /// </summary>
    private void inittongji()
    {
        Debug.Log("inittongji+++++++++++++++++?");
        if (client == null)
        {
            if (APKManager.isDebug == true)
            {
                server_game = server_game_in;
                server_reg = server_reg_in;
            }
            else
            {
                server_game = server_game_out;
                server_reg = server_reg_out;
            }
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");//本机服务器
            // A non-empty variable takes precedence over that choice and sends registration and
            // game requests to the same base.
            if (!string.IsNullOrEmpty(url)) { server_reg = server_game = url; }
            client = new HttpClient();
            tongji = new TongjiInfo();
        }
    }

    /// <summary>
    /// Callers need not know whether a registration was saved before; either branch can end in
    /// sendlogin once the server accepts it.
    /// </summary>
    public void startRegOrLogin()
    {
        if (ES3.KeyExists(str_RegInfoResult))
        {
            sendlogin();
        }
        else
        {
            sendRegister();
        }
    }


    /// <summary>
    /// Flag is 1 only when newAccountForce is true, which the failed-recovery branch of
    /// getAccountByOpenId passes. The reply picks what follows: code 0 saves the raw reply and logs
    /// in, 10017 starts account recovery, and any other code or a null result stops the flow with
    /// no retry.
    /// </summary>
    void sendRegister(bool newAccountForce = false)
    {
        RegInfo regInfo = new RegInfo();
        regInfo.DeviceId = APKManager.deviceID;
        regInfo.gameId = APKManager.game_id;
        regInfo.Channel = APKManager.channel;
        regInfo.Flag = newAccountForce == true ? 1 : 0;
        Debuger.IDebug.Log("sendRegister????==="+ newAccountForce.ToString(),server_reg + url_register,JsonUtility.ToJson(regInfo));
        StringContent strCon = new StringContent(JsonUtility.ToJson(regInfo));
        client.Post(new Uri(server_reg + url_register), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
        {
            Debuger.IDebug.Log("sendRegister back????==="+ newAccountForce.ToString());
            string str_RegInfoRes = rs.ReadAsString();
            regInfoResult = JsonConvert.DeserializeObject<RegInfoResult>(str_RegInfoRes);
            if (regInfoResult?.code == 0)
            {
                Debuger.IDebug.Log("注册成功 back ",regInfoResult.data.userId);
                // Saved before sendlogin runs, since sendlogin reads only the saved copy and never
                // the in-memory regInfoResult.
                ES3.Save<string>(str_RegInfoResult, str_RegInfoRes);
                sendlogin();
            }
            else if (regInfoResult?.code == 10017)
            {
                // startFindAccount is detached and reattached for WXEVENT.WxAuthSucc before WxAuth
                // is called; sendlogin and the failed-recovery branch detach it again.
                Eee.off(WXEVENT.WxAuthSucc, startFindAccount);
                Eee.on(WXEVENT.WxAuthSucc, startFindAccount);
                WxSDKManager.S.WxAuth();
            }
        }, null);


    }


    
    //找回账户
    void startFindAccount(EventData data = null)
    {
        // data must be non-null and its data a string; that string is sent unchanged as the
        // recovery code.
        string findCode = (string)data.data;
        Debuger.IDebug.Log("发起找回账户1",findCode);
        getAccountByOpenId(findCode);
        Debuger.IDebug.Log("发起找回账户2",findCode);
    }
    //找回账户
    void getAccountByOpenId(string code)
    {
        // On code 0 the recovered sign, SignTime and userId are copied into a new regInfoResult,
        // saved under the same key a register reply uses, and sendlogin follows. Any other code
        // abandons recovery and registers again with Flag 1.
        FindAccountInfo findInfo = new FindAccountInfo();
        findInfo.GameId = APKManager.game_id;
        findInfo.Code = code;
        findInfo.DeviceId = APKManager.deviceID;
        string str = JsonUtility.ToJson(findInfo);
        Debug.Log("getAccountByOpenId+++++++++++++++++?"+ server_reg + url_getAccountByOpenid + "]]]" + str);
        StringContent strCon = new StringContent(str);
        client.Post(new Uri(server_reg + url_getAccountByOpenid), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
        {
            Debuger.IDebug.Log("找回账号 back");
            string resStr = rs.ReadAsString();
            findAccountInfoResult = JsonConvert.DeserializeObject<FindAccountResultInfo>(resStr);
            Debuger.IDebug.Log("找回账号 back 1", findAccountInfoResult.code, findAccountInfoResult.message, findAccountInfoResult.data);
            if (findAccountInfoResult.code == 0)
            {
                regInfoResult = new RegInfoResult();
                regInfoResult.code = 0;
                // A fresh RegInfoResult has null data, so a RegInfoData is always created here;
                // its gameId stays 0, which sendlogin never reads.
                if (regInfoResult.data == null)
                {
                    regInfoResult.data = new RegInfoData();
                }
                regInfoResult.data.sign = findAccountInfoResult.data.sign;
                regInfoResult.data.SignTime = findAccountInfoResult.data.SignTime;
                regInfoResult.data.userId = findAccountInfoResult.data.userId;
                Debug.Log("save注册信息");
                Debug.Log(regInfoResult.data.userId);
                ES3.Save<string>(str_RegInfoResult, JsonConvert.SerializeObject(regInfoResult));   
                sendlogin();
            }
            else
            {
                Eee.off(WXEVENT.WxAuthSucc, startFindAccount);
                sendRegister(true);
            }
        }, null);


    }
    


    /// <summary>
    /// Requires the registration key to exist with non-null data. AdvId comes from parsing the
    /// string SDKManager.S.getAdvId returns and is also kept in APKManager.adv_id; a non-numeric
    /// string makes int.Parse throw before any request is sent.
    /// </summary>
    void sendlogin()
    {
        string str_RegInfoRes = ES3.Load<string>(str_RegInfoResult);
        regInfoResult = JsonConvert.DeserializeObject<RegInfoResult>(str_RegInfoRes);
        Debuger.IDebug.Log("读取注册信息", regInfoResult.data.userId);
        LoginInfo loginInfo = new LoginInfo();
        loginInfo.GameId = APKManager.game_id;
        loginInfo.UserId = regInfoResult.data.userId;
        loginInfo.DeviceId = APKManager.deviceID; 
        loginInfo.SignTime = regInfoResult.data.SignTime;
        loginInfo.Sign = regInfoResult.data.sign;
        loginInfo.Channel = APKManager.channel;
        APKManager.adv_id =int.Parse( SDKManager.S.getAdvId());
        loginInfo.AdvId = APKManager.adv_id;

        string str = JsonUtility.ToJson(loginInfo);
        Debug.Log("sendlogintask+++++++++++++++++?" + server_game + url_login);
        StringContent strCon = new StringContent(str);
        client.Post(new Uri(server_game + url_login), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
        {
            Debuger.IDebug.Log("登陆 back");
            loginInfoResult = JsonConvert.DeserializeObject<LoginInfoResult>(rs.ReadAsString());
            if (loginInfoResult?.code == 0)
            {
                // On any other code, or a null result, the header is left unset and isLoginSucc
                // stays false.
                client.Headers["beegosessionID"] = loginInfoResult.beegosessionID;
                isLoginSucc = true;
                Debuger.IDebug.Log("登陆成功", loginInfoResult.code);
                Eee.off(WXEVENT.WxAuthSucc, startFindAccount);
            }
        }, null);
    }
    /// <summary>
    /// Code 0 passes res.data (name and headImg) with ServerAuthSucc to Eee.Invoke and saves 1
    /// under str_WxAuthSucc; any other code invokes ServerAuthError and shows the server message as
    /// a tip.
    /// </summary>
    public void wxAuth(string Code)
    {
        WXData wxAuthData = new WXData();
        wxAuthData.GameId = APKManager.game_id;
        wxAuthData.UserId = regInfoResult.data.userId; ;
        wxAuthData.Sign = regInfoResult.data.sign;
        wxAuthData.Code = Code;

        string str = JsonUtility.ToJson(wxAuthData);
        Debug.Log("wxAuth+++++++++++++++++?");
        StringContent strCon = new StringContent(str);
        client.Post(new Uri(server_reg + url_wxAuth), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
        {
            Debuger.IDebug.Log("wxAuth back", rs.ReadAsString());
            WXDataResult res = JsonConvert.DeserializeObject<WXDataResult>(rs.ReadAsString());
            if (res.code == 0)
            {
                Eee.Invoke(WXEVENT.ServerAuthSucc, res.data);
                ES3.Save<int>(str_WxAuthSucc, 1);
            }
            else
            {
                Eee.Invoke(WXEVENT.ServerAuthError);
                Debuger.IDebug.LogError("后台返回授权失败");
                UIManager.PopNormalTips(res.message);
            }
        }, null);
    }

    /// <summary>
    /// Num carries the amount and Code is left unset. On code 0 PayResult is invoked with true and
    /// then PaySucc; otherwise PayResult gets false, PayError follows and the server message is
    /// shown as a tip.
    /// </summary>
    public void wxPay(int num)
    {
        WXData wxAuthData = new WXData();
        wxAuthData.GameId = APKManager.game_id;
        wxAuthData.UserId = regInfoResult.data.userId; ;
        wxAuthData.Sign = regInfoResult.data.sign;
        wxAuthData.Num = num;

        string str = JsonUtility.ToJson(wxAuthData);
        Debug.Log("wxPay+++++++++++++++++?");
        StringContent strCon = new StringContent(str);
        client.Post(new Uri(server_reg + url_wxPay), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
        {
            Debuger.IDebug.Log("wxPay back", rs.ReadAsString());
            WXDataResult res = JsonConvert.DeserializeObject<WXDataResult>(rs.ReadAsString());
            if (res.code == 0)
            {
                Eee.Invoke(WXEVENT.PayResult,true);
                Eee.Invoke(WXEVENT.PaySucc);
            }
            else
            {
                Eee.Invoke(WXEVENT.PayResult, false);
                Eee.Invoke(WXEVENT.PayError);
                UIManager.PopNormalTips(res.message);
            }
        }, null);
    }

    /// <summary>
    /// Same body as wxAuth but without a code; success saves the same flag as wxAuth, while failure
    /// only invokes ServerCheckAuthError and logs, with no tip.
    /// </summary>
    public void wxCheck()
    {
        WXData wxAuthData = new WXData();
        wxAuthData.GameId = APKManager.game_id;
        wxAuthData.UserId = regInfoResult.data.userId; ;
        wxAuthData.Sign = regInfoResult.data.sign;

        string str = JsonUtility.ToJson(wxAuthData);
        Debug.Log("wxCheck+++++++++++++++++?");
        StringContent strCon = new StringContent(str);
        client.Post(new Uri(server_reg + url_wxCheck), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
        {
            Debuger.IDebug.Log("wxCheck back", rs.ReadAsString());
            WXDataResult res = JsonConvert.DeserializeObject<WXDataResult>(rs.ReadAsString());
            if (res.code == 0)
            {
                Eee.Invoke(WXEVENT.ServerCheckAuthSucc, res.data);
                ES3.Save<int>(str_WxAuthSucc, 1);
            }
            else
            {
                Eee.Invoke(WXEVENT.ServerCheckAuthError);
                Debuger.IDebug.Log("微信授权失败返回", res);
            }
        }, null);
    }

    /// <summary>
    /// Fire and forget: with no callback the reply is ignored. Example: sendTask(4121) posts
    /// {"event_id":4121,"event_num":1} to the game base plus the TaskEvent path.
    /// </summary>
    public void sendTask(int event_id,int event_num=1)
    {
        tongji.event_id = event_id;
        tongji.event_num = event_num;

        Debug.Log("sendTask+++++++++++++++++?" + server_game + url_task + "//"+JsonUtility.ToJson(tongji));
        StringContent strCon = new StringContent(JsonUtility.ToJson(tongji));
        client.Post(new Uri(server_game + url_task), strCon, HttpCompletionOption.AllResponseContent, null, null);
    }

    /// <summary>
    /// Same body as sendTask, posted to the DistributeEvent path; event_num has no default here, so
    /// callers always supply it.
    /// </summary>
    public void sendDist(int event_id, int event_num)
    {
        tongji.event_id = event_id;
        tongji.event_num = event_num;
        Debug.Log(event_id+"sendDisttask+++++++++++ ++++++?" + server_game + url_dist +";;"+ JsonUtility.ToJson(tongji));
        StringContent strCon = new StringContent(JsonUtility.ToJson(tongji));
        client.Post(new Uri(server_game + url_dist), strCon, HttpCompletionOption.AllResponseContent, null, null);
    }

    /// <summary>
    /// Does nothing unless GameManager.isTixian is true. The amount travels as a string, so 50 is
    /// sent as "50"; on code 0 show_diamond_fly is invoked and GetRtDimond fetches the balance
    /// afresh.
    /// </summary>
    public void AddRtDimond(int num)
    {
        if(GameManager.isTixian==false)
        {
            return;
        }
        AddDiamondInfo info = new AddDiamondInfo();
        info.AddCoinNum = num + "";
        StringContent strCon = new StringContent(JsonUtility.ToJson(info));
        Debug.Log(server_game + url_AddRtDimond + "*************** start");
        client.Post(new Uri(server_game + url_AddRtDimond), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
         {
             Debuger.IDebug.Log(server_game + url_AddRtDimond + "*************** back", rs.ReadAsString());
             GetDiamondInfoResult res = JsonConvert.DeserializeObject<GetDiamondInfoResult>(rs.ReadAsString());
             Debuger.IDebug.Log(server_game + url_AddRtDimond + "*************** back 1", res.code.ToString());
             if (res.code == 0)
             {
                 Eee.Invoke(UIEvent.show_diamond_fly);
                 GetRtDimond();
             }
         }, null);
    }
    /// <summary>
    /// Also gated on GameManager.isTixian and posts an empty body. On code 0 coin_balance replaces
    /// GameManager.diamond outright, rather than being added, and diamond_changed is invoked.
    /// </summary>
    public void GetRtDimond()
    {
        if (GameManager.isTixian == false)
        {
            return;
        }
        StringContent strCon = new StringContent("");
        client.Post(new Uri(server_game + url_GetRtDimond), strCon, HttpCompletionOption.AllResponseContent, (rs) =>
        {
            Debuger.IDebug.Log(server_game + url_GetRtDimond + "*************** back", rs.ReadAsString());
            GetDiamondInfoResult res = JsonConvert.DeserializeObject<GetDiamondInfoResult>(rs.ReadAsString());
                if (res.code == 0)
                {
                    GameManager.diamond = res.coin_balance;
                    Eee.Invoke(UIEvent.diamond_changed);
               }
        }, null);
    }
    /// <summary>
    /// Sends the amount as an int, unlike AddRtDimond's string, and ignores the reply, so
    /// GameManager.diamond only changes on a later GetRtDimond.
    /// </summary>
    public void SubRtDimond(int num)
    {
        if (GameManager.isTixian == false)
        {
            return;
        }
        SubDiamondInfo info = new SubDiamondInfo();
        info.subCoinNum = num;
        StringContent strCon = new StringContent(JsonUtility.ToJson(info));
        client.Post(new Uri(server_game + url_SubRtDimond), strCon, HttpCompletionOption.AllResponseContent, null, null);
    }



}

/// <summary>
/// Shared body for wxAuth, wxPay and wxCheck; fields a call does not set are still serialized with
/// their defaults.
/// </summary>
public class WXData
{
    public int GameId;
    public int UserId;
    public string Sign;
    public string Code;
    public int Num;
}
public class WXDataUser
{
    public string name;
    public string headImg;
}
public class WXDataResult
{
    public int code;
    public WXDataUser data;
    public string message;
}

public class AddDiamondInfo
{
    public string AddCoinNum;
}
public class GetDiamondInfoResult
{
    public int code;
    public int coin_balance;
}
public class SubDiamondInfo
{
    public int subCoinNum;
}
public class TongjiInfo
{
    public int event_id;
    public int event_num;
}

public class FindAccountInfo
{
    public string Code;
    public int GameId;
    public string DeviceId;
}
public class FindAccountResultInfo
{
    public int code ;
    public string message;
    public RegFindInfoData data;
}
public class RegFindInfoData
{
    public int SignTime;
    public string sign;
    public int userId;
}

//注册信息
public class RegInfo
{
    public int gameId;
    public int Channel;
    public int Flag;
    public string DeviceId="";
}
public class RegInfoResult
{
    public int code;
    public RegInfoData data;
}
public class RegInfoData
{
    public int SignTime;
    public int gameId;
    public string sign;
    public int userId;
}

//登陆信息
public class LoginInfo
{
    public int GameId;
    public int UserId;
    public string DeviceId;
    public long SignTime;
    public string Sign;
    public int  Channel;
    public int AdvId;
}

public class LoginInfoResult
{
    public int code;
    public string beegosessionID;
    public string headImg;
    public string name;
    public string open_id;
}
