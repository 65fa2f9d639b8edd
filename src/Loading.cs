/*
 * Drives the startup loading screen. In debug mode it clones one button per APKManager.xlses entry
 * and waits for a click that picks the index; otherwise it picks a random index at once. startLoad
 * then starts statistics, the async scene load with activation held back, the table-loading
 * coroutine and the login request, all running side by side. Update animates the displayed
 * percentage toward the real load progress and only lets the scene activate once it shows 100 and
 * HttpManager.S reports a successful login.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Counted down once per frame in Update while the bar is full and login has not succeeded.
    /// </summary>
    int reloginTime = 3000;

    /// <summary>
    /// Displayed percentage; it rises by at most 1 per frame, so the bar moves smoothly even when
    /// the real progress jumps.
    /// </summary>
    private int curProgressValue;

    public Text txt_bfb;

    public Image progressImg;

    /// <summary>
    /// Stays null until LoadScene runs, so Update does nothing before loading has started.
    /// </summary>
    private AsyncOperation async;

    public Image bar;
    public GameObject prebtn;
    public bool isdebug;
    // Start is called before the first frame update
    void Start()
    {
        APKManager.isDebug = isdebug;
        if (APKManager.isDebug)
        {
            // Buttons are laid out 200 units apart from x = -260, so index 0 sits at -260, 1 at
            // -60 and 2 at 140.
            var num = APKManager.xlses.Count;
            for (int i = 0; i < num; i++)
            {
                // btn is declared inside the loop, so each click handler captures its own clone
                // rather than the last one.
                var btn = Instantiate(prebtn);
                btn.transform.SetParent(prebtn.transform.parent);
                btn.GetComponent<RectTransform>().anchoredPosition = new Vector3(-260f + i*200, 260f);
                // The name carries the index back to clickbtn, which parses it with int.Parse, so
                // it must stay a plain integer.
                btn.name = i.ToString();
                btn.transform.Find("Text").GetComponent<Text>().text = "v" + (i + 1);
                btn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Debug.Log("??");
                    clickbtn(btn);
                });
            }
        }
        else
        {
            APKManager.init(Random.Range(0, APKManager.xlses.Count));
            startLoad();
        }
        // The template is hidden only after the clones are made, so the clones keep the template's
        // active state and stay visible.
        prebtn.SetActive(false);
    }

    void startLoad()
    {
        StatisticsManager.S.Init();
        StatisticsManager.S.GameStart();
        StartCoroutine(LoadScene());

        StartCoroutine(LoadXls());
        HttpManager.S.startRegOrLogin();
    }

    void clickbtn(GameObject go)
    {
        // Parses the index stored in the clone's name by the setup loop and starts loading with
        // that entry.
        APKManager.init(int.Parse(go.name));
        startLoad();
    }

    /// <summary>
    /// Reads one table per frame, yielding between reads so that Update keeps redrawing the
    /// progress bar between them.
    /// </summary>
    IEnumerator LoadXls()
    {
        Debuger.IDebug.Log("---LoadXls 1");
        xls.desklvData.getItems();
        yield return null;
        xls.foodeatData.getItems();
        yield return null;
        xls.globalData.getItems();
        yield return null;
        xls.itemData.getItems();
        yield return null;
        xls.kitchenData.getItems();
        yield return null;
        xls.langData.getItems();
        Debuger.IDebug.Log("---LoadXls 2");
        yield return null;
        xls.manlvData.getItems();
        yield return null;
        xls.starData.getItems();
        yield return null;
        xls.upfoodData.getItems();
        yield return null;
        xls.upkitchenData.getItems();
        yield return null;
        xls.upmanData.getItems();
        yield return null;
        xls.updeskData.getItems();
        yield return null;
        Debuger.IDebug.Log("---LoadXls 3");
    }


    IEnumerator LoadScene()
    {
        Debuger.IDebug.Log("---loading 0");
        async = SceneManager.LoadSceneAsync("scene");

        // With activation held back, Unity reports progress no higher than 0.9 until
        // allowSceneActivation is set, which is why Update treats 0.9 as finished.
        async.allowSceneActivation = false;
        yield return async;
    }
    // Update is called once per frame
    void Update()
    {
        if (async == null)
        {
            return;
        } 
        int progress = 0;
        // Below 0.9 the real progress is scaled to a percentage, for example 0.45 gives 45; from
        // 0.9 up the target is 100.
        if (async.progress < 0.9f)
        {
            progress = (int)(async.progress * 100);
        }
        else
        {
            progress = 100;
        }
        if (curProgressValue < progress)
        {
            curProgressValue++; 
        }

        txt_bfb.text = curProgressValue + "%";

        // The bar's width is 500 times the fraction shown, so 45% gives a width of 225 and 100%
        // gives 500.
        progressImg.GetComponent<RectTransform>().sizeDelta = new Vector2(500 * curProgressValue / 100f, 29);

        if (curProgressValue == 100)
        {
            // The scene switches only after login succeeds; until then the bar stays at 100% and
            // this block runs again every frame.
            if (HttpManager.S.isLoginSucc)
            {
                Debuger.IDebug._logSwitch = APKManager.isShowLog;
                async.allowSceneActivation = true;
                StatisticsManager.S.TaskEvent(StatisticsManager.TASKEVENT.SHOW_LOADING_COMPLETE, 1);
                WxSDKManager.S.WxAuthBackLogic();
            }
            else
            {
                reloginTime--;
            }
        }
    }
}
