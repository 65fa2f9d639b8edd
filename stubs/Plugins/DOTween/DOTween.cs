// Stand-in for DOTween (Demigiant): the tween engine. Tweens are advanced each frame by a hidden
// "[DOTween]" object kept across scenes; a tween whose target object was destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub offers only these nine eases, whereas DOTween's Ease enum has many more, so code
    /// that names any other ease will not build against it.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InCubic, OutCubic, OutCirc, OutBack }

    public class Tween
    {
        internal readonly Object target;
        internal bool active = true;
        internal TweenCallback onComplete;
        readonly float duration;
        readonly Action start;
        readonly Action<float> apply;
        float delay, elapsed;
        Ease ease = Ease.OutQuad; // DOTween's default ease
        int loops = 1, loopsDone;
        bool started;

        internal Tween(Object target, float duration, Action start, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            this.apply = apply;
        }

        /// <summary>
        /// In DOTween these setters are generic extension methods that return the tween's own type;
        /// here they are instance methods that return Tween, so a chain of them ends with a plain
        /// Tween.
        /// </summary>
        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        /// <summary>-1 loops forever; each loop restarts from the start value.</summary>
        public Tween SetLoops(int count) { loops = count; return this; }
        public Tween OnComplete(TweenCallback callback) { onComplete = callback; return this; }

        /// <summary>Moves the tween on by dt seconds; true when it has reached its end.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) { started = true; start(); }
            float pos = elapsed - delay;
            while (duration > 0 && pos >= duration && (loops < 0 || loopsDone + 1 < loops))
            {
                loopsDone++;
                pos -= duration;
                elapsed -= duration;
            }
            if (duration > 0 && pos < duration)
            {
                apply(Evaluate(ease, pos / duration));
                return false;
            }
            apply(1);
            return true;
        }

        internal void Complete()
        {
            if (!started) { started = true; start(); }
            apply(1);
            onComplete?.Invoke();
        }

        // Robert Penner's easing equations, t in 0..1.
        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1; return u * u * u + 1; }
                case Ease.OutCirc: { float u = t - 1; return MathF.Sqrt(1 - u * u); }
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return t * (2 - t); // OutQuad
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        /// <summary>
        /// In DOTween this overload returns a TweenerCore&lt;int, int, NoOptions&gt;, but this stub
        /// returns a plain Tween with no target.
        /// </summary>
        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(null, duration, () => from = getter(), e => setter((int)Math.Round(from + (endValue - from) * e)));
        }

        internal static Tween Add(Object target, float duration, Action start, Action<float> apply)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            Tween t = new Tween(target, duration, start, apply);
            tweens.Add(t);
            return t;
        }

        internal static void Kill(Object target, bool complete)
        {
            foreach (Tween t in tweens.FindAll(x => x.target == (object)target))
            {
                t.active = false;
                tweens.Remove(t);
                if (complete) t.Complete();
            }
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue; // killed by a callback earlier this frame
                bool gone = (object)t.target != null && t.target == null;
                if (gone || t.Advance(dt))
                {
                    t.active = false;
                    tweens.Remove(t);
                    if (!gone) t.onComplete?.Invoke();
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The frame driver on the hidden "[DOTween]" object.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Step(Time.deltaTime);
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Here so that the namespace a `using` in src names exists: options of a tween that has none.
    public struct NoOptions { }
}
