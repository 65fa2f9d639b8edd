// Stand-in for Unity's player loop: the life cycle of components (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy), coroutines, Invoke timers, end-of-frame Destroy, message methods found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at, repeat;
        }

        // ---- message methods ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(All))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && m.GetBaseDefinition() == m) list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls the message method `name` of the component (with `arg` when it takes one); true if there was one.</summary>
        internal static bool Call(Component c, string name, object arg, out object result)
        {
            result = null;
            var ms = Methods(c.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = ms[0];
            foreach (var x in ms) if (x.GetParameters().Length == (arg == null ? 0 : 1)) { m = x; break; }
            var ps = m.GetParameters();
            try { result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void Call(Component c, string name) => Call(c, name, null, out _);

        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            bool any = false;
            foreach (var c in go.comps.ToArray())
                if (!c.destroyed && Call(c, name, value, out _)) any = true;
            if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- activation ----
        internal static void Wake(Component c)
        {
            if (c is Transform) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c.IsEnabled && !c.isOn && !c.destroyed && c.go.activeInHierarchy) { c.isOn = true; Call(c, "OnEnable"); }
        }

        internal static void TurnOn(Component c) { if (!c.isOn) { c.isOn = true; Call(c, "OnEnable"); } }
        internal static void TurnOff(Component c) { if (c.isOn) { c.isOn = false; Call(c, "OnDisable"); } }

        /// <summary>The object has become active in the hierarchy: wake its components and those below.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.live || !go.activeInHierarchy) return;
            foreach (var c in go.comps.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) Wake(c);
            }
            foreach (var child in go.tr.children.ToArray())
                if (child.gameObject.active && go.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>The object is no longer active in the hierarchy: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                TurnOff(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in go.tr.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static RectTransform MakeRect(GameObject g)
        {
            if (g.tr is RectTransform r) return r;
            Transform old = g.tr;
            var rt = new RectTransform { go = g, parentTr = old.parentTr, lrot = old.lrot, lscale = old.lscale };
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var c in rt.children) c.parentTr = rt;
            g.comps[0] = rt;
            g.tr = rt;
            rt.localPosition = old.lpos;
            old.destroyed = true;
            return rt;
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (var g in all) foreach (var c in g.comps.ToArray()) TurnOff(c);
                foreach (var g in all)
                {
                    foreach (var c in g.comps.ToArray())
                    {
                        if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
                else roots.Remove(go);
                invokes.RemoveAll(i => i.target.destroyed);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                TurnOff(c);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
                invokes.RemoveAll(i => i.target == (object)c);
            }
            else o.destroyed = true;
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (var c in go.tr.children) Subtree(c.gameObject, all);
        }

        // ---- coroutines ----
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner == null || co.owner.destroyed) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.yieldFrame) return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            SceneManagement.SceneManager.Tick();

            foreach (var c in comps.ToArray())
            {
                if (c.destroyed || c.started || !c.isOn) continue;
                c.started = true;
                Call(c, "Start", null, out object r);
                if (r is IEnumerator e && c is MonoBehaviour mb && !c.destroyed) mb.StartCoroutine(e);
            }
            foreach (var c in comps.ToArray()) if (!c.destroyed && c.started && c.isOn) Call(c, "Update");

            foreach (var co in coroutines.ToArray()) if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);

            foreach (var c in comps.ToArray()) if (!c.destroyed && c.started && c.isOn) Call(c, "LateUpdate");

            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at - 1e-5f) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                if (!Call(inv.target, inv.method, null, out _))
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }

            // OnGUI runs once a frame here, with no events, whereas Unity calls it several times a
            // frame: once for layout, once for repaint, and again for each input event.
            foreach (var c in comps.ToArray()) if (!c.destroyed && c.isOn) Call(c, "OnGUI");

            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in queue) DestroyNow(o);
            comps.RemoveAll(c => c.destroyed);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame moves the clocks by exactly this step: time and deltaTime by Step times
        /// timeScale, realtimeSinceStartup by Step unscaled (30 frames make one second), whereas
        /// Unity takes them from the real time that has passed.
        /// </summary>
        internal const float Step = 1f / 30f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = Step;
        static float unscaledTime;
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step * timeScale;
            time += deltaTime;
            unscaledTime += Step;
        }

        /// <summary>The app is in the background: no frame runs, the real-time clock goes on.</summary>
        internal static void AdvanceRealtime(float seconds) => unscaledTime += seconds;
    }
}
