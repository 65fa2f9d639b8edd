// Stand-in for Unity's object copying (Instantiate): a GameObject tree with its components and their serialized
// fields. Copied as Unity serializes: public and [SerializeField] fields (all fields of engine components), not
// [NonSerialized]; object references into the copied tree point to the copies; lists, arrays and [Serializable]
// classes are copied deeply; other values (delegates, dictionaries...) keep what the new component's constructor gave.
#pragma warning disable SYSLIB0050 // the serialization markers are read as Unity reads them
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject CloneTree(GameObject src, bool asAsset, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = Shell(src, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map, 0);
            if (!asAsset)
            {
                MakeLive(copy);
                Engine.roots.Add(copy);
            }
            return copy;
        }

        static void MakeLive(GameObject g)
        {
            g.asset = false;
            foreach (var c in g.comps) if (!(c is Transform)) Engine.comps.Add(c);
            foreach (var ch in g.tr.children) MakeLive(ch.gameObject);
        }

        static GameObject Shell(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name, true) { active = s.active, tag = s.tag, layer = s.layer };
            Transform st = s.tr, gt = g.tr;
            if (st is RectTransform sr)
            {
                var gr = Engine.MakeRect(g);
                gr.anchored = sr.anchored; gr.z = sr.z; gr.sizeDelta = sr.sizeDelta;
                gr.anchorMin = sr.anchorMin; gr.anchorMax = sr.anchorMax; gr.pivot = sr.pivot;
                gt = gr;
            }
            else gt.lpos = st.lpos;
            gt.lrot = st.lrot; gt.lscale = st.lscale;
            map[s] = g; map[st] = gt;
            foreach (var c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                g.comps.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            if (parent != null) { gt.parentTr = parent; parent.children.Add(gt); }
            foreach (var ch in st.children)
                if (!ch.destroyed) Shell(ch.gameObject, gt, map, pairs);
            return g;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static bool Serialized(FieldInfo f) =>
            (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && !f.IsLiteral &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.DeclaringType.Assembly == engine);

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (Serialized(f)) yield return f;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(type))
                if (TryCopy(f.GetValue(from), map, depth, out object v)) f.SetValue(to, v);
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            // A null field is copied as null here, even when its type is a plain [Serializable]
            // class, whereas Unity's serializer keeps no null for such fields and gives the copy a
            // new instance with default values.
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
            Type vt = v.GetType();
            if (vt.IsValueType || v is string) return true;
            if (v is Delegate || depth > 8) return false;
            if (vt.IsArray && vt.GetArrayRank() == 1)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!TryCopy(a.GetValue(i), map, depth + 1, out object e)) return false;
                    na.SetValue(e, i);
                }
                r = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)v)
                {
                    if (!TryCopy(item, map, depth + 1, out object e)) return false;
                    l.Add(e);
                }
                r = l;
                return true;
            }
            if ((vt.Attributes & TypeAttributes.Serializable) != 0 && !vt.IsGenericType && vt.Assembly != typeof(object).Assembly
                && !vt.FullName.StartsWith("System.", StringComparison.Ordinal))
            {
                object n = vt.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(vt)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(v, n, vt, map, depth + 1);
                r = n;
                return true;
            }
            return false;
        }
    }
}
