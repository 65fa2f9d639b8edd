/*
 * Drives one kitchen worker as a state machine over shared desks and queues. A cook cycles cutting
 * desk (type 1), stove (type 2) and serving desk (type 3), choosing the next type from what is in
 * hand; a waiter takes a dish from a type 3 desk, walks to a random delivery point and cashes its
 * gold. startWork takes a free desk or joins a KPaiDui queue, moveTo starts pathfinding, Update
 * notices arrival and runs action timers, and manReached dispatches on state to the next step,
 * which usually ends by calling startWork again. Global events change speed, pause movement and
 * re-search paths, and clean unsubscribes them.
 */
using System.Collections.Generic;
using Debuger;
using Pathfinding;
using UnityEngine;
using xls;

/// <summary>
/// 厨师 / 服务员 (挂在 prefabs/man/man 上)
/// 厨师: 切菜台(1) -> 灶台(2) -> 出菜台(3) 循环; 服务员: 出菜台(3) -> 送达点 收钱
/// 没有空台子就通过 KPaiDui 排队
/// </summary>
public class Man : MonoBehaviour
{
    // 引导中 所有人停止移动
    public static bool isInGuild = false;

    /// <summary>
    /// Level key into manlvData: a cook reads id 1000 + lv, a waiter 2000 + lv.
    /// </summary>
    public int lv;
    public int artlv;
    /// <summary>
    /// Must be set before init, because init subscribes to the time-over event only when this is
    /// true.
    /// </summary>
    public bool isLinShi;
    public GameObject body;
    public ManHead manHead;

    bool isCook;
    ManState state;
    /// <summary>
    /// What is carried decides both the next desk type in startWork and which run or stand
    /// animation plays.
    /// </summary>
    FoodInHand inhand;
    IAstarAI ai;
    Animator ani;
    Transform tr_pan;
    GameObject go_inhand;
    GameObject eff_upgrade;

    // 走路速度 (格/秒), 乘以 GameManager.manspd
    float spd = 3f;
    bool isMoving;
    /// <summary>
    /// Seconds left in the current cut or stir; Update counts it down scaled by GameManager.manspd.
    /// </summary>
    float actTime;
    /// <summary>
    /// Grid cell a leaving temporary worker walks back to.
    /// </summary>
    Vector2Int bornPos;
    /// <summary>
    /// Dishes left before a temporary worker leaves; decremented in putdownFood.
    /// </summary>
    int cookTimes;
    // 临时工 buff 时间到, 做完手上的切菜/炒菜再走
    bool isTimeOver;

    // 当前使用的台子, 当前的菜
    Desk desk;
    foodeatData foodeat;
    /// <summary>
    /// Desk payouts recorded when cutting and stirring finish, later handed to the serving desk in
    /// putdownFood.
    /// </summary>
    System.Numerics.BigInteger qieGold;
    System.Numerics.BigInteger shaoGold;
    /// <summary>
    /// A waiter's payout, computed at pickup in takeFood and paid on arrival in sellFood.
    /// </summary>
    System.Numerics.BigInteger gold;

    /// <summary>
    /// Indexed by foodeat.pot; each entry is the first of three consecutive ManActState values
    /// picked at random in startShao.
    /// </summary>
    static ManActState[] potActs = new ManActState[] { ManActState.stand, ManActState.ping1, ManActState.jiang1, ManActState.tang1, ManActState.zheng1 };

    /// <summary>
    /// Components are fetched and events subscribed before spdChanged and startWork, because both
    /// use ai and ani and startWork can start moving at once.
    /// </summary>
    public void init(int _lv, bool _isCook)
    {
        lv = _lv;
        isCook = _isCook;
        ai = GetComponent<IAstarAI>();
        ai.canSearch = false;
        ani = body.GetComponent<Animator>();
        // Carried food objects are parented to this bone so they follow the hand.
        tr_pan = body.transform.Find("Dummy001/Bone001/Bone002/Bone003/Dummy002/Bone008/pan");
        manHead = transform.Find("head").GetComponent<ManHead>();
        inhand = FoodInHand.empty;
        state = ManState.born;

        Eee.on(KEvent.man_spd_changed, spdChanged);
        Eee.on(KEvent.man_stop_move, stopMove);
        Eee.on(KEvent.man_start_move, startMove);
        Eee.on(KEvent.new_one_desk_refind_path, refindPath);
        if (isLinShi)
        {
            Eee.on(UIEvent.linshi_cooker_timeover, linshiTimeOver);
        }
        spdChanged();
        // A worker spawned during the guide starts halted like the others.
        ai.isStopped = isInGuild;
        startWork();
    }

