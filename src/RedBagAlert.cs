/*
 * Small alert inside the redeem panel: show sets the message and button text and activates it, and
 * either close button hides it. The listeners added in Start are removed when the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedBagAlert : MonoBehaviour
{
    public Button btn_close;
    public Button btn_close1;

    public Text txt_msg;
    public Text txt_btn;
    void Start()
    {
        btn_close.onClick.AddListener(clickclose);
        btn_close1.onClick.AddListener(clickclose);
    }

    public void show(string str,string btn_txt_str)
    {
        txt_msg.text = str;
        txt_btn.text = btn_txt_str;
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    private void clickclose()
    {
        hide();
    }

    private void OnDestroy()
    {
        btn_close.onClick.RemoveListener(clickclose);
        btn_close1.onClick.RemoveListener(clickclose);
    }
}
