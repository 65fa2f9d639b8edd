/*
 * Shared UI extension types: autocomplete search strategy, gradient direction and mode, box
 * selection, scroll-snap paging, navigation and line-resolution modes, and the color picker's
 * channel selector.
 */
namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType
    {
        ArraySort,
        Linq
    }

    public enum GradientDir
    {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode
    {
        Global,
        Local
    }

    public interface IBoxSelectable
    {
        bool selected { get; set; }
        bool preSelected { get; set; }
        /// <summary>
        /// Exposes transform only as a getter, so a MonoBehaviour's inherited transform property
        /// already satisfies it.
        /// </summary>
        Transform transform { get; }
    }

    internal interface IScrollSnap
    {
        void ChangePage(int page);
        void SetLerp(bool value);
        int CurrentPage();
        void StartScreenChange();
    }

    public enum NavigationMode
    {
        Auto,
        Manual
    }

    public enum ResolutionMode
    {
        None,
        PerSegment,
        PerLine
    }
}

namespace UnityEngine.UI.Extensions.ColorPicker
{
    /// <summary>
    /// Mixes the RGBA channels with hue, saturation and value, so one selector can name a channel
    /// from either model.
    /// </summary>
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    }
}