    public void setBornPos(int i, int j)
    {
        bornPos = new Vector2Int(i, j);
    }

    // 临时工做完几道菜就走
    public void setLinShiCookTimes()
    {
        cookTimes = globalData.getItem(7).value;
        IDebug.Log("临时工做菜次数", cookTimes);
    }

    /// <summary>
    /// 去做下一步: 找空台子, 没有就排队 (KPaiDui 轮到时也调用这里)
    /// </summary>
    public void startWork()
    {
        if (isTimeOver)
        {
            leave();
            return;
        }
        Vector3 p = transform.localPosition;
        if (!isCook)
        {
            // Waiters look for a type 3 desk that holds a dish; with none they wait in queue 4.
            desk = KDesk.findFoodDeskByType(3, p.x, p.z);
            if (desk != null)
            {
                // Locked while this waiter walks to it; takeFood unlocks it.
                desk.setLocked(true);
                state = ManState.moving_shang;
                moveTo(desk.waiterPos);
            }
            else
            {
                state = ManState.waiting_shang;
                paidui(4);
            }
            return;
        }

        // Empty hand needs a cutting desk (1), cut ingredients a stove (2), a finished pan a
        // serving desk (3); e.g. inhand == ori gives type 2.
        int type = inhand == FoodInHand.empty ? 1 : (inhand == FoodInHand.ori ? 2 : 3);
        desk = KDesk.findEmptyDeskByType(type, p.x, p.z);
        if (desk == null)
        {
            state = type == 1 ? ManState.waiting_qie : (type == 2 ? ManState.waiting_shao : ManState.waiting_song);
            paidui(type);
            return;
        }
        if (type == 3)
        {
            // 出菜台空着表示没菜, 用锁占住
            desk.setLocked(true);
            state = ManState.moving_song;
        }
        else
        {
            // Marks a cutting desk or stove as taken while this cook walks to it and works there.
            desk.setNotEmpty();
            state = type == 1 ? ManState.moving_qie : ManState.moving_shao;
            if (type == 1)
            {
                // A new random dish is chosen only at the start of a cycle; later steps reuse
                // foodeat.
                foodeat = foodeatData.getItem(GameManager.getRandomFoodId());
            }
        }
        moveTo(desk.standPos);
    }

    // 排队, 走到队伍里的位置
    void paidui(int type)
    {
        List<int> pos = KPaiDui.startPaiDui(type, this);
        if (pos != null)
        {
            goNextPos(pos);
        }
    }

    // 队伍往前走
    public void goNextPos(List<int> pos)
    {
        // The list is read as [row, column], so [2, 5] becomes Vector2Int(5, 2), which moveTo
        // turns into destination (-5, 0, -2).
        moveTo(new Vector2Int(pos[1], pos[0]));
    }

    void moveTo(Vector2Int ij)
    {
        isMoving = true;
        playRun();
        // Grid cells map to world space with both axes negated.
        ai.destination = new Vector3(-ij.x, 0, -ij.y);
        ai.SearchPath();
    }

    void Update()
    {
        if (isInGuild)
        {
            return;
        }
        if (isMoving)
        {
            // Arrival is handled once: isMoving is cleared before manReached, which may start a
            // new move.
            if (ai.reachedDestination)
            {
                isMoving = false;
                manReached();
            }
        }
        else if (state == ManState.action_qie || state == ManState.action_shao)
        {
            // Example: timeqie 2000 ms gives actTime 2 s; with manspd 2 it ends after about 1 real
            // second.
            actTime -= Time.deltaTime * GameManager.manspd;
            if (actTime <= 0)
            {
                if (state == ManState.action_qie)
                {
                    qieOver();
                }
                else
                {
                    shaoOver();
                }
            }
        }
    }

    /// <summary>
    /// States not listed, such as the waiting_* states after reaching a queue slot, just play the
    /// stand animation.
    /// </summary>
    void manReached()
    {
        switch (state)
        {
            case ManState.moving_qie:
                startQie();
                break;
            case ManState.moving_shao:
                startShao();
                break;
            case ManState.moving_song:
                putdownFood();
                break;
            case ManState.moving_shang:
                takeFood();
                break;
            case ManState.action_xia:
                sellFood();
                break;
            case ManState.action_linshi_leave:
                Eee.Invoke(UIEvent.linshi_cooker_leave, this);
                break;
            default:
                // 排队中 站着等
                playStand();
                break;
        }
    }

