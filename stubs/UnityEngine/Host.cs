// Stand-in for the Unity player's side of the engine: what the host program drives (scenes, frames, pause).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Folder of src/Resources.</summary>
        public static string ResourcesPath;
        /// <summary>Application.persistentDataPath returns it.</summary>
        public static string PersistentDataPath;
        /// <summary>Called with a scene name when a scene is built (roots not kept are already destroyed).</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Host start: builds the first scene.</summary>
        public static void LoadScene(string name) => SceneBuilder?.Invoke(name);

        /// <summary>One frame of 1/30 s.</summary>
        public static void Frame() => Engine.Frame();

        /// <summary>Runs frames for `seconds`; while the app is paused only the real-time clock moves.</summary>
        public static void Run(float seconds)
        {
            if (paused) { Time.AdvanceRealtime(seconds); return; }
            int n = (int)Math.Round(seconds / Time.Step);
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        /// <summary>Live root objects (the scene and those kept by DontDestroyOnLoad).</summary>
        public static IEnumerable<GameObject> Roots => Engine.roots.Where(g => !g.destroyed).ToArray();

        static bool paused;

        /// <summary>OnApplicationPause(paused) to every live component; no frames run until it is false again.</summary>
        public static void Pause(bool paused)
        {
            Host.paused = paused;
            foreach (var c in Engine.comps.ToArray())
                if (!c.destroyed && c.awoken && c.go.activeInHierarchy) Engine.Call(c, "OnApplicationPause", paused, out _);
        }
    }
}
