// Stand-in for Chronos' Timeline, Occurrence and the non-generic IComponentTimeline.
// A Timeline in Global mode follows the GlobalClock named globalClockKey (a Local one, having no
// LocalClock here, runs at scale 1). Its time advances by Time.deltaTime x timeScale each frame and
// never goes below 0; a timeline that is not rewindable stops instead of going back. Occurrences run
// Forward when the time passes theirs and Backward when it rewinds past it; a non-repeatable one is
// dropped once undone.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public interface IComponentTimeline
    {
    }

    public abstract class Occurrence
    {
        internal float time;
        internal bool repeatable;
        internal bool done;

        public abstract void Forward();
        public abstract void Backward();
    }

    public class Timeline : MonoBehaviour
    {
        public TimelineMode mode = TimelineMode.Global;
        public string globalClockKey = "Root";
        public bool rewindable = true;

        public float time { get; private set; }

        // Kept in time order.
        readonly List<Occurrence> occurrences = new List<Occurrence>();

        public float timeScale
        {
            get
            {
                float s = 1;
                if (mode == TimelineMode.Global && Timekeeper.instance != null)
                {
                    GlobalClock clock = Timekeeper.instance.Clock(globalClockKey);
                    if (clock == null) Debug.LogError("Chronos: missing global clock " + globalClockKey);
                    else s = clock.timeScale;
                }
                return !rewindable && s < 0 ? 0 : s;
            }
        }

        public float deltaTime => Time.deltaTime * timeScale;

        public TimeState timeState
        {
            get
            {
                float s = timeScale;
                if (s < 0) return TimeState.Reversed;
                if (s == 0) return TimeState.Paused;
                if (s < 1) return TimeState.Slowed;
                return s > 1 ? TimeState.Accelerated : TimeState.Normal;
            }
        }

        public Occurrence Do(bool repeatable, Occurrence occurrence)
        {
            Add(time, repeatable, occurrence);
            occurrence.Forward();
            occurrence.done = true;
            return occurrence;
        }

        public Occurrence Plan(float delay, bool repeatable, Occurrence occurrence)
        {
            Add(time + delay, repeatable, occurrence);
            return occurrence;
        }

        public void Cancel(Occurrence occurrence)
        {
            occurrences.Remove(occurrence);
        }

        // Waits in this timeline's time: slower, paused or rewinding clocks stretch the wait.
        public IEnumerator WaitForSeconds(float seconds)
        {
            float end = time + seconds;
            while (time < end) yield return null;
        }

        void Add(float at, bool repeatable, Occurrence occurrence)
        {
            occurrence.time = at;
            occurrence.repeatable = repeatable;
            int i = occurrences.Count;
            while (i > 0 && occurrences[i - 1].time > at) i--;
            occurrences.Insert(i, occurrence);
        }

        void Update()
        {
            float t = Mathf.Max(0, time + deltaTime);
            if (t > time)
            {
                foreach (Occurrence o in occurrences.ToArray())
                {
                    if (o.time > t) break;
                    if (!o.done && occurrences.Contains(o)) { o.done = true; o.Forward(); }
                }
            }
            else if (t < time)
            {
                for (int i = occurrences.Count - 1; i >= 0 && i < occurrences.Count; i--)
                {
                    Occurrence o = occurrences[i];
                    if (o.time <= t) break;
                    if (!o.done) continue;
                    o.done = false;
                    if (!o.repeatable) occurrences.RemoveAt(i);
                    o.Backward();
                }
            }
            time = t;
        }
    }
}
