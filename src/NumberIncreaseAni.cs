/*
 * Animates a counter text. SetAnimData sets the range, and AddAnimStart tweens curValue to
 * endValue over 0.5 s. While the switch is on, Update redraws the text every frame. EndAnim snaps
 * the value to the end, draws it once and stops the redrawing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NumberIncreaseAni : MonoBehaviour {
    [SerializeField]
    private Text changeTxt;
    public Animator anim;
    private int startValue;
    private int endValue;
    private int curValue;
    private Tween tween;
    private bool startSwitch;
	public void SetAnimData(int startV, int endV) {
        startValue = startV;
        endValue = endV;
        curValue = startV;
    }

    public void AddAnimStart()
    {
        startSwitch = true;
        // DOTween reads curValue through getter and writes interpolated integers back through
        // setter.
        tween = DOTween.To(getter, setter, endValue, 0.5f); 
        Debuger.IDebug.Log("动画开始",startValue,endValue);
    }
    int getter()
    {
        return curValue;
    }

    void setter(int value)
    {
        curValue = value;
        Debuger.IDebug.Log("数字变化", value);
    }
    public void EndAnim()
    {
        startSwitch = false;
        curValue = endValue;
        RefreshNumber();
        Debuger.IDebug.Log("动画结束", startValue, endValue);
    }
    private void RefreshNumber()
    {
        changeTxt.text = LangManager.getStringById(1038,curValue);
    }
	void Update () {
        if (!startSwitch)
        {
            return;
        }
        RefreshNumber();
    }
}
