/*
 * Drives one kitchen station in the scene. init places it on the grid, picks its level row and the
 * standing and waiter cells, then announces it with KEvent.new_desk. Cooking runs as a chain of
 * calls anchored on tr_dian: type 1 desks cut food on a knife, while type 2 desks load a pot, drop
 * cut food into it over timed steps and keep it bobbing until unloadPot. isEmpty records whether a
 * finished dish sits on the desk, and KDesk's finders read it. updateLv swaps the model under
 * deskart, and showOrHideFire depends on that model.
 */
using System.Numerics;
using DG.Tweening;
using Pathfinding;
using UnityEngine;
using Debuger;
using xls;
using Vector3 = UnityEngine.Vector3;

public class Desk : MonoBehaviour
{
    /// <summary>
    /// Made false by setNotEmpty (called from putdownFoodeat) and true again by init and
    /// setDeskEmpty.
    /// </summary>
    public bool isEmpty = true;

    // 设备等级
    public int desklv;
    /// <summary>
    /// When true, KDesk's finders skip this desk whether or not it is empty.
    /// </summary>
    public bool isLock;
    public int type;
    public int angle;
    public int posi;
    public int posj;
    public foodeatData foodeat;
    public Vector2Int standPos;
    public Vector2Int waiterPos;

    public GameObject go_gold;
    public GameObject go_food;
    // 要吃的食物
    public GameObject go_foodeat;
    public GameObject go_knife;
    public GameObject go_qie_eff;
    public Transform tr_dian;
    public Transform tr_dianfirst;
    public Transform tr_fall;

    public Transform deskart;
    public GameObject go_pot;
    GameObject go_inpotfood;
    GameObject go_fall;

    // 设备升级特效
    GameObject eff_upgrade;

    // 万贯特效
    GameObject eff_wanmei;
    Animator ani_dian;

    public desklvData desklvData;

    /// <summary>
    /// Built by setThreeDeskGold; foodEatGold and chefGold are filled by their own setters and are
    /// not combined in this class.
    /// </summary>
    public BigInteger threeDeskGold = 0;
    public BigInteger foodEatGold = 0;
    public BigInteger chefGold = 0;

    /// <summary>
    /// Order matters here. posi, posj and angle must be set before getStandPos and getWaiterPos
    /// read them. tr_dian must be found before its Animator is read and before showKnife parents
    /// the knife to it. The level row key is type * 1000 + desklv, so type 2 at level 3 reads row
    /// 2003. Only type 2 desks get tr_fall, which the pot chain needs.
    /// </summary>
    public void init(int i,int j,int _type,int _desklv,int _angle)
    {
        posi = i;
        posj = j;
        type = _type;
        desklv = _desklv;
        angle = _angle;
        desklvData = desklvData.getItem(type * 1000 + desklv);
        tr_dian = transform.Find("dian/dian");
        tr_dianfirst = transform.Find("dian");
        deskart = transform.Find("deskart");
        ani_dian = tr_dian.GetComponent<Animator>();
        ani_dian.speed = 1;
        isEmpty = true;
        standPos = getStandPos();
        waiterPos = getWaiterPos();
        if (type == 1)
        {
            showKnife();
        }
        else if (type == 2)
        {
            tr_fall = transform.Find("dian/fall");
        }
        Eee.Invoke(KEvent.new_desk, this);
    }

    public void setThreeDeskGold(BigInteger qie_gold, BigInteger shao_gold)
    {
        // Adds the two given amounts to this level's price, which GameManager.getBigInt converts
        // from the price and its unit.
        threeDeskGold = qie_gold + shao_gold + GameManager.getBigInt(desklvData.price, desklvData.unitP);
    }

    public void setFoodEat(foodeatData _foodeat)
    {
        foodeat = _foodeat;
        // foodEatGold is computed only here, from the dish's price and unit.
        foodEatGold = GameManager.getBigInt(foodeat.price, foodeat.unitP);
    }

