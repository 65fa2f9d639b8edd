/*
 * Loads one SpriteAtlas for each KAtlas value from ui/atlas/ and looks sprites up by atlas and
 * name. loadAllAtlas must run before getSpriteInAtlas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class AtlasManager
{
    public static Dictionary<KAtlas, SpriteAtlas> atlas_dic;

    public static void loadAllAtlas()
    {
        atlas_dic = new Dictionary<KAtlas, SpriteAtlas>();
        // The loop casts 0 to count-1 to KAtlas and turns each value back into its name for the
        // path. This matches the enum only when its values run from 0 without gaps.
        int atlasNum = Enum.GetNames(typeof(KAtlas)).GetLength(0);
        for (int i = 0; i < atlasNum; i++)
        {
            SpriteAtlas atlas = Resources.Load<SpriteAtlas>("ui/atlas/" + ConvertEnumToString<KAtlas>(i));
            atlas_dic[(KAtlas)i] = atlas;
        }
    }

    public static Sprite getSpriteInAtlas(KAtlas kAtlas, string name)
    {
        return atlas_dic[kAtlas].GetSprite(name);
    }

    private static string ConvertEnumToString<T>(int itemValue)
    {
        // Enum.Parse on the number text gives the enum value, and ToString then turns it into the
        // member name.
        return Enum.Parse(typeof(T), itemValue.ToString()).ToString();
    }

    /// <summary>
    /// 通过传入图片在 Resources下的url (包括文件名 但是不包括后缀名) 来获取Sprite
    /// </summary>
    /// <param name="url">图片在Resources下</param>
    public static Sprite GetSpriteByUrl(string url)
    {
        return Resources.Load(url, typeof(Sprite)) as Sprite;
    }
}
