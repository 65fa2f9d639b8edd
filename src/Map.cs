/*
 * Holds one map's data and hands out the tiles of its first layer in order: index counts tiles
 * already taken, getNextZhuan returns the tile at index and delZhuan advances it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
public class Map
{
    //设计数据
    public static mapdata datas;

    //刷色块数据
    public static int index = 0;
    public static onelayerdata onelayer;

    public static void loadjson()
    {
        //加载地图
        datas = JsonConvert.DeserializeObject<mapdata>(Resources.Load<TextAsset>("json/home").text);
        Debuger.IDebug.Log(datas.layers.Count);
        onelayer = datas.layers[0];
    }
    public static void setMap(mapdata _datas)
    {
        //加载地图
        datas = _datas;
        onelayer = datas.layers[0];
    }
    public static void delZhuan()
    {
        // loadjson and setMap leave index unchanged.
        index++;
    }
    public static tile getNextZhuan()
    {
        // Returns null once index reaches the tile count; with 3 tiles, index 3 gives null.
        if (index < onelayer.tiles.Count)
        {
            return onelayer.tiles[index];
        }
            return null;
    }
}
public class mapLayerData
{
    [SerializeField]
    public List<int> data;
    [SerializeField]
    public int height;
    [SerializeField]
    public int width;
    [SerializeField]
    public String name;
}
