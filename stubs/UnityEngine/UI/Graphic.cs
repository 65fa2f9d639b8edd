// Stand-in for Unity's uGUI graphics: UIBehaviour, Graphic, MaskableGraphic, Image, RawImage, Text.
// Nothing is drawn here; the components hold what the game sets, and the host reads it (e.g. Text.text).
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultGraphicMaterial;

        public Color color = Color.white;
        public bool raycastTarget = true;
        Material m_Material;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        // Unset (null) means the default UI material, as in Unity.
        public virtual Material material
        {
            get { return m_Material ?? (defaultGraphicMaterial ??= new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }

        // Marks the material for re-rendering; there is no renderer to tell here.
        public virtual void SetMaterialDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Type type;
        float m_FillAmount = 1;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // The sprite's pixel size at one pixel per canvas unit, as with Unity's default 100 pixels per unit.
        public void SetNativeSize()
        {
            if (sprite == null) return;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
