/*
 * Fills a reward row. InitItem shows gold as goldEverySec times GameManager.upkitchenData.reward.
 * It also shows the unlocked device's icon, and switches the currency icon to diamond when
 * isTixian is set and the item carries diamonds. The InitCommon overloads hide the icon background
 * and show only a given amount text and colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonItem : MonoBehaviour {
    public Image bg;
    public Image imgIcon;
    public Image imgType;
    public Text lbdesc;
    public Text lbCnt;
    public void InitItem(xls.upkitchenData itemD)
    {
        lbCnt.text = LangManager.getStringById(4003, StringUtil.getValidString(Gongshi.goldEverySec() * GameManager.upkitchenData.reward));
        bool showIcon = itemD.unlockID>0;
        bg.gameObject.SetActive(showIcon);
        if (showIcon)
        {
            var data = xls.itemData.getItem(itemD.unlockID);
            int lv = GameManager.getSheBeiLv(data);
            //-1表示未解锁设备
            if (lv >= 0)
            {
                // The level is incremented before forming the path, so a device at level 0 loads
                // the icon file ending in 1.
                lv++;
                var curIconUrl = "ui/images/items/" + data.res + lv;
                imgIcon.sprite = AssetManager.LoadSpriteInRoot(curIconUrl);
                imgIcon.SetNativeSize();
            }
        }
        if (GameManager.isTixian && itemD.diamonds>0)
        {
            changeIcon(GoldTypeEnum.diamond);
        }
    }

    public void changeIcon(GoldTypeEnum type)
    {
        // The path comes from the enum name; diamond, for example, loads ui/images/small/diamond.
        imgType.sprite = AssetManager.LoadSpriteInRoot("ui/images/small/" + type.ToString());
    }
    public void changeIcon(string url)
    {
        imgType.sprite = AssetManager.LoadSpriteInRoot(url);
    }
    public void InitCommon(string cntStr)
    {
        bg.gameObject.SetActive(false);
        lbCnt.text = cntStr;
        lbCnt.color = new Color(0xd3 / 255f, 0x89 / 255f, 0x3d / 255f);//彩色
    }
    public void InitCommon(string cntStr,Color color)
    {
        bg.gameObject.SetActive(false);
        lbCnt.text = cntStr;
        lbCnt.color = color;
    }
}
