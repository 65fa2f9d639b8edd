// Stand-in for Unity's AsyncOperation and SceneManagement: scenes are built by the host (Host.SceneBuilder).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static AsyncOperation pending;
        static string pendingName;

        /// <summary>Progress rises over a few frames, stops at 0.9 until allowSceneActivation, then the scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = new AsyncOperation();
            pendingName = sceneName;
            return pending;
        }

        internal static void Tick()
        {
            var op = pending;
            if (op == null) return;
            if (op.progress < 0.9f) { op.progress = System.Math.Min(0.9f, op.progress + 0.3f); return; }
            if (!op.allowSceneActivation) return;
            pending = null;
            foreach (var root in Engine.roots.ToArray())
                if (!root.keep) Engine.DestroyNow(root);
            Host.SceneBuilder?.Invoke(pendingName);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
