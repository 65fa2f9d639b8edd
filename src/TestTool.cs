/*
 * Registers a handler that appends event payloads to a Text, then wires every child Button under
 * six named groups to handlers that read a number from the button's label and pass it to
 * GameManager or UIMainView. Fixed buttons under _del delete the save file, add currency or toggle
 * the Canvas. Start attaches all listeners, so nothing responds before it runs, and OnDestroy
 * removes the log handler Start added. Each group handler treats 0 as a reset and any other value
 * as an amount, and _desk also uses -1 and -2.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class TestTool : MonoBehaviour
{
    public Text txt;
    void Start()
    {
        Debuger.IDebug.Log("TestTool");

        // Subscribing before the three Invoke calls below lets those messages reach showLog and
        // appear in txt.
        Eee.on(UIEvent.show_log, showLog);
        Eee.Invoke(UIEvent.show_log, Screen.safeArea.ToString());
        Eee.Invoke(UIEvent.show_log, Screen.height.ToString());
        Eee.Invoke(UIEvent.show_log, "deviceId = " + APKManager.open_id);

        Transform root = transform.Find("_star");
        // Every child of each group needs a Button, or GetComponent returns null and AddListener
        // throws.
        for (int i = 0; i < root.childCount; i++)
        {
            // btn is declared inside the loop, so each lambda captures its own button rather than
            // the last one.
            Button btn = root.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(() => { clickstar(btn.gameObject); });
        }
        Transform root1 = transform.Find("_gold");
        for (int i = 0; i < root1.childCount; i++)
        {
            Button btn = root1.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(() => { clickgold(btn.gameObject); ; });
        }
        Transform root2 = transform.Find("_man");
        for (int i = 0; i < root2.childCount; i++)
        {
            Button btn = root2.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(() => { clickman(btn.gameObject); ; });
        }
        Transform root3 = transform.Find("_desk");
        for (int i = 0; i < root3.childCount; i++)
        {
            Button btn = root3.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(() => { clickdesk(btn.gameObject); ; });
        }
        Transform root4 = transform.Find("_upk");
        for (int i = 0; i < root4.childCount; i++)
        {
            Button btn = root4.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(() => { clickupk(btn.gameObject); ; });
        }
        Transform root5 = transform.Find("_linggan");
        for (int i = 0; i < root5.childCount; i++)
        {
            Button btn = root5.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(() => { clicklinggan(btn.gameObject); ; });
        }

        Transform delobj = transform.Find("_del");
        delobj.Find("del_all").GetComponent<Button>().onClick.AddListener(() => { ES3.DeleteFile(); });
        delobj.Find("add_diamond").GetComponent<Button>().onClick.AddListener(() => { HttpManager.S.AddRtDimond(800); });
        delobj.Find("del_gold").GetComponent<Button>().onClick.AddListener(() => { GameManager.kc.cleanGold(); });
        // The Canvas is looked up once and captured. The hide_ui toggle keeps working after it is
        // hidden, because GameObject.Find only returns active objects.
        GameObject canvas = GameObject.Find("Canvas");
        delobj.Find("hide_ui").GetComponent<Button>().onClick.AddListener(() => { canvas.SetActive(!canvas.activeSelf); ; });
        delobj.Find("add_gold").GetComponent<Button>().onClick.AddListener(() => { GameManager.kc.addGold(BigInteger.Parse("100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000"), true); });

        SDKManager.S.getInstallName();
        Eee.Invoke(UIEvent.show_log, APKManager.adv_id);
    }

    void OnDestroy()
    {
        // This matches the subscription in Start, so a later show_log event does not reach showLog
        // on a destroyed component.
        Eee.off(UIEvent.show_log, showLog);
    }

    private void showLog(EventData ed)
    {


        Debuger.IDebug.Log("showLog99999999999999999999");
        // Text is only appended and never cleared, so it grows with each event.
        txt.text += (ed.data.ToString() + "\n");
    }

    private void clicklinggan(GameObject btn)
    {
        // A label such as "a_3" splits into "a" and "3", giving 3. A label with no underscore
        // throws IndexOutOfRangeException, and a non-numeric part throws FormatException.
        int type = int.Parse(btn.transform.Find("Text").GetComponent<Text>().text.Split('_')[1]);
        if (type == 0)
        {
            GameManager.kc.cleanCurrLingGan();
            return;
        }
        GameManager.kc.addCurrLingGan(type);
    }

    private void clickupk(GameObject btn)
    {
        int type = int.Parse(btn.transform.Find("Text").GetComponent<Text>().text.Split('_')[1]);
        if (type == 0)
        {
            // Zero passes the negative of total_upkitchen_lv, for example -4 when it is 4.
            GameManager.kc.addupKitchenLv(-GameManager.km.total_upkitchen_lv);
            return;
        }
        GameManager.kc.addupKitchenLv(type);
    }

    private void clickstar(GameObject btn)
    {
        int type = int.Parse(btn.transform.Find("Text").GetComponent<Text>().text.Split('_')[1]);
        if (type == 0)
        {
            // When curr_star is 7 this passes -6, the negative of everything above 1. The resets
            // for gold, man and desk follow the same pattern with upfoodlv, upmanlv and updesklv.
            GameManager.kc.addStarTest(-(GameManager.km.curr_star - 1));
            return;
        }
        GameManager.kc.addStarTest(type);
    }

    private void clickgold(GameObject btn)
    {
        int type = int.Parse(btn.transform.Find("Text").GetComponent<Text>().text.Split('_')[1]);
        if (type == 0)
        {
            GameManager.kc.addFoodLvTest(-(GameManager.km.upfoodlv - 1));
            return;
        }
        GameManager.kc.addFoodLvTest(type);
    }
    private void clickman(GameObject btn)
    {
        int type = int.Parse(btn.transform.Find("Text").GetComponent<Text>().text.Split('_')[1]);
        if (type == 0)
        {
            GameManager.kc.addManLvTest(-(GameManager.km.upmanlv - 1));
            return;
        }
        GameManager.kc.addManLvTest(type);
    }
    private void clickdesk(GameObject btn)
    {
        int type = int.Parse(btn.transform.Find("Text").GetComponent<Text>().text.Split('_')[1]);

        // The checks run in this order: -2 stops auto desk, -1 starts it and 0 resets. Any other
        // value, including other negatives, goes to addDeskLvTest.
        if (type == -2)
        {
            UIMainView.S.stopautoDesk();
            return;
        }
        if (type == -1)
        {
            UIMainView.S.autoDesk();
            return;
        }

        if (type == 0)
        {
            GameManager.kc.addDeskLvTest(-(GameManager.km.updesklv - 1));
            return;
        }
        GameManager.kc.addDeskLvTest(type);
    }
}
