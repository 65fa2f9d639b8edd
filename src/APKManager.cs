/*
 * Keeps per-install settings in static fields and uses ES3 so that values written on the first run
 * come back on every later run. init writes create_time and the data and difficulty versions only
 * when their keys are missing. It then always loads all three back from storage, so stored values
 * replace the field defaults.
 */
using System.Collections.Generic;
using UnityEngine;

public class APKManager : MonoBehaviour
{
    public static bool isDebug = false;
    public static bool isShowLog = false;
    public static int game_id = 1007;
    public static int channel = 1;
    public static int adv_id = 1;
    public static string open_id = "";
    public static long create_time = 0;
    public static string gamename = "zhenxiang";
    public static string xlsdataver = "";
    public static string difficult = "";
    public static List<string> xlses = new List<string>() { "v1", "v2","v3" };
    public static List<string> diff_arr = new List<string>() { "difficult_1", "difficult_2","difficult_3" };
    public static string deviceID;

    /// <summary>
    /// 初始化
    /// </summary>
    public static void init(int hardver)
    {
        if (!ES3.KeyExists("create_time"))
        {
            create_time = TimeUtil.GetTimeStamp(true);
            Debug.Log("create_time====="+ create_time + "::" + System.DateTime.Now.Ticks);
            ES3.Save("create_time", create_time);
        }
        if (!ES3.KeyExists("xlsdataver"))
        {
            // hardver indexes both lists, so it must be 0 to 2. For example, 1 picks "v2" and
            // "difficult_2". Any other value throws.
            xlsdataver = xlses[hardver];
            difficult = diff_arr[hardver];
            ES3.Save("xlsdataver", xlsdataver);
            ES3.Save("difficult", difficult);
        }
        xlsdataver = ES3.Load<string>("xlsdataver");
        create_time = ES3.Load<long>("create_time");
        difficult = ES3.Load<string>("difficult");
    }
}
