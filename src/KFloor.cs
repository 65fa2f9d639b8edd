/*
 * Builds the kitchen grid from the map layers stored under km.id + "_" + km.stage. Each cell value
 * decides whether a floor, a wall or a piece of equipment is placed, and the value's position in
 * the list gives the grid cell. Walls and blocking equipment mark their cells unwalkable in the
 * active A* grid graph through queued work items. Equipment objects keep their cell and angle in a
 * SheBei component and are named after their base id, so updateSheBei can later find, rebuild and
 * replace them when their level changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Debuger;
using Pathfinding;
using UnityEngine;

public class KFloor : KBase
{
    /// <summary>
    /// Shared by every KFloor and filled once, on the first lookup, from the whole item table. Keys
    /// are item mapid values as strings; when two items share a mapid, the later one in the table
    /// wins.
    /// </summary>
    public static Dictionary<string, xls.itemData> dict_items;
    /// <summary>
    /// Parent of the equipment objects. updateSheBei searches only its direct children, by name.
    /// </summary>
    public Transform go_shebei;
    public void showMap()
    {
        StartCoroutine(showMapAsync());
    }
    /// <summary>
    /// Placement is spread over frames: the coroutine yields after each equipment piece and after
    /// each layer, while all floors and walls of one layer are placed in a single frame.
    /// </summary>
    public IEnumerator showMapAsync()
    {
        List<mapLayerData> layers = xls.mapEditData.getItem(km.id + "_" + km.stage).layers;
        for (int z = 0; z < layers.Count; z++)
        {
            List<int> data = layers[z].data;
            // Each layer's data must hold at least GameManager.mapnum entries. Values of zero or
            // below are empty cells.
            for (int i = 0; i < GameManager.mapnum; i++)
            {
                int mapeditId = data[i];
                if (mapeditId > 0)
                {
                    int type = 0;
                    int result = mapeditId;
                    // The flat index is row-major over mapz columns: with mapz 10, index 25 gives
                    // x 2 and y 5.
                    int x = i / GameManager.mapz;
                    int y = i % GameManager.mapz;
                    // Ids come in blocks of 20 whose base is n*20+1, and the offset from that base
                    // is the facing angle. For example, 463 has base 461 and offset 2, and 24 has
                    // base 21 and offset 3.
                    int zhu_z = mapeditId - (mapeditId / 20 * 20 + 1);
                    // Values 1 to 20 are floors used as-is. Values 21 to 201 are walls and 461 to
                    // 1600 are equipment, both reduced to their block base. Any other positive
                    // value keeps type 0 and places nothing.
                    if (mapeditId <= 20)//地板
                    {
                        type = 11;
                        result = mapeditId;
                    }
                    else if (mapeditId > 20 && mapeditId <= 201)
                    {
                        type = 12;
                        result = mapeditId / 20 * 20 + 1;
                    }
                    else if (mapeditId >= 461 && mapeditId <= 1600)
                    {
                        type = 13;
                        result = mapeditId / 20 * 20 + 1;
                    }
                    if (type == 11)
                    {
                        showFloor(result, x, y);
                    }
                    else if (type == 12)
                    {
                        showWall(result, x, y, zhu_z);
                    }
                    else if (type == 13)
                    {
                        showSheBei(result, x, y, zhu_z);

                        yield return null;
                    }
                }
            }
            yield return null;
        }
        yield return null;

        Debug.Log("init floor finished");
    }

    //获取道具表
    private xls.itemData getItemByMapId(int mapeditId)
    {
        // The dictionary is built only while null, so items added to the table later are not
        // picked up.
        if (dict_items == null)
        {
            List<xls.itemData> items = xls.itemData.getItems();
            dict_items = new Dictionary<string, xls.itemData>();
            for (int i = 0; i < items.Count; i++)
            {
                xls.itemData item = items[i];
                dict_items[item.mapid.ToString()] = item;
            }
        }
        if (dict_items.ContainsKey(mapeditId.ToString()))
        {
            return dict_items[mapeditId.ToString()];
        }
        // A missing id is logged and returns null, and showSheBei then places nothing for that
        // cell.
        IDebug.LogError("getItemByMapId::::::::::::::::::::::::::", mapeditId);
        return null;
    }

    /// <summary>
    /// Places one piece of equipment at cell (i, j) facing angle, and does nothing when the item is
    /// missing or its res is empty. A level of zero or more loads the prefab and its art. A
    /// negative level creates only an empty named holder with a SheBei, so updateSheBei can still
    /// find the cell and rebuild it later.
    /// </summary>
    private void showSheBei(int mapeditId, int i, int j, int angle)
    {
        xls.itemData item = getItemByMapId(mapeditId);
        if (item != null && item.res != "")
        {
            int itemlv = GameManager.getSheBeiLv(item);
            if (item.mapid == 461)
            {
                IDebug.Log(mapeditId, GameManager.km.total_upkitchen_lv, " mapeditId showSheBei lv===============", itemlv);
            }
            if (itemlv >= 0)
            {
                GameObject go_sb = AssetManager.LoadAssetInRoot("prefabs/desk/shebei");
                go_sb.transform.parent = this.go_shebei;
                go_sb.name = i + "_" + j;
                // The name ends as the base id, which is the key getShebeis matches on.
                go_sb.name = mapeditId.ToString();
                // Placed relative to go_shebei, with grid x along negative X and grid y along
                // negative Z.
                go_sb.transform.localPosition = new Vector3(-i, 0f, -j);
                // Angle 0 faces 90 degrees and each step adds 90, so angle 2 gives 270.
                go_sb.transform.localEulerAngles = new Vector3(0f, angle * 90 + 90, 0f);
                // The art suffix is the level plus one, so level 0 loads res + "1".
                GameObject go_art = AssetManager.LoadAsset("shebei/" + item.res + (itemlv + 1).ToString());
                go_art.transform.parent = go_sb.transform.Find("art");
                go_art.transform.localEulerAngles = default(Vector3);
                go_art.transform.localPosition = default(Vector3);
                SheBei sb = go_sb.AddComponent<SheBei>();
                sb.init(i, j, angle);
                // Any walkable value other than 1 blocks the item's own cell. A non-empty notwalk
                // list also blocks the rotated neighbour offsets.
                if (item.walkable != 1)
                {
                    this.setwalkable(i, j, false);
                    if (item.notwalk.Count > 0 && item.notwalk[0].Count > 0)
                    {
                        this.setwalkableAround(angle, i, j, item.notwalk);
                    }
                }
            }
            else
            {
                GameObject go = new GameObject();
                go.transform.parent = this.go_shebei;
                go.name = mapeditId.ToString();
                SheBei sb2 = go.AddComponent<SheBei>();
                sb2.init(i, j, angle);
            }
        }
    }

    /// <summary>
    /// Each notwalk entry is an [xx, yy] offset given for angle 0 and turned with the piece. For
    /// entry [1, 0] at cell (i, j), angle 0 blocks (i, j+1), angle 1 blocks (i+1, j), angle 2
    /// blocks (i, j-1) and angle 3 blocks (i-1, j). Each entry needs at least two values, and an
    /// angle outside 0 to 3 blocks nothing.
    /// </summary>
    private void setwalkableAround(int angle, int i, int j, List<List<int>> notwalk)
    {
        for (int k = 0; k < notwalk.Count; k++)
        {
            IDebug.Log("setwalkableAround angleangleangleangleangle angle ", k, notwalk[k].Count, notwalk.Count);
            int yy = notwalk[k][1];
            int xx = notwalk[k][0];
            if (angle == 0)
            {
                this.setwalkable(i + yy, j + xx, false);
            }
            else if (angle == 1)
            {
                this.setwalkable(i + xx, j + -yy, false);
            }
            else if (angle == 2)
            {
                this.setwalkable(i + -yy, j + -xx, false);
            }
            else if (angle == 3)
            {
                this.setwalkable(i + -xx, j + yy, false);
            }
        }
    }

    private List<Transform> getShebeis(string mapid_str)
    {
        List<Transform> tt = new List<Transform>();
        foreach (Transform item in this.go_shebei)
        {
            if (item.name == mapid_str)
            {
                tt.Add(item);
            }
        }
        return tt;
    }

    /// <summary>
    /// For each equipment object named after the unlocked item's mapid, places a fresh object from
    /// the stored cell and angle, which reads the current level, and then destroys the old one. The
    /// new objects are parented after the list is collected, so this call does not visit them.
    /// </summary>
    public void updateSheBei(int unlockID)
    {
        xls.itemData item = xls.itemData.getItem(unlockID);
        List<Transform> s_trans = this.getShebeis(item.mapid.ToString());
        IDebug.Log(s_trans.Count, "///////////////////////////////updateSheBei", unlockID, item.mapid);
        for (int i = 0; i < s_trans.Count; i++)
        {
            Transform tran = s_trans[i];
            if (tran != null)
            {
                SheBei sb = tran.GetComponent<SheBei>();
                showSheBei(item.mapid, sb.i, sb.j, sb.angle);
                UnityEngine.Object.Destroy(tran.gameObject);
            }
        }
    }

    /// <summary>
    /// Scans only layer index 1 for cells holding exactly mapid and returns each one as (x, y,
    /// offset), with the offset computed as in showMapAsync.
    /// </summary>
    private List<Vector3Int> getSheBeisInMapEdit(int mapid)
    {
        List<Vector3Int> ret = new List<Vector3Int>();
        List<int> dataz = xls.mapEditData.getItem(km.id + "_" + km.stage).layers[1].data;
        for (int i = 0; i < GameManager.mapnum; i++)
        {
            int mapeditId = dataz[i];
            if (mapeditId == mapid)
            {
                int x = i / GameManager.mapz;
                int y = i % GameManager.mapz;
                int zhu_z = mapeditId - (mapeditId / 20 * 20 + 1);
                ret.Add(new Vector3Int(x, y, zhu_z));
            }
        }
        return ret;
    }

    /// <summary>
    /// Floor ids 1 to 4 take their item id from the matching kitchenData floor field. Other ids
    /// keep item id 0 for the lookup.
    /// </summary>
    private void showFloor(int mapeditId, int i, int j)
    {
        int l_id = 0;
        if (mapeditId == 1)
        {
            l_id = GameManager.kitchenData.floor1;
        }
        else if (mapeditId == 2)
        {
            l_id = GameManager.kitchenData.floor2;
        }
        else if (mapeditId == 3)
        {
            l_id = GameManager.kitchenData.floor3;
        }
        else if (mapeditId == 4)
        {
            l_id = GameManager.kitchenData.floor4;
        }
        GameObject go = AssetManager.LoadAsset(KView.floorglass[1] + "/" + xls.itemData.getItem(l_id).res);
        // World position is set before parenting, and assigning parent keeps the world position.
        // Floors and walls therefore sit at (-i, 0, -j) in world space, while equipment is placed
        // locally.
        go.transform.position = new Vector3(-i, 0f, -j);
        go.transform.parent = this.go;
    }

    /// <summary>
    /// Wall bases 21, 41 and so on up to 201 map in order to kitchenData glass1 to glass10. Walls
    /// are turned like equipment, by angle * 90 + 90 degrees.
    /// </summary>
    private void showWall(int mapeditId, int i, int j, int angle)
    {
        int l_id = 0;
        if (mapeditId == 21)
        {
            l_id = GameManager.kitchenData.glass1;
        }
        else if (mapeditId == 41)
        {
            l_id = GameManager.kitchenData.glass2;
        }
        else if (mapeditId == 61)
        {
            l_id = GameManager.kitchenData.glass3;
        }
        else if (mapeditId == 81)
        {
            l_id = GameManager.kitchenData.glass4;
        }
        else if (mapeditId == 101)
        {
            l_id = GameManager.kitchenData.glass5;
        }
        else if (mapeditId == 121)
        {
            l_id = GameManager.kitchenData.glass6;
        }
        else if (mapeditId == 141)
        {
            l_id = GameManager.kitchenData.glass7;
        }
        else if (mapeditId == 161)
        {
            l_id = GameManager.kitchenData.glass8;
        }
        else if (mapeditId == 181)
        {
            l_id = GameManager.kitchenData.glass9;
        }
        else if (mapeditId == 201)
        {
            l_id = GameManager.kitchenData.glass10;
        }
        GameObject go = AssetManager.LoadAsset(KView.floorglass[2] + "/" + xls.itemData.getItem(l_id).res);
        go.transform.position = new Vector3(-i, 0f, -j);
        go.transform.parent = this.go;
        go.transform.localEulerAngles = new Vector3(0f, angle * 90 + 90, 0f);
        // Every wall blocks its cell except base 121, which stays walkable.
        if (mapeditId != 121)
        {
            this.setwalkable(i, j, false);
        }
    }

    /// <summary>
    /// The change is queued on AstarPath.active as a work item instead of being written to the node
    /// at once, so it is applied when the pathfinding system processes its work items. The delegate
    /// captures x, z and can.
    /// </summary>
    private void setwalkable(int x, int z, bool can)
    {
        AstarPath.active.AddWorkItem(new AstarWorkItem(delegate (IWorkItemContext ctx)
        {
            AstarPath.active.data.gridGraph.GetNode(x, z).Walkable = can;
        }, null));
    }
}
