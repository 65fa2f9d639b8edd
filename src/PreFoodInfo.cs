/*
 * Base row for the food book. init stores the dish, looks up its text and image children by name,
 * then calls the overridable showInfo and loads the icon "cook_" plus the dish's res from the food
 * icon atlas. PreFoodInfo fills the name with price and unit in coloured rich text, plus the
 * description.
 */
using UnityEngine;
using UnityEngine.UI;
using xls;

public class PreFoodInfoBase : MonoBehaviour
{
    public Text txt_name;
    public Text txt_info;
    public Text txt_heart;
    public Text txt_label;
    public Image img_icon;

    public foodeatData data;

    public void init(foodeatData _data)
    {
        data = _data;
        txt_name = transform.Find("txt_name").GetComponent<Text>();
        txt_info = transform.Find("txt_info").GetComponent<Text>();
        // The heart text is looked up under the child named txt_star, so the prefab must use that
        // name.
        txt_heart = transform.Find("txt_star").GetComponent<Text>();
        txt_label = transform.Find("txt_label").GetComponent<Text>();
        img_icon = transform.Find("img_icon").GetComponent<Image>();
        showInfo();
        loadIcon();
    }

    public virtual void showInfo()
    {
    }

    public void loadIcon()
    {
        img_icon.sprite = AtlasManager.getSpriteInAtlas(KAtlas.foodIcons, "cook_" + data.res);
    }
}

public class PreFoodInfo : PreFoodInfoBase
{
    public override void showInfo()
    {
        txt_name.text = LangManager.getStringById(data.name) + "<color=#D96838> (" + data.price + data.unitP.getUnitString() + ")</color>";
        txt_info.text = LangManager.getStringById(data.des);
    }
}
