/*
 * Extension returning the component's RectTransform, or null if none.
 */
using UnityEngine;

public static class ComponentExtension
{
    //取物体上的 RectTransform
    public static RectTransform rectTransform(this Component com)
    {
        return com.GetComponent<RectTransform>();
    }
}
