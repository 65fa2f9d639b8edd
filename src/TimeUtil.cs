using System;

public class TimeUtil
{
    // 启动时的时间 (毫秒); 之后按 Time.realtimeSinceStartup 走, 应用在后台时也走
    static readonly long startStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)(UnityEngine.Time.realtimeSinceStartup * 1000);

    /// <summary>
    /// 当前时间戳, isSecond 为 true 时是秒, 否则是毫秒
    /// </summary>
    public static long GetTimeStamp(bool isSecond = true)
    {
        long ms = startStamp + (long)(UnityEngine.Time.realtimeSinceStartup * 1000);
        return isSecond ? ms / 1000 : ms;
    }

    /// <summary>
    /// 秒数转成 时:分:秒, showHour 为 false 时是 分:秒
    /// </summary>
    public static string formateTime(int seconds, bool showHour = true)
    {
        if (seconds < 0) seconds = 0;
        if (showHour)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
}
