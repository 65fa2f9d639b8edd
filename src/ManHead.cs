/*
 * Controls the bubble shown above a customer's head. Each HeadState value is used as an index into
 * go_heads, and exactly one of entries 1 to 4 is visible at a time; the empty state hides the
 * whole object. Diamond and linggan bubbles add one to the scene-wide counters in GameManager when
 * shown, remove one when they expire, are picked up or the object is destroyed, and expire through
 * Invoke timers started with GameManager.diamond_time and linggan_time. swipeHead is the player's
 * pickup path: it clears the bubble, records a one-time guide flag with ES3 and fires the matching
 * reward or effect.
 */
using UnityEngine;
using xls;

public class ManHead : MonoBehaviour
{
    /// <summary>
    /// Once this is diamond or linggan, showHeadByState will not replace it with another non-empty
    /// state; only the empty state clears it.
    /// </summary>
    private HeadState currState;

    public GameObject[] go_heads;

    public GameObject linggan_eff; //领悟灵感特效

    public void Awake()
    {
        showHeadByState(HeadState.empty);
    }

    public void AddDiamond()
    {
        // A linggan bubble is removed first, which also decrements its counter, so the diamond can
        // take its place.
        if (currState == HeadState.linggan)
        {
            deleteLingGan();
        }
        if (currState != HeadState.diamond)
        {
            GameManager.total_diamond_in_scene = GameManager.total_diamond_in_scene + 1;
            
            showHeadByState(HeadState.diamond);

            // Invoke and CancelInvoke find methods by their string names, so renaming
            // deleteDiamond, deleteLingGan or pickLinGan breaks these timers without a compile
            // error.
            Invoke("deleteDiamond", GameManager.diamond_time);
        }
    }

    private void deleteDiamond()
    {
        // Cancels a pending expiry so that a pickup followed by the timer does not clear the
        // bubble twice.
        CancelInvoke("deleteDiamond");

        // The guard keeps the diamond counter from going below zero when this runs from several
        // paths.
        if (GameManager.total_diamond_in_scene > 0)
        {
            GameManager.total_diamond_in_scene = GameManager.total_diamond_in_scene - 1;
        }

        showHeadByState(HeadState.empty);
    }

    public void AddLingGan()
    {
        if (currState != HeadState.linggan)
        {
            showHeadByState(HeadState.linggan);

            GameManager.total_linggan_in_scene = GameManager.total_linggan_in_scene + 1;

            Invoke("deleteLingGan", GameManager.linggan_time);

            // With auto pickup on, the bubble is collected after one second instead of waiting for
            // a swipe or for its expiry.
            if (GameManager.isAutoGetLinGan)
                Invoke("pickLinGan", 1f);
        }
    }
    private void deleteLingGan()
    {
        CancelInvoke("deleteLingGan");

        if (GameManager.total_linggan_in_scene > 0)
        {
            GameManager.total_linggan_in_scene = GameManager.total_linggan_in_scene - 1;
        }
        showHeadByState(HeadState.empty);
    }

    /// <summary>
    /// Empty sets the state, hides every bubble and deactivates the object; any other state first
    /// reactivates the object.
    /// </summary>
    public void showHeadByState(HeadState _state)
    {
        if (_state == HeadState.empty)
        {
            currState = _state;

            changeHeadShow();

            gameObject.SetActive(false);
            return;

        }
        gameObject.SetActive(true);

        if (currState != HeadState.diamond && currState != HeadState.linggan)
        {
            currState = _state;
        }

        if (currState == HeadState.lvup)
        {
            // The level-up icon is hidden after two seconds, while currState stays lvup until
            // another state is set.
            vp_Timer.In(2f, () => {

                go_heads[(int)HeadState.lvup].SetActive(false);
            });
        }

        changeHeadShow();
    }

    /// <summary>
    /// go_heads needs at least five entries because indices 1 to 4 are always cleared before the
    /// current one is shown.
    /// </summary>
    void changeHeadShow()
    {
        go_heads[1].SetActive(false);
        go_heads[2].SetActive(false);
        go_heads[3].SetActive(false);
        go_heads[4].SetActive(false);

        if (currState != HeadState.empty)
        {
            go_heads[(int)currState].SetActive(true);
        }
    }

    /// <summary>
    /// 判断当前客人举着东西没有
    /// </summary>
    /// <returns>如果当前有气泡 返回true 反之false</returns>
    public bool haveLingGanOrDiamond()
    {
        return currState == HeadState.linggan || currState == HeadState.diamond;
    }

    public void swipeHead()
    {
        if (currState == HeadState.linggan)
        {
            pickLinGan();
            // Turning the effect off and back on restarts it on every pickup.
            linggan_eff.SetActive(false);
            linggan_eff.SetActive(true);
        }
        else if (currState == HeadState.diamond)
        {
            pickDiamond();
            var pop = UIManager.showPopUp("ZhuanPanResultRandom", true).GetComponent<ZhuanResultRandom>();
            var item = rewarditemData.getItem(2001);
            pop.init(item);
        }
    }
    private void pickDiamond()
    {
        deleteDiamond();
        if(ES3.KeyExists("guild_click_diamond_finished") == false)
        {
            ES3.Save("guild_click_diamond_finished" , 1);
            GuildManager.S.finishGuildDiamond();
        }
    }

    private void pickLinGan()
    {
        // Both pending timers are cancelled first so that neither auto pickup nor expiry fires
        // after a manual pickup.
        CancelInvoke("pickLinGan");
        CancelInvoke("deleteLingGan");
        GameManager.total_linggan_in_scene = GameManager.total_linggan_in_scene - 1;

        // The head's world position is converted to UI coordinates so the flying linggan starts
        // from above this customer.
        Vector2 pos = GameObjectTool.world2ugui(transform);


        Eee.Invoke(UIEvent.show_fly_linggan, pos);   //领悟灵感引导

        if (ES3.KeyExists("guild_click_linggan_dengpao_finished") == false)
        {
            ES3.Save("guild_click_linggan_dengpao_finished" , 1);
            GuildManager.S.finishGuildLingGan();
        }
        showHeadByState(HeadState.empty);

        // A forced video ad is shown only when the linggan was picked up without auto pickup.
        if (!GameManager.isAutoGetLinGan)
            KForceAD.S.showForceVideoAD();
    }

    private void OnDestroy()
    {
        // 人被移除时 交还头上的灵感/钻石
        if (currState == HeadState.linggan)
        {
            deleteLingGan();
        }
        else if (currState == HeadState.diamond)
        {
            deleteDiamond();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (currState != HeadState.empty)
        {
            // The bubble is held at a fixed world rotation while visible, whatever way the parent
            // faces.
            transform.eulerAngles = new Vector3(20, 57, 0);
        }
    }

    //每个关卡结束后调用
    public void clean()
    {
        CancelInvoke("deleteLingGan");
    }
}