    // 切菜
    void startQie()
    {
        state = ManState.action_qie;
        faceTo(desk.transform);
        desk.loadFoodOri(foodeat.cailiao);
        desk.playQieAni();
        // Random.Range over ints excludes 3, so this picks one of qie1 and the two values after
        // it.
        playAct(ManActState.qie1 + Random.Range(0, 3));
        // Table times are milliseconds; actTime is in seconds.
        actTime = foodeat.timeqie * 0.001f;
    }

    void qieOver()
    {
        desk.stopQieAni();
        desk.unloadFood();
        qieGold = GameManager.getBigInt(desk.desklvData.price, desk.desklvData.unitP);
        hold(AssetManager.LoadAsset("upfood/after/oricut_" + foodeat.cailiaoCut), FoodInHand.ori);
        // The field is cleared before the desk is released and before startWork assigns the next
        // desk.
        Desk d = desk;
        desk = null;
        d.setDeskEmpty();
        startWork();
    }

    // 炒菜
    void startShao()
    {
        state = ManState.action_shao;
        faceTo(desk.transform);
        // The cut ingredient in hand is destroyed; the pot model loaded onto the desk shows the
        // food now.
        dropHand();
        desk.loadPot(foodeat, foodeat.cailiaoCut);
        desk.playDianChao();
        // Example: pot 2 selects jiang1, then adds 0 to 2 for a variant.
        playAct(potActs[foodeat.pot] + Random.Range(0, 3));
        actTime = foodeat.timeshao * 0.001f;
    }

    void shaoOver()
    {
        desk.playDianStoped();
        desk.unloadPot();
        shaoGold = GameManager.getBigInt(desk.desklvData.price, desk.desklvData.unitP);
        hold(AssetManager.LoadAsset("foodeat/cook_" + foodeat.res), FoodInHand.pan);
        Desk d = desk;
        desk = null;
        d.setDeskEmpty();
        startWork();
    }

    // 菜放到出菜台上
    void putdownFood()
    {
        state = ManState.action_song;
        Desk d = desk;
        desk = null;
        // The cook's own level payout, stored on the desk for the waiter's gold formula.
        manlvData data = manlvData.getItem(1000 + lv);
        d.setLocked(false);
        d.setThreeDeskGold(qieGold, shaoGold);
        d.setFoodEat(foodeat);
        d.setChefGold(GameManager.getBigInt(data.price, data.unitP));
        GameObject food = go_inhand;
        go_inhand = null;
        inhand = FoodInHand.empty;
        d.putdownFoodeat(food);

        // 完美菜品
        if (Random.Range(0, 100) < globalData.getItem(6).value)
        {
            // Reached with chance value / 100 of global item 6: value 15 gives 15%, since
            // Random.Range(0, 100) yields 0 to 99.
            IDebug.Log("完美菜品", foodeat.id);
            d.showWanMei();
            GameManager.km.addPFoodHeartByID(foodeat.id);
        }

        if (isLinShi)
        {
            // Counts delivered dishes only; the worker leaves right after the last one instead of
            // starting another cycle.
            cookTimes--;
            if (cookTimes <= 0)
            {
                leave();
                return;
            }
        }
        startWork();
    }

    // 服务员从出菜台端走菜
    void takeFood()
    {
        state = ManState.action_shang;
        Desk d = desk;
        desk = null;
        // The dish object moves from desk to hand, so the desk reference is cleared.
        GameObject food = d.go_foodeat;
        d.go_foodeat = null;
        hold(food, FoodInHand.pan);
        foodeat = d.foodeat;
        manlvData data = manlvData.getItem(2000 + lv);
        System.Numerics.BigInteger upfoodGold = GameManager.getBigInt(GameManager.upfoodData.price, GameManager.upfoodData.unitP);
        // Combines desk, dish, counter, cook and waiter payouts into the gold this delivery will
        // pay.
        gold = Gongshi.foodToGold(d.threeDeskGold, d.foodEatGold, upfoodGold, d.chefGold, GameManager.getBigInt(data.price, data.unitP));
        d.showGoldEff();
        d.setLocked(false);
        d.setDeskEmpty();

        // action_xia makes manReached call sellFood when the delivery point is reached.
        state = ManState.action_xia;
        List<List<int>> songda = GameManager.kitchenData.songdaXY;
        goNextPos(songda[Random.Range(0, songda.Count)]);
    }

    // 送达 收钱
    void sellFood()
    {
        // Pays the gold fixed at pickup, even if levels changed on the way.
        GameManager.sellFoodAndGetGold(gold);
        GameManager.sellFoodAndGetExp(foodeat.exp);
        GameManager.lastGoldBigStr = StringUtil.getValidString(gold);
        Eee.Invoke(UIEvent.show_fly_gold_txt, GameObjectTool.world2ugui(transform));
        // The delivered dish object is destroyed and the hand emptied before looking for the next
        // dish.
        dropHand();
        startWork();
    }

