// Stand-in for the game's account and statistics server (what src/HttpManager.cs posts to), on 127.0.0.1.
// Usage: GameServer [port] [dataFolder]   (or env GAME_SERVER_PORT, GAME_SERVER_DATA; defaults 8090, ./server-data)
// Point the game at it with env GAME_SERVER_URL=http://127.0.0.1:<port>.
// Accounts, WeChat links and diamond balances live in <data>/state.json; every request is appended to
// <data>/record.log as "<path> <body>" and printed. A WeChat authorisation code stands for the WeChat user
// itself (openid = code), and its name is that code: /wxAuth, /wxCheck and the login of a linked account
// send it as the WeChat user's name. Pay-outs (/wxPay) are always refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class Account
{
    public int userId;
    public int gameId;
    public int channel;
    public string deviceId;
    public string sign;
    public int signTime;
    public string openid;
    public int diamonds;
}

class State
{
    public int nextUserId = 10001;
    public List<Account> accounts = new List<Account>();
    public Dictionary<string, int> sessions = new Dictionary<string, int>();
}

static class Program
{
    static string dataDir;
    static State state = new State();

    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8090";
        dataDir = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? "server-data";
        Directory.CreateDirectory(dataDir);
        string file = Path.Combine(dataDir, "state.json");
        if (File.Exists(file)) state = JsonConvert.DeserializeObject<State>(File.ReadAllText(file));

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("game server on http://127.0.0.1:" + port + "/, data in " + Path.GetFullPath(dataDir));
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            string path = ctx.Request.Url.AbsolutePath;
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string line = path + " " + body.Replace("\r", " ").Replace("\n", " ");
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(dataDir, "record.log"), line + "\n");

            object reply;
            try
            {
                JObject req = body.Trim() == "" ? new JObject() : JObject.Parse(body);
                reply = Handle(path, req, ctx.Request.Headers["beegosessionID"]);
                File.WriteAllText(file, JsonConvert.SerializeObject(state, Formatting.Indented));
            }
            catch (Exception e)
            {
                reply = new { code = 500, message = e.Message };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    static object Handle(string path, JObject req, string session)
    {
        switch (path)
        {
            case "/register":
            {
                string device = Str(req, "DeviceId");
                if (Int(req, "Flag") != 1 && state.accounts.Exists(a => a.deviceId == device))
                    return new { code = 10017, message = "该设备已有账号" };
                Account acc = new Account
                {
                    userId = state.nextUserId++, gameId = Int(req, "gameId"), channel = Int(req, "Channel"), deviceId = device,
                    sign = Guid.NewGuid().ToString("N"), signTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                };
                state.accounts.Add(acc);
                return new { code = 0, data = new { SignTime = acc.signTime, acc.gameId, acc.sign, acc.userId } };
            }
            case "/getAccountByOpenid":
            {
                Account acc = state.accounts.Find(a => a.openid != null && a.openid == Str(req, "Code"));
                if (acc == null) return new { code = 10018, message = "该微信没有绑定账号", data = (object)null };
                return new { code = 0, message = "", data = new { SignTime = acc.signTime, acc.sign, acc.userId } };
            }
            case "/wxAuth":
            {
                Account acc = Signed(req);
                if (acc == null) return new { code = 10002, message = "签名错误" };
                string openid = Str(req, "Code");
                if (string.IsNullOrEmpty(openid)) return new { code = 10003, message = "授权码为空" };
                if (state.accounts.Exists(a => a.openid == openid && a != acc)) return new { code = 10004, message = "该微信已绑定其他账号" };
                acc.openid = openid;
                return new { code = 0, message = "", data = WxUser(acc) };
            }
            case "/wxCheck":
            {
                Account acc = Signed(req);
                if (acc == null) return new { code = 10002, message = "签名错误" };
                return acc.openid != null ? new { code = 0, message = "", data = WxUser(acc) } : new { code = 10005, message = "未绑定微信", data = (object)null };
            }
            case "/wxPay":
                return new { code = 10006, message = "提现暂未开放" };
            case "/api/RtGameLogin":
            {
                Account acc = Signed(req);
                if (acc == null) return new { code = 10002, message = "签名错误" };
                string sid = Guid.NewGuid().ToString("N");
                state.sessions[sid] = acc.userId;
                return new { code = 0, beegosessionID = sid, headImg = "", name = acc.openid ?? "", open_id = acc.openid ?? "" };
            }
            case "/api/TaskEvent":
            case "/api/DistributeEvent":
                return new { code = 0 };
            case "/api/AddRtDimond":
            case "/api/GetRtDimond":
            case "/api/SubRtDimond":
            {
                int uid;
                Account acc = session != null && state.sessions.TryGetValue(session, out uid) ? state.accounts.Find(a => a.userId == uid) : null;
                if (acc == null) return new { code = 10001, message = "未登录", coin_balance = 0 };
                if (path == "/api/AddRtDimond") acc.diamonds += Int(req, "AddCoinNum");
                if (path == "/api/SubRtDimond")
                {
                    int sub = Int(req, "subCoinNum");
                    if (sub > acc.diamonds) return new { code = 10007, message = "钻石不足", coin_balance = acc.diamonds };
                    acc.diamonds -= sub;
                }
                return new { code = 0, message = "", coin_balance = acc.diamonds };
            }
        }
        return new { code = 404, message = "no such api: " + path };
    }

    // the WeChat user linked to the account: its name and head image
    static object WxUser(Account acc) => new { name = acc.openid, headImg = "" };

    // the account named by UserId whose Sign matches
    static Account Signed(JObject req)
    {
        return state.accounts.Find(a => a.userId == Int(req, "UserId") && a.sign == Str(req, "Sign"));
    }

    static string Str(JObject o, string name)
    {
        JToken t = o.GetValue(name, StringComparison.OrdinalIgnoreCase);
        return t == null || t.Type == JTokenType.Null ? null : t.ToString();
    }

    static int Int(JObject o, string name)
    {
        int v;
        return int.TryParse(Str(o, name), out v) ? v : 0;
    }
}
