/*
 * Countdown display. Awake subscribes to its TimeType event, whose data sets leftTime. TimeMoving
 * then ticks every second: it shows the time, decrements it, and shrinks the object and cancels
 * once the count drops below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerMoverCtrl : MonoBehaviour
{
    public Text timeLeft;
    public TimeType type;
    protected int leftTime;
    public void Awake()
    {
        Eee.on(type, StartTimeMoving);
        // With leftTime still at 0, this tick drops it to -1, so the object starts shrunk until an
        // event arrives.
        TimeMoving();
    }

    protected virtual void TimeMoving()
    {
        timeLeft.text = TimeUtil.formateTime(leftTime); ;
        leftTime--;
        if (leftTime <0)
        {
            transform.localScale = Vector3.one*0.001f;
            CancelInvoke();
        }
    }

    protected virtual void StartTimeMoving( EventData data = null)
    {
        transform.localScale = Vector3.one;
        leftTime = (int)data.data;
        TimeMoving();
        CancelInvoke("TimeMoving");
        InvokeRepeating("TimeMoving", 1, 1);
    }

    void OnDestroy()
    {
        Eee.off(type, StartTimeMoving);
    }
}
