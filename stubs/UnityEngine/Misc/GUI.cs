// Stand-in for Unity's immediate-mode GUI pieces the scripts use: GUIStyle, GUIStyleState, GUILayout.Label.
// OnGUI runs each frame; the labels it draws in a frame are kept for the host's screen print (HostLabels).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUILayout
    {
        static readonly List<string> labels = new List<string>();
        static int frame = -1;

        // The labels drawn during the latest frame, in drawing order.
        public static IReadOnlyList<string> HostLabels => frame == Time.frameCount ? labels : new List<string>();

        public static void Label(string text, GUIStyle style)
        {
            if (frame != Time.frameCount) { labels.Clear(); frame = Time.frameCount; }
            labels.Add(text);
        }
    }
}
