// Stand-in for Unity's GameObject: components, activation, Find, CreatePrimitive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true;
        internal bool asset;      // part of a loaded template: no life cycle, not in the scene
        internal bool keep;       // DontDestroyOnLoad
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            if (!asset) Engine.roots.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        internal bool live => !asset && !destroyed;

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!live) { active = value; return; }
            bool parentOn = tr.parent == null || tr.parent.gameObject.activeInHierarchy;
            active = value;
            if (!parentOn) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in comps) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) return Engine.MakeRect(this);
                return tr;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 == typeof(RectTransform)) Engine.MakeRect(this);
                else if (req.m_Type0 != null && GetComponent(req.m_Type0) == null && !typeof(Transform).IsAssignableFrom(req.m_Type0))
                    AddComponent(req.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (live)
            {
                Engine.comps.Add(c);
                if (activeInHierarchy) Engine.Wake(c);
            }
            return c;
        }

        /// <summary>A live object named after the primitive, with a Renderer and a Collider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Every primitive gets a bare Renderer and Collider here, whereas Unity's
            // CreatePrimitive adds a MeshFilter, a MeshRenderer and a collider suited to the
            // shape, such as a BoxCollider for a cube.
            go.AddComponent<Renderer>();
            go.AddComponent<Collider>();
            return go;
        }

        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);

        /// <summary>An active object by name, or by path "a/b/c" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string p = name.TrimStart('/');
                int i = p.IndexOf('/');
                string first = p.Substring(0, i), rest = p.Substring(i + 1);
                foreach (var root in Engine.roots.ToArray())
                {
                    if (root.destroyed || root.name != first) continue;
                    Transform t = root.tr.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var root in Engine.roots.ToArray())
            {
                var found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (go.destroyed || !go.active) return null;
            if (go.name == name) return go;
            foreach (var c in go.tr.children)
            {
                var f = FindIn(c.gameObject, name);
                if (f != null) return f;
            }
            return null;
        }
    }
}
