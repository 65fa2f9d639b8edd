// Stand-in for TextMesh Pro (Unity Technologies): TextMeshProUGUI, a UI text component holding its text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        public string text;
    }
}
