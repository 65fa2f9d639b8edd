/*
 * Perfect-tab row: finds its extra children and shows the dish's heart count from
 * getPFoodHeartByID along with name, price and unit.
 */
using UnityEngine;
using UnityEngine.UI;
using xls;

public class PrePFoodInfo : PreFoodInfoBase
{
    private Text txt_bfb;

    private Image bfb_up;

    public override void showInfo()
    {
        txt_bfb = transform.Find("txt_bfb").GetComponent<Text>();
        bfb_up = transform.Find("bfb_up").GetComponent<Image>();
        txt_heart.text = GameManager.km.getPFoodHeartByID(data.id).ToString();
        txt_name.text = LangManager.getStringById(data.name) + "<color=#D96838> (" + data.price + data.unitP.getUnitString() + ")</color>";
    }
}
