/*
 * Wraps Resources loading and instantiation. LoadAsset and LoadPrefab put art/1/ in front of the
 * name, while the InRoot methods take a path from the Resources root. The synchronous methods
 * catch any exception, log it and return null, so callers must check the result.
 */
using System.Collections;
using UnityEngine;

public class AssetManager
{

    public static GameObject LoadAsset(string name)
    {
        try
        {
             // When nothing is found, Resources.Load gives null, Instantiate then throws, and the
             // catch logs the name.
             return GameObject.Instantiate(Resources.Load("art/1/" + name) as GameObject);
        }
        catch (System.Exception)
        {
            Debug.LogError("LoadAsset url 不存在:" + name);
        }
        return null;
    }

    public static IEnumerator LoadPrefab(string name)
    {
        ResourceRequest request = Resources.LoadAsync("art/1/" + name);
        // The coroutine waits here until loading finishes, then yields the new instance as its
        // current value.
        yield return request;
        yield return GameObject.Instantiate(request.asset);
    }

    public static GameObject LoadAssetInRoot(string name)
    {
        try
        {
            return GameObject.Instantiate(Resources.Load(name) as GameObject);
        }
        catch (System.Exception e)
        {
            Debuger.IDebug.LogError("LoadAsset url 不存在:" + name, e);
        }
        return null;
    }

    public static Sprite LoadSpriteInRoot(string name)
    {
        try
        {
            return GameObject.Instantiate(Resources.Load<Sprite>(name));
        }
        catch (System.Exception e)
        {
            Debuger.IDebug.LogError("LoadAsset url 不存在:" + name, e);
        }
        return null;
    }
}
