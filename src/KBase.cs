/*
 * Base view whose clean destroys every child under go, from the last index down, and does nothing
 * when go is null.
 */
using UnityEngine;

/// <summary>
/// 基础视图类
/// </summary>
public class KBase : MonoBehaviour
{
    public KModel km;

    public Transform go;

    public virtual void clean()
    {
        if(go != null)
        {
            for(int i = go.childCount - 1; i >= 0; i--)
            {
                Destroy(go.GetChild(i).gameObject);
            }
        }
    }
}
