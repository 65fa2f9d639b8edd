/*
 * Builds and queries the desks of the current kitchen. showAllDesks starts a coroutine that
 * rebuilds the static alldesks lists and adds one desk per frame from the allDesk entries (x, z,
 * level) of the updesk row. Each desk's map id and facing come from its tile id in layer 1, and if
 * the prefab has a collider its cell is made unwalkable on the A* grid. The static finders return
 * the nearest unlocked desk of a type that is either free or holds a dish.
 */
using Debuger;
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class KDesk : KBase
{
    public static List<List<Desk>> alldesks;
    public static List<Desk> alldesksong;
    public List<List<Desk>> show_alldesks;

    int curr_kc_id;
    public void showAllDesks()
    {
        curr_kc_id = GameManager.kitchen_id;
        KPaiDui.init();
        StartCoroutine(showAllDesksAsync());
    }

    public IEnumerator showAllDesksAsync()
    {
        // Four lists indexed by desk type, of which showOneDesk fills only 1 to 3. The finders
        // index these lists, and after clean they stay empty until this runs again.
        alldesks = new List<List<Desk>>();
        alldesks.Add(new List<Desk>());
        alldesks.Add(new List<Desk>());
        alldesks.Add(new List<Desk>());
        alldesks.Add(new List<Desk>());

        xls.updeskData data = GameManager.updeskData;
        if (data != null)
        {
            for (int i = 0; i < data.allDesk.Count; i++)
            {
                addDeskByXZLV(data.allDesk[i]);
                // Yielding spreads desk creation over frames, one desk per frame.
                yield return null;
            }
        }

        yield return null;
    }

    /// <summary>
    /// xz-lv
    /// </summary>
    public void updateDeskByXZLV(List<int> xzlv)
    {
        int x = xzlv[0];
        int z = xzlv[1];
        int lv = xzlv[2];

        // Desks are named z_x, which matches showOneDesk's i_j since addDeskByXZLV passes z as i
        // and x as j.
        Desk desk = go.Find(z + "_" + x).gameObject.GetComponent<Desk>();
        desk.updateLv(lv);
        desk.showOrHideFire(true);
        desk.showUpgradeEff();
    }


    /// <summary>
    /// xz-lv
    /// </summary>
    public void addDeskByXZLV(List<int> xzlv)
    {
        int x = xzlv[0];
        int z = xzlv[1];
        int lv = xzlv[2];

        List<int> tmp = GameManager.layers[1].data;
        // Row-major index into layer 1: with mapz 30, x 4 and z 2, p is 64. An id of 0 means no
        // desk.
        int p = z * GameManager.mapz + x;
        int tmpid = tmp[p];
        if (tmpid > 0)
        {
            // Ids come in blocks of 20 whose base is a multiple of 20 plus 1. The base is the map
            // id and the remainder the angle, so 423 gives map id 421 (type 2) and angle 2.
            int posid = tmpid - (tmpid / 20 * 20 + 1);
            int mapid = tmpid / 20 * 20 + 1;
            showOneDesk(mapid, z, x, posid, lv);
        }
    }

    public void addDeskTest(int i, int j)
    {
        showOneDesk(401, i, j, 0, 1);
    }

    void showOneDesk(int mapid, int i, int j, int angle, int desklv)
    {
        // Any map id other than 421 or 441 yields type 1.
        int type = 1;
        if (mapid == 401)
        {
            type = 1;
        }
        if (mapid == 421)
        {
            type = 2;
        }
        if (mapid == 441)
        {
            type = 3;
        }

        GameObject desk = AssetManager.LoadAssetInRoot("prefabs/desk/desk");
        desk.transform.SetParent(go);
        desk.name = i + "_" + j;
        desk.transform.localPosition = new Vector3(-i, 0, -j);
        // Each angle step turns the desk 90 degrees from a base of 90, so angle 2 faces 270.
        desk.transform.localEulerAngles = new Vector3(0, (angle * 90) + 90, 0);

        Desk desked = desk.AddComponent<Desk>();
        alldesks[type].Add(desked);
        desked.init(i, j, type, desklv, angle);
        desked.updateLv(desklv);
        desked.showOrHideFire(false);

        // Only a prefab with a collider blocks its grid node and asks for paths to be refound.
        if (desk.GetComponent<Collider>())
        {
            setwalkable(i, j, false);
            Eee.Invoke(KEvent.new_one_desk_refind_path);
        }
    }

    void setwalkable(int x, int z, bool can)
    {
        // The node change is queued as an A* work item, so the graph is edited when the
        // pathfinding system allows updates rather than immediately.
        AstarPath.active.AddWorkItem(new AstarWorkItem((ctx) =>
        {
            AstarPath.active.data.gridGraph.GetNode(x, z).Walkable = can;
        }));
    }


    public static Desk findEmptyDeskByType(int type,float x, float z)
    {
        // Picks the free, unlocked desk of the type with the smallest squared x/z distance in the
        // desks' local space. Only distances under 10000 count, ties keep the earlier desk, and
        // null comes back when nothing qualifies. findFoodDeskByType does the same for desks
        // holding a dish.
        float emin = 10000;
        int bestDeskID = -1;
        List<Desk> ds = alldesks[type];
        for (int i = 0; i < ds.Count; i++)
        {
            if (ds[i].isEmpty && !ds[i].isLock)
            {
                Vector3 vect = ds[i].transform.localPosition;
                float dis = (vect.x - x) * (vect.x - x) + (vect.z - z) * (vect.z - z);
                if (dis < emin)
                {
                    emin = dis;
                    bestDeskID = i;
                }
            }
        }
        if (bestDeskID >= 0)
        {
            return ds[bestDeskID];
        }
        return null;
    }

    public static Desk findFoodDeskByType(int type, float x, float z)
    {
        float emin = 10000;
        int bestDeskID = -1;
        List<Desk> ds = alldesks[type];
        for (int i = 0; i < ds.Count; i++)
        {
            if (!ds[i].isEmpty && !ds[i].isLock)
            {
                Vector3 vect = ds[i].transform.localPosition;
                float dis = (vect.x - x) * (vect.x - x) + (vect.z - z) * (vect.z - z);
                if (dis < emin)
                {
                    emin = dis;
                    bestDeskID = i;
                }
            }
        }
        if (bestDeskID >= 0)
        {
            return ds[bestDeskID];
        }
        return null;
    }


    public override void clean()
    {
        // Every desk is destroyed, then alldesks becomes a list with no type slots and any running
        // build coroutine stops.
        for (int i = 0; i < alldesks.Count; i++)
        {
            for (int j = 0; j < alldesks[i].Count; j++)
            {
                alldesks[i][j].clean();
            }
        }
        IDebug.Log("clean??????????????");
        alldesks = new List<List<Desk>>();
        StopAllCoroutines();
    }
}
