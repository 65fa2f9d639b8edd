// Stand-in for Unity's Object: the null rules of destroyed objects, Instantiate (deep copy), Destroy, DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o == null ? destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Copy of a non-GameObject asset (a Sprite, a TextAsset...).</summary>
        internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => Copy(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Copy(original, null, true, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Copy(original, parent, true, (position, rotation));

        static T Copy<T>(T original, Transform parent, bool stays, (Vector3 pos, Quaternion rot)? place) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object a = original.CloneAsset();
                a.destroyed = false;
                a.name = original.name + "(Clone)";
                return (T)a;
            }
            var map = new System.Collections.Generic.Dictionary<Object, Object>();
            GameObject copy = Cloner.CloneTree(src, false, map);
            copy.name = src.name + "(Clone)";
            Transform st = src.transform, ct = copy.transform;
            if (parent == null || stays)
            {
                // the copy starts where the original stands in the world
                Vector3 p = st.position; Quaternion r = st.rotation;
                ct.SetParent(parent, false);
                ct.position = place?.pos ?? p;
                ct.rotation = place?.rot ?? r;
            }
            else ct.SetParent(parent, false);
            Engine.Activate(copy);
            return (T)map[original];
        }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.destroyQueue.Add(obj); }

        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here any object marks its root as kept, so a child keeps its whole tree across scene
            // loads. Unity keeps only root objects (or components on them), and for a child it
            // logs a warning and keeps nothing.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }
}
