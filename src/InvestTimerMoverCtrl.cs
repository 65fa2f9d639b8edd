/*
 * An investment countdown variant. After each base tick, which has already decremented leftTime,
 * it shows the invest image and the full animator once time has run out. It replays the animation
 * only when the full object switches on, and otherwise shows the left-time object.
 */
using UnityEngine;
using UnityEngine.UI;

//投资计时器
public class InvestTimerMoverCtrl : TimerMoverCtrl
{
    public GameObject leftObj;
    public Animator fullObj;
    public Image img_touzi;
    protected override void TimeMoving()
    {
        base.TimeMoving();
        img_touzi.gameObject.SetActive(leftTime <= 0);
        if (leftTime <= 0)
        {
            bool oldSwitch = fullObj.gameObject.activeSelf;
            fullObj.gameObject.SetActive(true);
            if (!oldSwitch)
            {
                fullObj.Play(0);
            }
            leftObj.SetActive(false);
        }
        else
        {
            fullObj.gameObject.SetActive(false);
            leftObj.SetActive(true);
        }
    }
}
