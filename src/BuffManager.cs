/*
 * Keeps a column of active buff icons under sp_icons, one per reward type, found by the child name
 * "icon" plus the type. addBuff either creates an icon, starts its timer and applies the type's
 * effect through GameManager or events, or adds time to the existing icon and flies a copy to it.
 * Start sets S and recreates every buff whose remaining seconds were saved in ES3. delBuffIcon
 * slides icons up by one 118-unit slot when one is removed.
 */
using UnityEngine;
using xls;
using System.Collections.Generic;
using DG.Tweening;
using Debuger;

public class BuffManager : MonoBehaviour
{
    public GameObject preicon;
    public Transform sp_icons;
    public Transform sp_icons_just_fly;

    private int max = 3;

    public static BuffManager S;

    // Use this for initialization
    void Start()
    {
        S = this;
        preicon.SetActive(false);

        addBuffBySoTime();
    }

    public void delBuffIcon(GameObject pre)
    {
        int index = pre.transform.GetSiblingIndex();

        IDebug.Log("??",index,sp_icons.childCount);
        //更新 加到最后面得
        for (int i = index; i < sp_icons.childCount; i++)
        {
            Transform tr = sp_icons.GetChild(i);

            IDebug.Log(i,tr);

            // Each child from the removed icon's index onward is tweened to the slot one above its
            // index over half a second, so index 2 ends at y = -118.
            tr.GetComponent<RectTransform>().DOAnchorPosY((i - 1) * -118, 0.5f);
        }
    }

    public void addBuffBySoTime()
    {
        // Only these types are checked for saved time; a type missing from this list starts fresh
        // after a restart.
        List<int> arr = new List<int>
        {
            2,
            3,
            4,
            1002,
            1003,
            1004

        };

        for (int i = 0; i < arr.Count; i++)
        {
            var type = arr[i];

            if (ES3.KeyExists("buff"+type))
            {
                var time = ES3.Load<int>("buff"+type);
                // A saved 0 is what an ended buff's last tick leaves, so only positive counts are
                // restored.
                if (time > 0)
                {
                    var data = getXlsDataByType(type);

                    if (data != null)
                    {
                        // beishu 1 with the saved seconds passed as so_time makes the restored
                        // duration exactly the saved count.
                        addBuff(data,1,time);
                    }
                }
            }
        }

    }


    /// <summary>
    /// Linear scan that returns the first row with that rewardType, or null if none matches, in
    /// which case the saved buff is dropped.
    /// </summary>
    public rewarditemData getXlsDataByType(int type)
    {
        var arr = rewarditemData.getItems();
        for (int i = 0; i < arr.Count; i++)
        {
            var data = arr[i];
            if (data.rewardType == type)
            {
                return data;
            }
        }

        return null;
    }


    public void addBuff(rewarditemData data,int beishu,int time = 0)
    {
        BuffIcon icon = getBuffIconByType(data.rewardType);
        if (icon == null)
        {
            // The icon's target slot is childCount-1 after parenting, so the first icon goes to y
            // = 0 and the second to y = -118.
            icon = addNewIcon(data.rewardType);
            icon.init(data, beishu,time);
            icon.startTiming();

            //特殊的效果
            if (data.rewardType == 4)
            {
                GameManager.doubleGold = globalData.getItem(2008).value;

                Eee.Invoke(UIEvent.gold_sec_update_just_show);


            }
            else if (data.rewardType == 2)
            {
                // The globalData value is a percentage, so a value of 80 gives a factor of 0.8.
                GameManager.up_dazhe = globalData.getItem(2006).value * 0.01f;

                Eee.Invoke(UIEvent.up_dazhe_changed);
            }
            else if (data.rewardType== 3)
            {
                GameManager.flyRandomDouble = 2;
            } else if (data.rewardType == 1002)
            {
                Eee.Invoke(UIEvent.add_spd,data.par);
            } else if (data.rewardType == 1003 && GameManager.isKitchenLoaded)
            {
                // 厨房还没加载好时, KView.initScene 会加上临时工
                GameManager.kv.kMan.addCookLinShi(GameManager.upmanData.people);
            }
            else if (data.rewardType == 1004)
            {
                GameManager.isAutoGetLinGan = true;
            }

        } else
        {
            // Repeat grants stack: 45 seconds left plus par 60 with beishu 1 gives 105. The effect
            // is not applied a second time.
            icon.addTime(data.par * beishu);

            justFlyIcon(data, icon);
        }
    }

    //特殊效果 PS:最后还得放在正确的位置
    private void justFlyIcon(rewarditemData data,BuffIcon icon)
    {

        // The copy sits under sp_icons_just_fly, so getBuffIconByType never finds it and the
        // column does not count it. It is destroyed when its one-second move ends.
        GameObject pre = Instantiate(preicon);
        pre.SetActive(true);
        pre.transform.SetParent(sp_icons_just_fly);
        pre.transform.localPosition = new Vector3(-310, -488, 0);
        pre.transform.DOLocalMove(new Vector3(0, icon.transform.localPosition.y, 0), 1f).OnComplete(() =>
        {
            Destroy(pre);
        });


        //自己适应缩放比例
        pre.transform.localScale = Vector3.one;

        // init without startTiming means the copy never ticks, never saves and never calls
        // loseBuff.
        pre.GetComponent<BuffIcon>().init(data, 1);

    }

    private BuffIcon addNewIcon(int rewardType)
    {
        GameObject pre = Instantiate(preicon);
        pre.SetActive(true);
        pre.transform.SetParent(sp_icons);

        pre.transform.localPosition = new Vector3(-310, -488, 0);
        pre.transform.DOLocalMove(new Vector3(0, -118*(sp_icons.childCount-1), 0), 1f);
        pre.transform.localScale = Vector3.one;

        // This name is the key that getBuffIconByType searches for, so the two must use the same
        // pattern.
        pre.name = "icon" + rewardType;


        return pre.GetComponent<BuffIcon>();
    }

    private BuffIcon getBuffIconByType(int type)
    {
        Transform tr = sp_icons.Find("icon" + type);
        if (tr != null)
        {
            return tr.GetComponent<BuffIcon>();
        }

        return null;
    }


    public bool alreadyHaveBuff(int type)
    {
        if (getBuffIconByType(type) != null)
        {
            return true;
        }

        return false;
    }



}
