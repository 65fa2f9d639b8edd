/*
 * A sound player that lives across scene loads. It creates its AudioSources from prefabs under
 * prefabs/sounds as its own children and plays them only when the PlayerPrefs key sndSwt is 0.
 * Start publishes itself in S, creates the effect sources and background music, and subscribes to
 * the button-click and BGM-change events on Eee. Each effect method stops its source before
 * playing, so a clip triggered again starts over from the beginning.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// S is set in Start, so it is null until that has run.
    /// </summary>
    public static AudioManager S;
    [HideInInspector]
    public AudioSource btnAudioS;
    [HideInInspector]
    public AudioSource bgmAudioS;
    [HideInInspector]
    public AudioSource rewardAS;
    [HideInInspector]
    public AudioSource deliveryAS;
    [HideInInspector]
    public AudioSource uicloseAS;
    [HideInInspector]
    public AudioSource uiOpenAS;


    void Start()
    {
        DontDestroyOnLoad(gameObject);
        S = this;
        LoadCommonAudioSource();
        PlayMusic();
        //添加监听事件
        Eee.on(UIEvent.btnClick, PlayBtnSound);
        Eee.on(UIEvent.BGMChange, BgmChange);
    }

    public void LoadCommonAudioSource()
    {
        #region 加载点击音效
        // Each source is created only while it is null, so calling this again adds no duplicates.
        if (btnAudioS == null)
        {
            btnAudioS = Instantiate(Resources.Load<GameObject>("prefabs/sounds/btnclick"), this.transform).GetComponent<AudioSource>();
            // Instantiate has already parented the object. This reattaches it and puts it at the
            // local origin.
            btnAudioS.transform.SetParent(this.transform);
            btnAudioS.transform.localPosition = Vector3.zero;
        }
        #endregion
        #region 加载打开界面音效
        if (uiOpenAS == null)
        {
            uiOpenAS = Instantiate(Resources.Load<GameObject>("prefabs/sounds/UIopen"), this.transform).GetComponent<AudioSource>();
            uiOpenAS.transform.SetParent(this.transform);
            uiOpenAS.transform.localPosition = Vector3.zero;
        }
        #endregion
        #region 加载关闭界面音效
        if (uicloseAS == null)
        {
            uicloseAS = Instantiate(Resources.Load<GameObject>("prefabs/sounds/UIclose"), this.transform).GetComponent<AudioSource>();
            uicloseAS.transform.SetParent(this.transform);
            uicloseAS.transform.localPosition = Vector3.zero;
        }
        #endregion
        #region 加载奖励音效
        if (rewardAS == null)
        {
            rewardAS = Instantiate(Resources.Load<GameObject>("prefabs/sounds/reward"), this.transform).GetComponent<AudioSource>();
            rewardAS.transform.SetParent(this.transform);
            rewardAS.transform.localPosition = Vector3.zero;
        }
        #endregion
        #region 加载配送完成音效
        if (deliveryAS == null)
        {
            deliveryAS = Instantiate(Resources.Load<GameObject>("prefabs/sounds/SuccessfulDelivery"), this.transform).GetComponent<AudioSource>();
            deliveryAS.transform.SetParent(this.transform);
            deliveryAS.transform.localPosition = Vector3.zero;
        }
        #endregion
    }

    public void PlayBtnSound(EventData arg = null)
    {
        // A missing sndSwt key reads as 0, so sound plays by default until something stores a
        // nonzero value.
        if (PlayerPrefs.GetInt("sndSwt") == 0)
        {
            btnAudioS.Stop();
            btnAudioS.Play();
        }
    }

    public void PlayPanelOpen(EventData arg = null)
    {
        if (PlayerPrefs.GetInt("sndSwt") == 0)
        {
            uiOpenAS.Stop();
            uiOpenAS.Play();
        }
    }

    public void PlayPanelClose(EventData arg = null)
    {
        if (PlayerPrefs.GetInt("sndSwt") == 0)
        {
            uicloseAS.Stop();
            uicloseAS.Play();
        }
    }

    /// <summary>
    /// Called through the BGMChange event, this reads the switch again and starts or stops the
    /// music to match.
    /// </summary>
    public void BgmChange(EventData arg = null)
    {
        if (PlayerPrefs.GetInt("sndSwt") == 0)
        {
            PlayMusic();
        }
        else
        {
            StopMusic();
        }
    }

    public void PlayMusic()
    {
        // The music source is created on first use, which is why StopMusic checks it for null.
        if (bgmAudioS == null)
        {
            bgmAudioS = Instantiate(Resources.Load<GameObject>("prefabs/sounds/BGM"), this.transform).GetComponent<AudioSource>();
            bgmAudioS.transform.SetParent(this.transform);
            bgmAudioS.transform.localPosition = Vector3.zero;
        }
        if (PlayerPrefs.GetInt("sndSwt") == 0)
        {
            bgmAudioS.Play();
        }
    }

    public void StopMusic()
    {
        if (bgmAudioS != null)
        {
            bgmAudioS.Stop();
        }
    }
}
