/*
 * One redeem option in the cash grid. The static curr_select holds the single selected option
 * across all instances, and clicking an option unselects the previous one and highlights this one.
 * priceNum is grade times 100, so grade 5 gives 500; RedBag passes it to the payment calls.
 */
using UnityEngine;
using UnityEngine.UI;
using xls;

public class PreDuiHuan : MonoBehaviour
{
    public Text txt_up;
    public Text txt_down;

    public Button button;

    public Image lan;
    public Image hui;

    public int priceNum;

    public void init(cashData cash)
    {
        priceNum = cash.grade * 100;
        txt_up.text = LangManager.getStringById(9013, cash.grade);
        txt_down.text = LangManager.getStringById(9014, cash.price);

        // The Button is fetched here, not taken from the field, so the listener is attached to
        // this object's own button.
        button = GetComponent<Button>();
        button.onClick.AddListener(clickbtn);
    }

    static public PreDuiHuan curr_select;

    private void clickbtn()
    {
        if (curr_select != this)
        {
            curr_select.unSelected();
        }
        curr_select = this;
        selected();
    }

    /// <summary>
    /// Unselected shows the grey background and darker grey texts; selected shows the blue
    /// background and blue texts.
    /// </summary>
    public void unSelected()
    {
        hui.gameObject.SetActive(true);
        lan.gameObject.SetActive(false);

        txt_up.color = new Color(50 / 255f, 50 / 255f, 50 / 255f);
        txt_down.color = new Color(140 / 255f, 140 / 255f, 140 / 255f);
    }

    public void selected()
    {
        hui.gameObject.SetActive(false);
        lan.gameObject.SetActive(true);

        txt_up.color = new Color(64 / 255f, 140 / 255f, 226 / 255f);
        txt_down.color = new Color(115 / 255f, 181 / 255f, 255 / 255f);
    }
}
