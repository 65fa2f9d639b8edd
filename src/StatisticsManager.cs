/*
 * Reports game milestones to the Tracking class and forwards numbered task events to the game
 * server through HttpManager. S creates a GameObject holding this component on first use, and
 * Awake keeps it across scene loads and subscribes to the VideoSucc and StatisticEvent SDK events.
 * Init sets up Tracking and settles a device id, which it stores in APKManager.open_id and
 * deviceID for the register, recovery and login bodies HttpManager builds, then runs Register.
 */
using UnityEngine;

public class StatisticsManager : MonoBehaviour
{
    //打点事件号 (3xxx 弹窗打开, 4xxx 看完视频)
    public static class TASKEVENT
    {
        public const int SHOW_LOADING_COMPLETE = 1031;//加载完成, 进主场景 (1041) 之前
        public const int TOAST = 3071;//解锁新菜弹窗
        public const int WATCHING_TOAST_VIDEOS = 4071;//解锁新菜弹窗看完视频
    }

    private static StatisticsManager instance;
    public static StatisticsManager S
    {
        get
        {
            if (instance == null)
            {
                GameObject _go = new GameObject("StatisticsManager");
                instance = _go.AddComponent<StatisticsManager>();
            }
            return instance;
        }
    }
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        Eee.on(SDKEvent.VideoSucc, CalcVideoSucc);
        Eee.on(SDKEvent.StatisticEvent, SDKEventCollect);
    }
    public void Init()
    {
        //初始化
        Tracking.Instance.init("YOUR_TRACKING_APP_KEY", "_default_");
        string deviceid = Tracking.Instance.getDeviceId();
        // A reported id of "unknown" or shorter than 6 characters is replaced by the value under
        // so_deviceId if that key exists, otherwise by a new random 32-character string that is
        // then saved under it.
        if (deviceid == "unknown" || deviceid.Length < 6)
        {
            if (ES3.KeyExists("so_deviceId"))
            {
                deviceid = ES3.Load<string>("so_deviceId");
            }
            else
            {
                deviceid = StringUtil.getRandomString(32, true, true, true, false, "");
                ES3.Save("so_deviceId", deviceid);
            }
        }
        Debug.Log("deviceId:::" + deviceid);
        APKManager.open_id = deviceid;
        APKManager.deviceID = deviceid;
        Register();
    }
    //来自sdk中的回传事件
    void SDKEventCollect(EventData data = null)
    {
        // data must be non-null with a boxed int in data; it is sent as a task event with count 1.
        Debuger.IDebug.LogError("SDK中回传事件", data);
        int eventType = (int)data.data;
        TaskEvent(eventType);
    }

    public void Register()
    {
        // The key is saved before the Tracking calls, so FirstRegister runs only while
        // register_reyun is absent.
        if (!ES3.KeyExists("register_reyun"))
        {
            ES3.Save("register_reyun", APKManager.open_id);
            Tracking.Instance.register(APKManager.open_id);
            FirstRegister();
        }
    }

    public void TaskEvent(int eventId,int eventNum=1)
    {
        Debug.Log("TaskEvent++++eventId="+ eventId);
        HttpManager.S.sendTask(eventId,eventNum);
    }
    public void TaskDistribute(int eventId, int eventNum = 1)
    {
        HttpManager.S.sendDist(eventId, eventNum);
    }

    public void FirstRegister()
    {
        Tracking.Instance.setEvent("event_1");
    }
    public void GameStart()
    {
        Tracking.Instance.setEvent("event_2");
    }
    public void EnterMainScene()
    {
        Tracking.Instance.setEvent("event_3");
    }
    public void FinishGuide4()
    {
        Tracking.Instance.setEvent("event_4");
    }
    public void ExpressInfoAdShow()
    {
        Tracking.Instance.setEvent("event_5");
        TaskEvent(4121);
    }
    public void ExpressInfoAdClick()
    {
        Tracking.Instance.setEvent("event_6");
        TaskEvent(4122);
    }
    public void VideoSuccTotal()
    {
        Tracking.Instance.setEvent("event_11");

        // userId followed by the timestamp, or the timestamp alone when no registration result is
        // loaded; e.g. userId 1052 and timestamp 123456 give "1052123456".
        string orderNo = (HttpManager.S.regInfoResult!=null?HttpManager.S.regInfoResult.data.userId + "":"") + TimeUtil.GetTimeStamp(false);
        Tracking.Instance.setryzf(orderNo, "alipay", "CNY", 1f);
    }
    public void CalcVideoSucc(EventData data = null)
    {
        VideoSuccTotal();
    }

}
