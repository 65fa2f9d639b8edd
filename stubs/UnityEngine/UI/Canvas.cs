// Stand-in for Unity's Canvas and RectTransformUtility (screen point to a UI rectangle's local point).
namespace UnityEngine
{
    // A screen-space canvas: it covers the screen, one canvas unit a screen pixel (750 x 1334).
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // The point in rect's local space (origin at its pivot) under a screen point. For a screen-space
        // canvas (overlay, or camera: the canvas fills that camera's view) the camera does not change
        // the result. The rect's place is worked out from the RectTransforms between it and its canvas.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            // Chain from the rect up to its root canvas.
            var chain = new System.Collections.Generic.List<RectTransform>();
            RectTransform root = null;
            for (Transform t = rect; t != null; t = t.parent)
            {
                if (!(t is RectTransform rt)) break;
                chain.Add(rt);
                if (rt.GetComponent<Canvas>() != null) root = rt;
            }
            if (root == null) return false;
            int rootIndex = chain.IndexOf(root);
            // Canvas space: origin at the screen centre (the root canvas's pivot), size of the screen.
            Vector2 size = new Vector2(Screen.width, Screen.height);
            Vector2 p = screenPoint - new Vector2(Screen.width * root.pivot.x, Screen.height * root.pivot.y);
            for (int i = rootIndex - 1; i >= 0; i--)
            {
                RectTransform c = chain[i], parent = chain[i + 1];
                Vector2 parentMin = new Vector2(-parent.pivot.x * size.x, -parent.pivot.y * size.y);
                Vector2 childSize = c.sizeDelta + new Vector2((c.anchorMax.x - c.anchorMin.x) * size.x, (c.anchorMax.y - c.anchorMin.y) * size.y);
                Vector2 anchorRef = new Vector2(
                    Mathf.Lerp(c.anchorMin.x, c.anchorMax.x, c.pivot.x) * size.x,
                    Mathf.Lerp(c.anchorMin.y, c.anchorMax.y, c.pivot.y) * size.y);
                Vector2 pivotInParent = parentMin + anchorRef + c.anchoredPosition;
                Vector3 s = c.localScale;
                p = new Vector2((p.x - pivotInParent.x) / s.x, (p.y - pivotInParent.y) / s.y);
                size = childSize;
            }
            localPoint = p;
            return true;
        }
    }
}
