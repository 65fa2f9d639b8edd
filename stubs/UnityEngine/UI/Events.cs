// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners are not part of an object's copy, as in Unity: a clone starts with none.
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call) { (calls ??= new List<UnityAction>()).Add(call); }
        public void RemoveListener(UnityAction call) { calls?.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { calls?.Clear(); }

        // Listeners added or removed while it runs take effect from the next Invoke.
        public void Invoke()
        {
            if (calls == null) return;
            foreach (UnityAction c in calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call) { (calls ??= new List<UnityAction<T0>>()).Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls?.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { calls?.Clear(); }

        public void Invoke(T0 arg0)
        {
            if (calls == null) return;
            foreach (UnityAction<T0> c in calls.ToArray()) c(arg0);
        }
    }
}
