// Stand-in for vp_Timer (VisionPunk): callbacks run after a delay, from the frame loop of a hidden
// "[vp_Timer]" object kept across scenes. A callback whose object has been destroyed is dropped.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    static readonly List<(float time, Callback callback)> timers = new List<(float, Callback)>();
    static vp_Timer driver;

    public static void In(float delay, Callback callback)
    {
        if (driver == null)
        {
            GameObject go = new GameObject("[vp_Timer]");
            DontDestroyOnLoad(go);
            driver = go.AddComponent<vp_Timer>();
        }
        timers.Add((Time.time + delay, callback));
    }

    public static void CancelAll() => timers.Clear();

    void Update()
    {
        foreach (var t in timers.ToArray())
        {
            if (t.time > Time.time + 1e-5f || !timers.Remove(t)) continue; // not due (float drift of the frame clock allowed, as Invoke does), or cancelled by an earlier callback
            if (t.callback.Target is Object o && o == null) continue;
            t.callback();
        }
    }
}
