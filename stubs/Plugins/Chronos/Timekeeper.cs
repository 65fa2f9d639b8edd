// Stand-in for Chronos' Timekeeper and GlobalClock.
// GlobalClocks sit on the Timekeeper's object, each under its key; a clock's timeScale is its
// localTimeScale, blended with its parent clock's timeScale (multiplied or added) when it has one.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public class Timekeeper : MonoBehaviour
    {
        public static Timekeeper instance;

        readonly Dictionary<string, GlobalClock> clocks = new Dictionary<string, GlobalClock>();

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        internal void Register(GlobalClock clock)
        {
            clocks[clock.key] = clock;
        }

        public GlobalClock Clock(string key)
        {
            return clocks.TryGetValue(key, out GlobalClock c) && c != null ? c : null;
        }
    }

    public class GlobalClock : MonoBehaviour
    {
        public string key = "Root";
        public float localTimeScale = 1;
        public GlobalClock parent;
        public ClockBlend parentBlend;

        public float timeScale
        {
            get
            {
                if (parent == null) return localTimeScale;
                return parentBlend == ClockBlend.Multiplicative
                    ? parent.timeScale * localTimeScale
                    : parent.timeScale + localTimeScale;
            }
        }

        void Awake()
        {
            GetComponent<Timekeeper>().Register(this);
        }
    }
}
