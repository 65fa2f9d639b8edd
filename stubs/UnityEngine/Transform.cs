// Stand-in for Unity's Transform and RectTransform: hierarchy order, local and world placement, UI anchoring.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lpos;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;

        public Transform parent { get => parentTr; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal Transform root { get { var t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public virtual Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
            set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTr == null ? lrot : parentTr.rotation * lrot;
            set => lrot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>
        /// This is the product of the local scales, axis by axis, with rotation left out. Unity
        /// works from the full matrix, so with a rotated child under a non-uniform parent scale the
        /// two differ; a child turned 90 degrees under a parent scaled (2,1,1) gets x = 2 here but
        /// about 1 in Unity.
        /// </summary>
        internal Vector3 lossyScale => parentTr == null ? lscale : Vector3.Scale(parentTr.lossyScale, lscale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + lrot * Vector3.Scale(lscale, p);
            return parentTr == null ? q : parentTr.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTr != null) p = parentTr.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(lrot) * (p - localPosition);
            return new Vector3(Div(q.x, lscale.x), Div(q.y, lscale.y), Div(q.z, lscale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 eulers) => lrot = lrot * Quaternion.Euler(eulers);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Vector3 wp = position, ls = lossyScale;
            Quaternion wr = rotation;
            bool wasOn = go.activeInHierarchy;
            if (parentTr != null) parentTr.children.Remove(this);
            else Engine.roots.Remove(go);
            parentTr = p;
            if (p != null) p.children.Add(this);
            else if (go.live) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 pl = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(Div(ls.x, pl.x), Div(ls.y, pl.y), Div(ls.z, pl.z));
            }
            if (!go.live) return;
            bool isOn = go.activeInHierarchy;
            if (isOn && !wasOn) Engine.Activate(go);
            else if (!isOn && wasOn) Engine.Deactivate(go);
        }

        List<Transform> Siblings => parentTr?.children;

        public int GetSiblingIndex() => parentTr != null ? parentTr.children.IndexOf(this) : Engine.roots.IndexOf(go);

        public void SetSiblingIndex(int index)
        {
            var list = Siblings;
            // A root object keeps its place here, because roots have no sibling list, whereas in
            // Unity this call reorders the scene's root objects.
            if (list == null) return;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>A child by name or by path "a/b" (inactive ones too).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 anchored;
        internal float z;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get => anchored; set => anchored = value; }

        /// <summary>Size of the rectangle (sizeDelta plus the stretch between the anchors over the parent).</summary>
        public Rect rect
        {
            get
            {
                Vector2 ps = parentTr is RectTransform pr ? pr.rect.size : new Vector2(Screen.width, Screen.height);
                float w = sizeDelta.x + ps.x * (anchorMax.x - anchorMin.x), h = sizeDelta.y + ps.y * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        // the point of the parent's rectangle that anchoredPosition is measured from
        Vector2 AnchorRef()
        {
            if (!(parentTr is RectTransform pr)) return Vector2.zero;
            Rect r = pr.rect;
            return new Vector2(r.x + r.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x),
                               r.y + r.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
        }

        public override Vector3 localPosition
        {
            get { Vector2 a = AnchorRef() + anchored; return new Vector3(a.x, a.y, z); }
            set { anchored = new Vector2(value.x, value.y) - AnchorRef(); z = value.z; }
        }

        public Vector2 offsetMin
        {
            get => anchored - Vector2.Scale(sizeDelta, pivot);
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchored += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchored + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchored += Vector2.Scale(d, pivot);
            }
        }
    }
}