    void hold(GameObject go, FoodInHand what)
    {
        go_inhand = go;
        inhand = what;
        if (go != null)
        {
            // Reset to the bone's origin and rotation so every carried item sits the same way.
            go.transform.SetParent(tr_pan);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    void dropHand()
    {
        if (go_inhand != null)
        {
            Destroy(go_inhand);
            go_inhand = null;
        }
        inhand = FoodInHand.empty;
    }

    // 面向台子
    void faceTo(Transform tr)
    {
        Vector3 d = tr.position - transform.position;
        float y;
        // Turns to the dominant axis only: offset (3, 0, -1) gives |x| > |z| and x > 0, so y = 90.
        if (Mathf.Abs(d.x) > Mathf.Abs(d.z))
        {
            y = d.x > 0 ? 90 : 270;
        }
        else
        {
            y = d.z > 0 ? 0 : 180;
        }
        transform.localEulerAngles = new Vector3(0, y, 0);
    }

    void playAct(ManActState act)
    {
        // The enum name is used as the Animator state name, so states must be named exactly like
        // ManActState members.
        ani.CrossFade(act.ToString(), 0.2f);
    }

    void playRun()
    {
        playAct(inhand == FoodInHand.ori ? ManActState.run_duan : (inhand == FoodInHand.pan ? ManActState.run_duanpan : ManActState.run));
    }

    void playStand()
    {
        playAct(inhand == FoodInHand.ori ? ManActState.stand_duan : (inhand == FoodInHand.pan ? ManActState.stand_duanpan : ManActState.stand));
    }

    // 临时工 buff 时间到
    void linshiTimeOver(EventData ed = null)
    {
        isTimeOver = true;
        // During cutting or stirring only the flag is set; qieOver or shaoOver then calls
        // startWork, which sees isTimeOver and calls leave.
        if (state != ManState.action_linshi_leave && state != ManState.action_qie && state != ManState.action_shao)
        {
            leave();
        }
    }

    // 临时工离开: 出队, 放开占用的台子, 走回出生点
    void leave()
    {
        IDebug.Log("临时工离开", name);
        // Removed from every queue list, since it may be waiting in any of them.
        for (int i = 0; i < KPaiDui.paidui_list.Count; i++)
        {
            KPaiDui.paidui_list[i].Remove(this);
        }
        if (desk != null)
        {
            // 切菜/炒菜做完才走, 这里的台子还空着: 放开, 排队的人接着用
            desk.setLocked(false);
            desk.setDeskEmpty();
            desk = null;
        }
        dropHand();
        state = ManState.action_linshi_leave;
        // State action_linshi_leave makes manReached raise linshi_cooker_leave on arrival.
        moveTo(bornPos);
    }

    public void showUpgradeEff()
    {
        manHead.showHeadByState(HeadState.lvup);
        if (eff_upgrade == null)
        {
            eff_upgrade = AssetManager.LoadAsset("effects/prefab/upgrade_wujian");
            eff_upgrade.transform.SetParent(transform);
            eff_upgrade.transform.localPosition = new Vector3(0, 0, 0);
            eff_upgrade.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            // Toggling the reused effect off and on restarts it.
            eff_upgrade.SetActive(false);
            eff_upgrade.SetActive(true);
        }
    }

    void spdChanged(EventData ed = null)
    {
        // Walking speed is 3 cells per second times the global multiplier; the animation speed
        // follows the same multiplier.
        ai.maxSpeed = spd * GameManager.manspd;
        ani.speed = GameManager.manspd;
    }

    void stopMove(EventData ed = null)
    {
        ai.isStopped = true;
        // The run animation is swapped for standing only while a move is pending; working
        // animations are left alone.
        if (isMoving)
        {
            playStand();
        }
    }

    void startMove(EventData ed = null)
    {
        ai.isStopped = false;
        if (isMoving)
        {
            playRun();
        }
    }

    void refindPath(EventData ed = null)
    {
        // Only workers still walking search again; a finished path would not change anything.
        if (isMoving)
        {
            ai.SearchPath();
        }
    }

    public void clean()
    {
        Eee.off(KEvent.man_spd_changed, spdChanged);
        Eee.off(KEvent.man_stop_move, stopMove);
        Eee.off(KEvent.man_start_move, startMove);
        Eee.off(KEvent.new_one_desk_refind_path, refindPath);
        Eee.off(UIEvent.linshi_cooker_timeover, linshiTimeOver);
        isMoving = false;
        ai.isStopped = true;
        // Events are removed first so no handler runs on the destroyed object.
        Destroy(gameObject);
    }
}
