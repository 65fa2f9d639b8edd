/*
 * Reset popup: closing hides it, and resetting calls GameManager.resetGameData and then
 * buildKitchen(1).
 */
using UnityEngine;
using UnityEngine.UI;

public class PopReset : MonoBehaviour
{
    public Button btn_close;
    public Button btn_reset;

    public Text txt_exp;

    void Start()
    {
        btn_close.onClick.AddListener(clickClose);
        btn_reset.onClick.AddListener(clickReset);
        
    }


    private void clickClose()
    {
        UIManager.hidePopUp("PopReset");
    }

    private void clickReset()
    {

        Debuger.IDebug.Log("+++++++++++++++clickReset++++++++++++++++++++");
        // Game data is reset before the kitchen is built, so the build starts from the reset data.
        GameManager.resetGameData();
        GameManager.buildKitchen(1);
    }
}
