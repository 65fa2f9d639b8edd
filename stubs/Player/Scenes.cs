// Part of the Unity player stand-in: the two scenes the game loads by name, as lists of root views (Resources paths) that the host
// instantiates in this order: objects that other Awake/Start code reaches come first.
using System.Collections.Generic;

static class Scenes
{
    public static readonly Dictionary<string, string[]> Roots = new()
    {
        ["loading"] = new[] { "scenes/loading/WxSDKManager", "scenes/loading/Canvas" },
        ["scene"] = new[]
        {
            "scenes/scene/AstarPath", "scenes/scene/EasyTouch", "scenes/scene/MainCamera", "scenes/scene/AudioManager",
            "scenes/scene/Canvas", "scenes/scene/Main", "scenes/scene/TestTool",
        },
    };

    /// <summary>Roots that only the debug build's scene holds (the loading view's `isdebug`, read into APKManager.isDebug).</summary>
    public static readonly string[] DebugOnly = { "scenes/scene/TestTool" };
}
