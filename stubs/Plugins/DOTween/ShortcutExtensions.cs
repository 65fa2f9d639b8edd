// Stand-in for DOTween's shortcut extensions (DOScale, DOMove, DOColor, ...): each starts a tween
// from the target's value when the tween starts (after its delay) to the given end value.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, but this stub keeps only Fast
    /// and FastBeyond360.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    /// <summary>
    /// DOTween's PathType also has Linear and CubicBezier, but only CatmullRom is here.
    /// </summary>
    public enum PathType { CatmullRom }
    /// <summary>
    /// DOTween's PathMode also has Ignore, TopDown2D and Sidescroller2D, but only Full3D is here.
    /// </summary>
    public enum PathMode { Full3D }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 to, float duration) =>
            Run(t, duration, () => t.localScale, v => t.localScale = v, (a, e) => a + (to - a) * e);

        public static Tween DOMove(this Transform t, Vector3 to, float duration) =>
            Run(t, duration, () => t.position, v => t.position = v, (a, e) => a + (to - a) * e);

        public static Tween DOLocalMove(this Transform t, Vector3 to, float duration) =>
            Run(t, duration, () => t.localPosition, v => t.localPosition = v, (a, e) => a + (to - a) * e);

        public static Tween DOLocalMoveY(this Transform t, float to, float duration) =>
            Run(t, duration, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, (a, e) => a + (to - a) * e);

        public static Tween DOLocalMoveZ(this Transform t, float to, float duration) =>
            Run(t, duration, () => t.localPosition.z, z => { Vector3 p = t.localPosition; p.z = z; t.localPosition = p; }, (a, e) => a + (to - a) * e);

        /// <summary>Fast: the shortest way to the end rotation.</summary>
        public static Tween DORotate(this Transform t, Vector3 to, float duration) =>
            Run(t, duration, () => t.rotation, q => t.rotation = q, (a, e) => Slerp(a, Quaternion.Euler(to), e));

        /// <summary>FastBeyond360 turns the euler angles themselves, so 0 to 360 is a whole turn.</summary>
        public static Tween DOLocalRotate(this Transform t, Vector3 to, float duration, RotateMode mode)
        {
            if (mode == RotateMode.Fast)
                return Run(t, duration, () => t.localRotation, q => t.localRotation = q, (a, e) => Slerp(a, Quaternion.Euler(to), e));
            return Run(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, (a, e) => a + (to - a) * e);
        }

        /// <summary>Along a Catmull-Rom curve from the current local position through the points, at even speed.</summary>
        public static Tween DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            // pathType and pathMode are never read, so the curve is always Catmull-Rom through p.
            // The first slot of p is filled with the local position when the tween starts.
            Vector3[] p = new Vector3[path.Length + 1];
            path.CopyTo(p, 1);
            return Run(t, duration, () => p[0] = t.localPosition, v => t.localPosition = v, (a, e) => CatmullRom(p, e));
        }

        public static Tween DOAnchorPosX(this RectTransform t, float to, float duration) =>
            Run(t, duration, () => t.anchoredPosition.x, x => { Vector2 p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, (a, e) => a + (to - a) * e);

        public static Tween DOAnchorPosY(this RectTransform t, float to, float duration) =>
            Run(t, duration, () => t.anchoredPosition.y, y => { Vector2 p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, (a, e) => a + (to - a) * e);

        public static Tween DOSizeDelta(this RectTransform t, Vector2 to, float duration) =>
            Run(t, duration, () => t.sizeDelta, v => t.sizeDelta = v, (a, e) => a + (to - a) * e);

        public static Tween DOColor(this Image img, Color to, float duration) =>
            Run(img, duration, () => img.color, c => img.color = c,
                (a, e) => new Color(a.r + (to.r - a.r) * e, a.g + (to.g - a.g) * e, a.b + (to.b - a.b) * e, a.a + (to.a - a.a) * e));

        public static Tween DOFillAmount(this Image img, float to, float duration) =>
            Run(img, duration, () => img.fillAmount, f => img.fillAmount = f, (a, e) => a + (to - a) * e);

        /// <summary>Stops the tweens of this target; with complete, each first jumps to its end and calls OnComplete.</summary>
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        // A tween of one value: `from` is read when the tween starts, `at(from, eased)` is set each frame.
        static Tween Run<T>(Object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> at)
        {
            T from = default;
            return DOTween.Add(target, duration, () => from = get(), e => set(at(from, e)));
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f)
            {
                float th = MathF.Acos(dot), s = MathF.Sin(th);
                wa = MathF.Sin((1 - t) * th) / s;
                wb = MathF.Sin(t * th) / s;
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        // The point at fraction e of the curve's length (lengths taken along the chords).
        static Vector3 CatmullRom(Vector3[] p, float e)
        {
            int last = p.Length - 1;
            float total = 0;
            for (int i = 0; i < last; i++) total += Vector3.Distance(p[i], p[i + 1]);
            float s = Math.Clamp(e, 0, 1) * total;
            for (int i = 0; i < last; i++)
            {
                float len = Vector3.Distance(p[i], p[i + 1]);
                if (len <= 0 || (s > len && i < last - 1)) { s -= len; continue; }
                float u = Math.Min(s / len, 1);
                Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, last)];
                return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
            }
            return p[last];
        }
    }
}
