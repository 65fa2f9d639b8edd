/*
 * A reward-video button. Init stores the UI event to raise, may roll a star-experience bonus, and
 * subscribes to the SDK video success and error events. A click disables the button, stops its
 * pulse and requests an ad. An error re-enables the button. A success seen while the button is
 * active grants the bonus and raises the stored event for the owning panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class CommonBtnVideo : MonoBehaviour {
    public TextMeshProUGUI lbexpCnt;
    public Text lbdes;
    public GameObject expObj;
    public Button btn;
    public Image bg;
    private UIEvent videoTp;
    private int addRandExp;
    private bool isSucc;
    public void Init(UIEvent type, string desc)
    {
        videoTp = type;
        addRandExp = 0;
        if (GameManager.km.kitchen_starExp_dayMax < 1 || GameManager.getTwolv() < xls.globalData.getItem(4003).value)
        {
            expObj.SetActive(false);
        }
        else
        {
            expObj.SetActive(true);
            var gData = xls.globalData.getItem(4001);
            // Next excludes its upper bound, hence the +1; a range of 5..10 gives 5 to 10, and a
            // daily cap of 7 then turns a roll of 9 into 7.
            addRandExp = new System.Random().Next(gData.valuearr[0], gData.valuearr[1] + 1);
            addRandExp = Math.Min(GameManager.km.kitchen_starExp_dayMax, addRandExp);
			Debuger.IDebug.Log("Init VideoSucc???", addRandExp);
            lbexpCnt.text = LangManager.getStringById(4003, addRandExp);
        }
        lbdes.text = desc;
        btn.onClick.AddListener(ClickVideo);
        Eee.on(SDKEvent.VideoSucc, VideoSucc);
        Eee.on(SDKEvent.VideoError, VideoError);
    }

    public void SetBtnEnable(bool isEnable=true)
    {
        if (btn != null)
        {
            btn.enabled = isEnable;
        }
        if (isEnable)
        {
            transform.DOKill();
            MyPingPongBig(new Vector3(1f, 1f, 1f), new Vector3(1.15f, 1.15f, 1f));
        }
        else
        {
            transform.DOKill();
        }
    }
    /// <summary>
    /// Scales up over 0.4 s, then MyPingPongSmall scales back with the ends swapped; the two call
    /// each other in a loop until DOKill breaks it.
    /// </summary>
    private void MyPingPongBig(Vector3 from , Vector3 to)
    {
        transform.DOScale(to, 0.4f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            MyPingPongSmall(to, from);
        });
    }
    private void MyPingPongSmall(Vector3 from, Vector3 to)
    {
        transform.DOScale(to, 0.4f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            MyPingPongBig(to, from);
        });
    }
    public void VideoSucc(EventData data = null)
    {
        if (gameObject.activeSelf && !isSucc)
        {
            // Set before granting, so a repeated success event cannot pay this instance twice.
            isSucc = true;
            if (addRandExp>0)
            {
                Debuger.IDebug.Log("VideoSucc???", addRandExp);
                GameManager.kc.addKitchenStarExp(addRandExp);
            }
            StatisticsManager.S.TaskEvent(4111);
            Eee.Invoke(videoTp);
        }
    }
    public void VideoError(EventData data = null)
    {
        SetBtnEnable(true);
    }
    private void ClickVideo()
    {
        SetBtnEnable(false);
        SDKManager.S.ShowRewardExpressAd();
        StatisticsManager.S.TaskEvent(3111);
    }
    void OnDestroy()
    {
        Eee.off(SDKEvent.VideoSucc, VideoSucc);
        Eee.off(SDKEvent.VideoError, VideoError);
        btn.onClick.RemoveAllListeners();
    }
}