    public void setChefGold(BigInteger _chefGold)
    {
        chefGold = _chefGold;
    }



    public void playDianChao()
    {
        ani_dian.CrossFade("chao", 0.2f);
    }
    // 锅放回灶台上
    public void potBackDesk()
    {
        // Restores the zero position and 180-degree yaw that loadPot first gives the pot.
        go_pot.transform.SetParent(tr_dian);
        go_pot.transform.localPosition = new Vector3(0, 0, 0);
        go_pot.transform.localEulerAngles = new Vector3(0, 180, 0);
    }

    public void playDianStoped()
    {
        ani_dian.CrossFade("stoped", 0.2f);
    }

    public void playDianAni()
    {
        ani_dian.CrossFade("flying", 0.2f);
    }


    public void playQieAni()
    {
        // stopQieAni reverses both steps: it crossfades to stoped and hides the effect.
        ani_dian.CrossFade("dian_qie", 0.2f);
        loadQieEff();
    }
    public void stopQieAni()
    {
        ani_dian.CrossFade("stoped", 0.2f);
        stopQieEff();
    }

    void stopQieEff()
    {
        if (go_qie_eff != null)
        {
            go_qie_eff.SetActive(false);
        }
    }

    void loadQieEff()
    {
        // The cutting effect is loaded once under tr_dianfirst; after that it is only toggled
        // active.
        if(go_qie_eff == null)
        {
            go_qie_eff = AssetManager.LoadAsset("effects/prefab/qie_eff");
            go_qie_eff.transform.parent = tr_dianfirst;
            go_qie_eff.transform.localPosition = new Vector3(0, 0, 0);
            go_qie_eff.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        go_qie_eff.SetActive(true);
    }
    public void showKnife()
    {
        // Loaded on first use and reused afterwards; init calls this for every type 1 desk.
        if(go_knife == null)
        {
            go_knife = AssetManager.LoadAsset("updesk/dao/knife");
            go_knife.transform.parent = tr_dian;
            go_knife.transform.localPosition = new Vector3(0, 0, 0);
            go_knife.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        go_knife.SetActive(true);
    }
    
    public void hideKnife()
    {
        if(go_knife != null)
        {
            go_knife.SetActive(false);
        }
    }


    /// <summary>
    /// 放置原食物
    /// </summary>
    public void loadFoodOri(int id)
    {
        // Each call loads a new instance and points go_food at it; unloadFood destroys whatever
        // go_food holds.
        go_food = AssetManager.LoadAsset("upfood/before/ori_" + id);
        go_food.transform.parent = tr_dian;
        go_food.transform.localPosition = new Vector3(0, 0, 0);
        go_food.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 放在砧板上的切碎的食物
    /// </summary>
    public void loadFoodCut(int id)
    {
        // Loads only when go_food is empty. If the original food from loadFoodOri is still held,
        // the cut model is not loaded and only the appear animation plays, so unloadFood has to
        // run first.
        if(go_food == null)
        {
            go_food = AssetManager.LoadAsset("upfood/after/oricut_" + id);
            go_food.transform.parent = tr_dian;
            go_food.transform.localPosition = new Vector3(0, 0, 0);
        }
        ani_dian.CrossFade("dian_shiwuchuxian", 0.2f);

    }

    /// <summary>
    /// 放在铲子上切碎的食物
    /// </summary>
    public void loadPot(foodeatData foodeat, int oriid)
    {
        // Starts the pot chain. The flame turns on and the pot loads once, by the name
        // KView.typeGuoNames gives for foodeat.pot. After 0.3 seconds fallCutFood runs, and one
        // second later it calls loadFoodInPot, so the food reaches the pot about 1.3 seconds after
        // this call.
        showOrHideFire(true);
        if (go_pot == null)
        {
            go_pot = AssetManager.LoadAsset("updesk/guo/" + KView.typeGuoNames[foodeat.pot]);
            go_pot.transform.parent = tr_dian;
            go_pot.transform.localPosition = new Vector3(0, 0, 0);
            go_pot.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        vp_Timer.In(0.3f, () =>
        {
            fallCutFood(foodeat, oriid);
        });
    }


    /// <summary>
    /// 放置砧板上的切碎的食物
    /// </summary>
    public void fallCutFood(foodeatData foodeat, int oriid)
    {
        // Runs only while no food is falling, so a second call during the one-second fall does
        // nothing; it needs tr_fall, which init sets only for type 2.
        if (go_fall == null)
        {
            go_fall = AssetManager.LoadAsset("upfood/after/oricut_" + oriid);
            go_fall.transform.parent = tr_fall.transform;
            go_fall.transform.localPosition = new Vector3(0, 0, 0);
            tr_fall.GetComponent<Animator>().CrossFade("flying", 0.2f);
            vp_Timer.In(1, () =>
            {
                loadFoodInPot(foodeat);
            });
        }
    }


    /// <summary>
    /// 锅中有食材
    /// </summary>
    public void loadFoodInPot(foodeatData foodeat)
    {
        // Destroying the falling copy and clearing go_fall lets the next fallCutFood run.
        GameObject.Destroy(go_fall);
        go_fall = null;

        // The in-pot model is loaded once per pot and parented to it; only pot type 1 makes it
        // bob.
        if (go_inpotfood == null)
        {
            go_inpotfood = AssetManager.LoadAsset("foodinpot/inpot_" + foodeat.inpot);
            go_inpotfood.transform.parent = go_pot.transform;
            go_inpotfood.transform.localPosition = new Vector3(0, 0, 0);
            if (foodeat.pot == 1)
            {
                MyPingPong(0.05f, -0.05f);
            }
        }
    }

    private void MyPingPong(float from, float to)
    {
        // Tweens local Z to the target over 0.5 seconds, then calls itself with the ends swapped.
        // Started with (0.05, -0.05), the food goes to -0.05, then 0.05, then -0.05 and on without
        // end, until the tween is killed.
        go_inpotfood.transform.DOLocalMoveZ(to, 0.5f).OnComplete(() =>
        {
            MyPingPong(to, from);
        });
    }


    public void showOrHideFire(bool isshow)
    {
        // Only type 2 desks have a flame, and the lookup needs the model that updateLv loads and
        // names desk.
        if (type == 2)
        {
            transform.Find("deskart/desk/flame").gameObject.SetActive(isshow);
        }
    }

    /// <summary>
    /// 把做好的食材放在桌子上
    /// </summary>
    public void putdownFoodeat(GameObject food)
    {
        // The desk takes the dish object as go_foodeat under tr_dian, turned 180 degrees. It marks
        // itself occupied before raising foodeat_on_desk, so listeners already see isEmpty false.
        go_foodeat = food;
        go_foodeat.transform.parent = tr_dian;
        go_foodeat.transform.localPosition = new Vector3(0, 0, 0);
        go_foodeat.transform.localEulerAngles = new Vector3(0, 180, 0);
        ani_dian.CrossFade("dian_shiwuchuxian", 0.1f);
        setNotEmpty();
        Eee.Invoke(KEvent.foodeat_on_desk, this);
    }


    /// <summary>
    /// 卸载锅中的食物及锅
    /// </summary>
    public void unloadPot()
    {
        // Turns the flame off and destroys the pot and its contents, clearing both fields so the
        // next loadPot loads fresh ones.
        showOrHideFire(false);
        if (go_pot)
        {
            GameObject.Destroy(go_pot);
            go_pot = null;
        }

        if (go_inpotfood)
        {
            GameObject.Destroy(go_inpotfood);
            go_inpotfood.transform.DOKill();
            go_inpotfood = null;
        }
    }

    public void unloadFood()
    {
        if (go_food)
        {
            GameObject.Destroy(go_food);
            go_food = null;
        }

    }

    public void setLocked(bool islock)
    {
        isLock = islock;
    }

    public void setDeskEmpty()
    {
        isEmpty = true;
        // Unlike setNotEmpty, freeing the desk raises desk_is_free so listeners learn it can be
        // used.
        Eee.Invoke(KEvent.desk_is_free, this);
    }

    public void setNotEmpty()
    {
        isEmpty = false;
    }

    private Vector2Int getStandPos()
    {
        // Returns the cell next to the desk on the side that angle picks; getWaiterPos returns the
        // cell on the opposite side. At (4,6) with angle 1, the stand cell is (4,5) and the waiter
        // cell (4,7). Any angle other than 1, 2 or 3 takes the last branch.
        if(angle == 1)
        {
            return new Vector2Int(posi, posj - 1);
        }
        else if (angle == 3)
        {
            return new Vector2Int(posi, posj + 1);
        }
        else if (angle == 2)
        {
            return new Vector2Int(posi - 1, posj);
        }
        else
        {
            return new Vector2Int(posi + 1, posj);
        }
    }

    private Vector2Int getWaiterPos()
    {
        if (angle == 1)
        {
            return new Vector2Int(posi, posj + 1);
        }
        else if (angle == 3)
        {
            return new Vector2Int(posi, posj - 1);
        }
        else if (angle == 2)
        {
            return new Vector2Int(posi + 1, posj);
        }
        else
        {
            return new Vector2Int(posi - 1, posj);
        }
    }

    public void showGoldEff()
    {
        // The first call loads the effect half a unit above the desk root; later calls replay it
        // by switching it off and on.
        if(go_gold == null)
        {
            go_gold = AssetManager.LoadAsset("effects/prefab/jinbi");
            go_gold.transform.SetParent(transform);
            go_gold.transform.localPosition = new Vector3(0, 0.5f, 0);
            go_gold.transform.localEulerAngles = new Vector3();
        }
        else
        {
            go_gold.SetActive(false);
            go_gold.SetActive(true);
        }
    }
    /// <summary>
    /// 显示万贯特效
    /// </summary>
    public void showWanMei()
    {
        // Same load-once, toggle-to-replay pattern as showGoldEff, anchored on tr_dian.
        if (eff_wanmei == null)
        {
            eff_wanmei = AssetManager.LoadAsset("effects/prefab/wm_chuxian");
            eff_wanmei.transform.parent = tr_dian;
            eff_wanmei.transform.localPosition = new Vector3(0, 0, 0);
            eff_wanmei.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            eff_wanmei.SetActive(false);
            eff_wanmei.SetActive(true);
        }
    }
    public void showUpgradeEff()
    {
        // Same load-once, toggle-to-replay pattern, anchored on the desk root.
        if (eff_upgrade == null)
        {
            eff_upgrade = AssetManager.LoadAsset("effects/prefab/upgrade_wujian");
            eff_upgrade.transform.SetParent(transform);
            eff_upgrade.transform.localPosition = new Vector3(0, 0, 0);
            eff_upgrade.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            eff_upgrade.SetActive(false);
            eff_upgrade.SetActive(true);
        }
    }

    public void updateLv(int lv)
    {
        // Replaces the model under deskart. The old child named desk is destroyed and the level
        // row is reread with the type * 1000 + level key. The new model loads from KView's folder
        // and base name for this type plus the row's res suffix, then is renamed desk so
        // showOrHideFire and the next updateLv can find it.
        if (deskart.Find("desk") != null)
        {
            Destroy(deskart.Find("desk").gameObject);
        }
        desklv = lv;
        desklvData = desklvData.getItem(type * 1000 + desklv);
        GameObject desk = AssetManager.LoadAsset("updesk/" + KView.typeFolderNames[type] + "/" + KView.deskResNames[type] + desklvData.res);
        desk.transform.parent = deskart;
        desk.transform.localPosition = new Vector3(0, 0, 0);
        desk.transform.localEulerAngles = new Vector3();
        desk.name = "desk";
    }

    public void clean()
    {
        // Destroys the whole desk object, along with every model and effect parented under it.
        GameObject.Destroy(gameObject);
    }
}
