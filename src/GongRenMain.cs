/*
 * Exports the prefab_map hierarchy into a mapdata, passes it to Map.setMap, then adds a KMan and
 * spawns one worker through addGongRen, with another on each left mouse click. exportdata treats
 * each child of the map as a layer and each grandchild as a tile, cutting local positions and
 * Euler angles down to ints. getPrefabByName lets other code clone a cube prefab by name through
 * the static ins.
 */
using System.Collections.Generic;
using UnityEngine;

public class GongRenMain : MonoBehaviour
{
    KMan kMan;
    public List<GameObject> cubes;
    public GameObject prefab_map;
    GameObject curSelectObj;
    public static GongRenMain ins;

    void Start()
    {
        ins = this;
        curSelectObj = prefab_map;
        exportdata();
        // The map object is hidden once its data has been read, so only the exported data is
        // passed on.
        curSelectObj.SetActive(false);
        kMan = transform.gameObject.AddComponent<KMan>();
        kMan.addGongRen();
    }

    /// <summary>
    /// 把当前选中的地图导出为数据
    /// </summary>
    void exportdata()
    {
        if (curSelectObj)
        {
            mapdata map = new mapdata();
            map.layers = new List<onelayerdata>();
            map.name = curSelectObj.name;
            for (int i = 0; i < curSelectObj.transform.childCount; i++)
            {
                onelayerdata layerData = new onelayerdata();
                // The layer number is the child's order under the map.
                layerData.layer = i;
                Transform layerTrans = curSelectObj.transform.GetChild(i);
                layerData.name = layerTrans.name;
                layerData.tiles = new List<tile>();
                map.layers.Add(layerData);
                for (int j = 0; j < layerTrans.childCount; j++)
                {
                    Transform tileTrans = layerTrans.GetChild(j);
                    tile t = new tile();
                    // The int cast truncates toward zero, so 2.9 becomes 2. Euler angles come back
                    // in 0 to 360, so a rotation of -90 is stored as 270.
                    t.x = (int)tileTrans.localPosition.x;
                    t.y = (int)tileTrans.localPosition.y;
                    t.z = (int)tileTrans.localPosition.z;
                    t.rx = (int)tileTrans.localEulerAngles.x;
                    t.ry = (int)tileTrans.localEulerAngles.y;
                    t.rz = (int)tileTrans.localEulerAngles.z;
                    t.name = tileTrans.name;
                    layerData.tiles.Add(t);
                }
            }
            Map.setMap(map);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            kMan.addGongRen();
        }
    }

    public GameObject getPrefabByName(string str)
    {
        // The first cube with a matching name is cloned, and null is returned when none matches.
        for (int i = 0; i < cubes.Count; i++)
        {
            if (cubes[i].name == str)
            {
                return Instantiate(cubes[i]);
            }
        }
        return null;
    }
}
