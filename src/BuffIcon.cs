/*
 * Shows one timed buff as an icon with a countdown label and a tooltip that appears while the icon
 * is pressed. init sets the remaining seconds and finds the child widgets. startTiming then calls
 * loseTime once a second, and each tick saves the remaining time to ES3 under "buff" plus the
 * reward type so BuffManager can restore it on the next start. When the count drops below zero,
 * loseBuff reverses that type's effect, BuffManager shifts the other icons, and the object is
 * destroyed.
 */
using UnityEngine;
using xls;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuffIcon : EventTrigger
{
    private rewarditemData data;
    private int time = 0;
    private Text txt;

    public Image icon;
    public Button button;

    public Text txt_tips;
    public RectTransform tr_tips;
    public void init(rewarditemData _data,int beishu,int so_time = 0)
    {
        data = _data;
        // Duration is par times beishu, so par 60 with beishu 2 lasts 120 seconds.
        time = data.par * beishu;

        // A non-zero so_time, such as a count restored from ES3, replaces the computed duration
        // rather than adding to it.
        if (so_time!= 0)
        {
            time = so_time;
        }

        txt = transform.Find("Text").GetComponent<Text>();

        txt_tips = transform.Find("txt_tips").GetComponent<Text>();

        icon.sprite = AssetManager.LoadSpriteInRoot("ui/images/buff/" + data.icon);

        button = GetComponent<Button>();

        tr_tips = transform.Find("tips").GetComponent<RectTransform>();
        tr_tips.gameObject.SetActive(false);
        txt_tips.gameObject.SetActive(false);



    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        Debug.Log("按下" + gameObject.name);

        tr_tips.gameObject.SetActive(true);
        txt_tips.gameObject.SetActive(true);

        // The tip text is loaded only on the first press. The box is 22 units wide per character
        // plus 28, so a 10-character tip gives a 248 by 56 box.
        if (txt_tips.text == "")
        {
            txt_tips.text = LangManager.getStringById(data.qipao);

            tr_tips.sizeDelta = new Vector2(txt_tips.text.Length * 22 + 28, 56);
        }

    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        Debug.Log("抬起" + gameObject.name);


        tr_tips.gameObject.SetActive(false);
        txt_tips.gameObject.SetActive(false);
    }




    // Use this for initialization
    public void startTiming()
    {
        // The first tick comes after one second. The label is set at once so it does not wait for
        // that tick.
        InvokeRepeating("loseTime", 1f, 1);
        txt.text = TimeUtil.formateTime(time, false);
    }

    public void loseTime()
    {
        time--;
        // Starting at 3, the ticks show 2, 1 and 0, and the fourth tick removes the buff. The last
        // saved value is therefore 0, which BuffManager skips on restore.
        if (time < 0)
        {
            //这里消失掉
            loseBuff();

            BuffManager.S.delBuffIcon(gameObject);
            Destroy(gameObject);
        }
        else
        {
            txt.text = TimeUtil.formateTime(time, false);

            //因为可能关闭游戏，所以，这里要保存
            ES3.Save("buff"+data.rewardType,time);
        }
    }

    /// <summary>
    /// Reverses what BuffManager.addBuff applied for the same type; a type with no branch here
    /// changes nothing.
    /// </summary>
    public void loseBuff()
    {
        if (data.rewardType == 4)
        {
            GameManager.doubleGold = 1;
            Eee.Invoke(UIEvent.gold_sec_update_just_show);
        } else if (data.rewardType== 2)
        {
            GameManager.up_dazhe = 1f;
            Eee.Invoke(UIEvent.up_dazhe_changed);
        } else if (data.rewardType == 3)
        {
            GameManager.flyRandomDouble = 1;
        }
        else if (data.rewardType == 1002)
        {
            Eee.Invoke(UIEvent.normal_spd);
        }
        else if (data.rewardType == 1003)
        {
            Eee.Invoke(UIEvent.linshi_cooker_timeover);
        }
        else if (data.rewardType == 1004)
        {
            GameManager.isAutoGetLinGan = false;
        }

    }

    public void addTime(int _time)
    {
        // Extends the running countdown without restarting the repeat; the new total is saved on
        // the next tick.
        time += _time;
        txt.text = TimeUtil.formateTime(time, false);
    }
}
