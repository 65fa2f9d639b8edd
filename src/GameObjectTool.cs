/*
 * Static helpers for UI objects: clearing a transform's children, a press-and-settle scale tween,
 * and mapping a world position into the canvas's local space.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class GameObjectTool
{
    /// <summary>
    /// 删除所有子对象
    /// </summary>
    /// <param name="transform"></param>
    public static void  DestroyAllChildren(Transform transform)
    {
        int count = transform.childCount;
        
        Debuger.IDebug.Log("DestroyAllChildren",count);
        // Destroy only takes effect at frame end, so children keep their indices and the count
        // read beforehand stays valid.
        for (int i = 0; i < count; i++)
        {
            Object.Destroy(transform.GetChild(i).gameObject) ;
        }
    }
    /// <summary>
    /// 按钮点击缩放效果
    /// </summary>
    /// <param name="transform"></param>
    public static void clickBtnScaleEff(Transform transform)
    {
        transform.localScale = new Vector3(1.08f, 1.08f, 1);
        transform.DOScale(new Vector3(0.97f, 0.97f, 1), 0.1f).OnComplete(() =>
        {
            transform.DOScale(new Vector3(1f, 1, 1), 0.1f) ;
        });
    }
    /// <summary>
    /// 删除所有子对象 立即
    /// </summary>
    /// <param name="transform"></param>
    public static  void DestroyAllChildrenImm(Transform transform)
    {
        // DestroyImmediate removes each child at once, so index 0 always holds the next remaining
        // child until none are left.
        while (transform.childCount > 0)
        {
            Object.DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }
    /// <summary>
    /// 将3D中的转换为UI的坐标
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Vector2 world2ugui(Transform obj)
    {
        Vector2 pos;
        // The world point goes to screen space via the main camera, then into the canvas rect's
        // local space using the canvas camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(UIManager.canvas.transform as RectTransform, Camera.main.WorldToScreenPoint(obj.transform.position), UIManager.canvas.worldCamera, out pos);
        return pos;
    }
}
