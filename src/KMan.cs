/*
 * Spawns, upgrades and removes the kitchen's characters. showMan sets the spawn interval and runs
 * two coroutines that create cooks and waiters from GameManager.upmanData rows of [level, count],
 * one every born_jiange seconds. Cooks are kept in allcooker and waiters in allwaiter, and
 * updateCook, updateWaiter and clean walk these lists. The object from addGongRen joins neither
 * list. Cooks from addCookLinShi are flagged isLinShi, use the first row's level and their own
 * spawn points, are skipped by updateCook, and leave through cleanLinShiCooker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KMan : KBase
{
    /// <summary>
    /// Counts every cook created by any KMan, temporary ones included, to produce the names chef_1,
    /// chef_2 and so on.
    /// </summary>
    public static int id = 0;
    /// <summary>
    /// Seconds between spawns. showMan overwrites it from the global table.
    /// </summary>
    public float born_jiange = 0.2f;

    public List<Man> allcooker = new List<Man>();
    private List<Man> allwaiter = new List<Man>();
    public void addCookLinShi(int num)
    {
        StartCoroutine(addLinShi(num));
    }
    private IEnumerator addLinShi(int num)
    {
        // Level of the first allcooker row of upmanData, so that row must exist.
        int highest_lv = GameManager.upmanData.allcooker[0][0];
        Debuger.IDebug.Log("来了临时工:", num);
        for (int i = 0; i < num; i++)
        {
            this.addCook(highest_lv, true).setLinShiCookTimes();
            yield return new WaitForSeconds(born_jiange);
        }
        yield return null;
    }

    /// <summary>
    /// Removes only the first list entry that is this exact object, after calling its clean. An
    /// object not in the list is left alone.
    /// </summary>
    public void cleanLinShiCooker(Man man)
    {
        for (int i = 0; i < allcooker.Count; i++)
        {
            if (allcooker[i] == man)
            {
                Debuger.IDebug.Log("+++++++清除这个临时弓", i, man);
                man.clean();
                allcooker.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the new Man so callers can configure it further, as addLinShi does.
    /// </summary>
    public Man addCook(int lv, bool islinshi = false)
    {
        Debuger.IDebug.Log("增加一个厨师等级=", lv);
        GameObject go_man = AssetManager.LoadAssetInRoot("prefabs/man/man");
        go_man.transform.SetParent(this.go);

        Vector2Int bornPos;
        if (islinshi)
        {
            bornPos = getLinShiBornPos();
        }
        else
        {
            bornPos = getBornPos();
        }
        Debuger.IDebug.LogWarning("出身点", bornPos);
        go_man.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        // Spawn rows are [a, b] and the world position swaps them, so row [3, 7] places the man at
        // (-7, 0, -3).
        go_man.transform.position = new Vector3(-bornPos.y, 0f, -bornPos.x);

        GameObject bodyPrefab = AssetManager.LoadAsset("upman/cook/chef_zong");
        bodyPrefab.transform.SetParent(go_man.transform);
        bodyPrefab.transform.localPosition = new Vector3(0f, 0f, 0f);
        bodyPrefab.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        Man man = go_man.AddComponent<Man>();
        man.isLinShi = islinshi;
        // Art level comes from manlvData row 1000 + lv, for example 1003 at level 3. Temporary
        // cooks store it but wear the chef_linshi skin.
        man.artlv = xls.manlvData.getItem(1000 + lv).res;
        if (islinshi)
        {
            showBodyByName(bodyPrefab, "chef_linshi");
        }
        else
        {
            showBodyByName(bodyPrefab, "chef_" + man.artlv);
        }
        bodyPrefab.name = "body";
        man.body = bodyPrefab;
        man.init(lv, true);
        allcooker.Add(man);
        KMan.id++;
        go_man.name = "chef_" + KMan.id;
        man.setBornPos(bornPos.y, bornPos.x);
        // Applied again after init and setBornPos so the object ends at the spawn point.
        go_man.transform.position = new Vector3(-bornPos.y, 0f, -bornPos.x);
        return man;
    }

    public Man getRandomCooker()
    {
        if (allcooker.Count > 0)
        {
            // Temporary cooks are included, and Random.Range with ints excludes the upper bound.
            return allcooker[UnityEngine.Random.Range(0, allcooker.Count)];
        }
        return null;
    }

    /// <summary>
    /// Upgrades only the first regular cook at lv per call. The skin changes only when the new art
    /// level differs from the current one.
    /// </summary>
    public void updateCook(int lv)
    {
        for (int a = 0; a < allcooker.Count; a++)
        {
            if (allcooker[a].lv == lv && !allcooker[a].isLinShi)
            {
                allcooker[a].lv = lv + 1;
                int newartlv = xls.manlvData.getItem(1000 + lv + 1).res;
                Debuger.IDebug.Log("升级一个厨师 等级===", lv + 1);
                if (newartlv != allcooker[a].artlv)
                {
                    Debuger.IDebug.Log("升级一个厨师 art===", newartlv);
                    allcooker[a].artlv = newartlv;
                    showBodyByName(allcooker[a].body, "chef_" + newartlv);
                }
                allcooker[a].showUpgradeEff();
                break;
            }
        }
    }

    public void addWaiter(int lv)
    {
        Debuger.IDebug.Log("增加一个服务员等级=", lv);
        GameObject go_man = AssetManager.LoadAssetInRoot("prefabs/man/man");
        go_man.transform.SetParent(this.go);
        go_man.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        Vector2Int bornPos = getBornPosWaiter();
        go_man.transform.position = new Vector3(-bornPos.y, 0f, -bornPos.x);
        GameObject bodyPrefab = AssetManager.LoadAsset("upman/cook/waiter_zong");
        bodyPrefab.transform.SetParent(go_man.transform);
        bodyPrefab.transform.localPosition = new Vector3(0f, 0f, 0f);
        bodyPrefab.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        bodyPrefab.name = "body";
        Man man = go_man.AddComponent<Man>();
        // Waiter art comes from manlvData row 2000 + lv.
        man.artlv = xls.manlvData.getItem(2000 + lv).res;
        showBodyByName(bodyPrefab, "waiter_" + man.artlv);
        man.body = bodyPrefab;
        man.init(lv, false);
        allwaiter.Add(man);
    }

    /// <summary>
    /// Spawns one GongRen at the world origin with the chef_1 skin. It is kept in neither list, so
    /// clean does not reach it.
    /// </summary>
    public void addGongRen()
    {
        GameObject go_man = AssetManager.LoadAssetInRoot("prefabs/man/man");
        go_man.transform.parent = this.go;
        Vector2Int bornPos = new Vector2Int(0, 0);
        go_man.transform.position = new Vector3(-bornPos.y, 0f, -bornPos.x);
        GameObject bodyPrefab = AssetManager.LoadAsset("upman/cook/gongren");
        bodyPrefab.transform.parent = go_man.transform;
        bodyPrefab.transform.localPosition = new Vector3(0f, 0f, 0f);
        bodyPrefab.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        bodyPrefab.name = "body";
        GongRen man = go_man.AddComponent<GongRen>();
        showBodyByName(bodyPrefab, "chef_1");
        man.body = bodyPrefab;
        man.init();
    }

    /// <summary>
    /// Like updateCook, upgrades one waiter per call, but without the temporary check.
    /// </summary>
    public void updateWaiter(int lv)
    {
        for (int a = 0; a < allwaiter.Count; a++)
        {
            if (allwaiter[a].lv == lv)
            {
                Debuger.IDebug.Log("升级一个服务员 等级===", lv + 1);
                allwaiter[a].lv = lv + 1;
                int newartlv = xls.manlvData.getItem(2000 + lv + 1).res;
                if (newartlv != allwaiter[a].artlv)
                {
                    allwaiter[a].artlv = newartlv;
                    showBodyByName(allwaiter[a].body, "waiter_" + newartlv);
                }
                allwaiter[a].showUpgradeEff();
                break;
            }
        }
    }
    //获取art
    private int getManArtByLv(int lv, int globalid)
    {
        // Returns the 1-based position of the first threshold at or above lv, or the count when lv
        // exceeds them all. Thresholds [5, 10, 20] give 2 for level 7 and 3 for level 25, and an
        // empty list gives 0.
        List<int> artarr = xls.globalData.getItem(globalid).valuearr;
        for (int i = 0; i < artarr.Count; i++)
        {
            if (lv <= artarr[i])
            {
                return i + 1;
            }
        }
        return artarr.Count;
    }

    //换外观
    private void showBodyByName(GameObject body, string name)
    {
        // The body must have an allskins child. Every skin whose name is not an exact match is
        // hidden, so an unknown name hides them all.
        Transform _allskins = body.transform.Find("allskins");
        for (int i = 0; i < _allskins.childCount; i++)
        {
            Transform tran = _allskins.GetChild(i);
            tran.gameObject.SetActive(tran.gameObject.name == name);
        }
    }
    public void showMan()
    {
        // The table value is scaled by 0.001, so 200 gives 0.2. Cooks and waiters then spawn in
        // parallel coroutines.
        this.born_jiange = xls.globalData.getItem(16).value* 0.001f;
        StartCoroutine(showManAsync());
        StartCoroutine(showWaiterAsync());
    }
    private IEnumerator showManAsync()
    {
        xls.upmanData data = GameManager.upmanData;
        if (data != null)
        {
            for (int i = 0; i < data.allcooker.Count; i++)
            {
                int lv = data.allcooker[i][0];
                int num = data.allcooker[i][1];
                for (int j = 0; j < num; j++)
                {
                    addCook(lv, false);
                    yield return new WaitForSeconds(born_jiange);
                }
                yield return null;
            }
        }
        yield return null;
    }
    private IEnumerator showWaiterAsync()
    {
        xls.upmanData data = GameManager.upmanData;
        if (data != null)
        {
            for (int i = 0; i < data.waiter.Count; i++)
            {
                int lv = data.waiter[i][0];
                int num = data.waiter[i][1];
                for (int j = 0; j < num; j++)
                {
                    addWaiter(lv);
                    yield return new WaitForSeconds(born_jiange);
                }
                yield return null;
            }
        }
        yield return null;
    }
    private Vector2Int getBornPos()
    {
        // Picks a random row from kitchenData.cscsXY, so the list must not be empty.
        int rnd = UnityEngine.Random.Range(0, GameManager.kitchenData.cscsXY.Count);
        return new Vector2Int(GameManager.kitchenData.cscsXY[rnd][0], GameManager.kitchenData.cscsXY[rnd][1]);
    }

    private Vector2Int getLinShiBornPos()
    {
        int rnd = UnityEngine.Random.Range(0, GameManager.kitchenData.lsgXY.Count);
        return new Vector2Int(GameManager.kitchenData.lsgXY[rnd][0], GameManager.kitchenData.lsgXY[rnd][1]);
    }

    private Vector2Int getBornPosWaiter()
    {
        int rnd = UnityEngine.Random.Range(0, GameManager.kitchenData.fwycsXY.Count);
        return new Vector2Int(GameManager.kitchenData.fwycsXY[rnd][0], GameManager.kitchenData.fwycsXY[rnd][1]);
    }

    /// <summary>
    /// Returns random coordinates with x below mapx and y below mapz, without reading the grid.
    /// </summary>
    private Vector2Int getEmptyPos()
    {
        int j = UnityEngine.Random.Range(0, GameManager.mapx);
        int i = UnityEngine.Random.Range(0, GameManager.mapz);
        return new Vector2Int(j, i);
    }
    /// <summary>
    /// Cleans every cook and waiter, temporary cooks included, and replaces both lists. It then
    /// stops spawning coroutines that are still running, so no new man appears after clean.
    /// </summary>
    public override void clean()
    {
        for (int i = 0; i < allcooker.Count; i++)
        {
            allcooker[i].clean();
        }
        allcooker = new List<Man>();
        for (int i = 0; i < allwaiter.Count; i++)
        {
            allwaiter[i].clean();
        }
        allwaiter = new List<Man>();
        StopAllCoroutines();
    }
}
