/*
 * Plain data for an exported map: a named map holds ordered layers, and each layer holds tiles
 * with integer position, rotation and name.
 */
using System.Collections.Generic;

public class mapdata
{
    public string name;
    public List<onelayerdata> layers;
}

public class onelayerdata
{
    public int layer;
    public string name;
    public List<tile> tiles;
}

public class tile
{
    public int x;
    public int y;
    public int z;
    public int rx;
    public int ry;
    public int rz;
    public string name;
}
