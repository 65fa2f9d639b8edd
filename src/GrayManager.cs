/*
 * Grays out an Image by giving it one shared material built from the Custom/UIGray shader, and
 * restores it by clearing the material.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GrayManager
{
    static Material grayMat;
    /// <summary>
    /// Built once and cached; if the shader is missing, null is returned and the lookup is tried
    /// again on the next call.
    /// </summary>
    static private Material GetGrayMat()
    {
        if (grayMat == null)
        {
            Shader shader= Shader.Find("Custom/UIGray");
            if (shader == null)
            {
                Debug.Log("null");
                return null;
            }
            grayMat = new Material(shader);
        }
        return grayMat;

    }
    
    /// <summary>
    /// 置灰UI控件(通过）
    /// </summary>
    public static void SetUIGray(Image img)
    {
        img.material = GetGrayMat();
        img.SetMaterialDirty();
    }

    /// <summary>
    /// UI控件恢复彩色
    /// </summary>
    public static void Recovery(Image img)
    {
        img.material = null;
    }

}
