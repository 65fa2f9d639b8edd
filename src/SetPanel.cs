/*
 * Settings pop-up with sound and vibration toggles stored in PlayerPrefs. A stored 0 reads as a
 * true flag, and GetInt's default of 0 makes a missing key true. Each button has two children:
 * index 0 is shown when the flag is true, and index 1 when it is false. A toggle flips its flag,
 * swaps the children and writes the key. The sound toggle also raises BGMChange, and closing saves
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : BasePopPanel
{
    public Button btnSnd;
    public Button btnVibrate;
    public Button btnClose;

    bool switchSnd;
    bool switchVib;

    protected override void InitView()
    {
        base.InitView();
        switchSnd = PlayerPrefs.GetInt("sndSwt") == 0;
        switchVib = PlayerPrefs.GetInt("vibrateSwt") == 0;
        btnSnd.transform.GetChild(switchSnd ? 0 : 1).gameObject.SetActive(true);
        btnSnd.transform.GetChild(!switchSnd ? 0 : 1).gameObject.SetActive(false);
        btnVibrate.transform.GetChild(switchVib ? 0 : 1).gameObject.SetActive(true);
        btnVibrate.transform.GetChild(!switchVib ? 0 : 1).gameObject.SetActive(false);
    }

    protected override void InitEvent()
    {
        base.InitEvent();
        btnClose.onClick.AddListener(ClickClose);
        btnSnd.onClick.AddListener(ClickSnd);
        btnVibrate.onClick.AddListener(ClickVibrate);
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        btnClose.onClick.RemoveAllListeners();
        btnSnd.onClick.RemoveAllListeners();
        btnVibrate.onClick.RemoveAllListeners();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SDKManager.S.ShowExp();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SDKManager.S.HideExpressAd();
    }

    void ClickClose()
    {
        // Save writes the values set by the toggles to persistent storage.
        PlayerPrefs.Save();
        UIManager.hidePopUp("Set");
    }

    void ClickSnd()
    {
        switchSnd = !switchSnd;
        btnSnd.transform.GetChild(switchSnd ? 0 : 1).gameObject.SetActive(true);
        btnSnd.transform.GetChild(!switchSnd ? 0 : 1).gameObject.SetActive(false);
        // Stored inverted, with true written as 0 and false as 1, to match the == 0 read in
        // InitView.
        PlayerPrefs.SetInt("sndSwt", switchSnd ? 0 : 1);
        Eee.Invoke(UIEvent.BGMChange);
    }

    void ClickVibrate()
    {
        switchVib = !switchVib;
        btnVibrate.transform.GetChild(switchVib ? 0 : 1).gameObject.SetActive(true);
        btnVibrate.transform.GetChild(!switchVib ? 0 : 1).gameObject.SetActive(false);
        PlayerPrefs.SetInt("vibrateSwt", switchVib ? 0 : 1);
    }
}
