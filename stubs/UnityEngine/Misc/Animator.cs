// Stand-in for Unity's Animator, StateMachineBehaviour, AnimatorStateInfo and AnimatorControllerParameter.
// No clips are played; what the game sees of an animator controller is given by two fields in its view:
//   behaviours = "State:TypeName;State2:TypeName2"   StateMachineBehaviour types attached to a state
//                (a state may be listed more than once); each Animator makes its own instances.
//   events     = "State:time:method:arg;..."          animation events of a state: when the state has
//                played `time` seconds (at speed 1), `method` is sent to the Animator's object with
//                SendMessage, with `arg` converted to the receiver's parameter type (int, float, bool,
//                string); with no `arg` (e.g. "show:0.5:AddAnimStart") the method is called without one.
// The first state named in `events` is the default state: it is entered whenever the Animator is enabled
// (on activation too). Play/CrossFade/PlayInFixedTime by name enter that state; Play(0) and
// PlayInFixedTime(0) restart the current state; SetTrigger(name) enters the state of the same name
// if `behaviours` or `events` lists it (as the Button's "Pressed" trigger enters its Pressed state).
// As in Unity, a state is entered at the Animator's next update (the frame's Update): OnStateEnter of
// its behaviours runs, then its time runs at deltaTime * speed and each event runs once per entry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    // A parameter of the animator (here: each integer parameter that has been set).
    public class AnimatorControllerParameter
    {
        public string name;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public string behaviours;
        public string events;
        public float speed = 1;

        [NonSerialized] Dictionary<string, int> ints;
        [NonSerialized] Dictionary<string, List<StateMachineBehaviour>> machines;
        [NonSerialized] List<Ev> parsedEvents;
        [NonSerialized] string state, pending;
        [NonSerialized] float stateTime;
        [NonSerialized] int nextEvent;

        struct Ev { public string state, method, arg; public float time; }

        List<Ev> Events()
        {
            if (parsedEvents != null) return parsedEvents;
            var list = new List<Ev>();
            if (string.IsNullOrEmpty(events)) return parsedEvents = list;
            foreach (string part in events.Split(';'))
            {
                string[] f = part.Trim().Split(':', 4);
                if (f.Length < 3) continue;
                list.Add(new Ev
                {
                    state = f[0], time = float.Parse(f[1], CultureInfo.InvariantCulture),
                    method = f[2], arg = f.Length > 3 ? f[3] : ""
                });
            }
            return parsedEvents = list.OrderBy(e => e.time).ToList();
        }

        Dictionary<string, List<StateMachineBehaviour>> Machines()
        {
            if (machines != null) return machines;
            machines = new Dictionary<string, List<StateMachineBehaviour>>();
            if (string.IsNullOrEmpty(behaviours)) return machines;
            foreach (string part in behaviours.Split(';'))
            {
                string[] f = part.Trim().Split(':');
                if (f.Length != 2) continue;
                Type t = FindType(f[1].Trim());
                if (t == null) { Debug.LogError("Animator: no StateMachineBehaviour " + f[1]); continue; }
                if (!machines.TryGetValue(f[0], out var l)) machines[f[0]] = l = new List<StateMachineBehaviour>();
                l.Add((StateMachineBehaviour)Activator.CreateInstance(t, true));
            }
            return machines;
        }

        static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == name && typeof(StateMachineBehaviour).IsAssignableFrom(t)) return t;
            return null;
        }

        string DefaultState()
        {
            if (string.IsNullOrEmpty(events)) return null;
            return events.Split(';')[0].Trim().Split(':')[0];
        }

        bool Lists(string s)
        {
            if (Machines().ContainsKey(s)) return true;
            foreach (Ev e in Events()) if (e.state == s) return true;
            return false;
        }

        void OnEnable() { state = null; pending = DefaultState(); }

        void Update()
        {
            if (pending != null)
            {
                state = pending;
                pending = null;
                stateTime = 0;
                nextEvent = 0;
                if (Machines().TryGetValue(state, out var l))
                    foreach (var b in l.ToArray()) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
                if (pending != null) return;
            }
            if (state == null) return;
            stateTime += Time.deltaTime * speed;
            List<Ev> evs = Events().FindAll(e => e.state == state);
            string entered = state;
            while (nextEvent < evs.Count && evs[nextEvent].time <= stateTime + 1e-4f)
            {
                Ev e = evs[nextEvent++];
                Fire(e);
                if (state != entered || pending != null || !isActiveAndEnabled) return;
            }
        }

        void Fire(Ev e)
        {
            if (e.arg == "") { SendMessage(e.method); return; }
            Type pt = typeof(string);
            foreach (Component c in GetComponents<Component>())
                foreach (MethodInfo m in Engine.Methods(c.GetType(), e.method))
                    if (m.GetParameters().Length == 1) { pt = m.GetParameters()[0].ParameterType; goto found; }
            found:
            object v = e.arg;
            if (pt == typeof(int)) v = int.Parse(e.arg, CultureInfo.InvariantCulture);
            else if (pt == typeof(float)) v = float.Parse(e.arg, CultureInfo.InvariantCulture);
            else if (pt == typeof(bool)) v = bool.Parse(e.arg);
            SendMessage(e.method, v);
        }

        public void Play(string stateName) { pending = stateName; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { pending = stateName; }

        // Only hash 0, "the current state", is in use: the current (or about to be entered) state restarts.
        public void Play(int stateNameHash) { Restart(stateNameHash); }
        public void PlayInFixedTime(int stateNameHash) { Restart(stateNameHash); }

        void Restart(int hash)
        {
            if (hash != 0) { Debug.LogWarning("Animator: no state with hash " + hash); return; }
            pending ??= state;
        }

        public void SetTrigger(string name) { if (Lists(name)) pending = name; }
        public void SetInteger(string name, int value) { (ints ??= new Dictionary<string, int>())[name] = value; }
        public int GetInteger(string name) { return ints != null && ints.TryGetValue(name, out int v) ? v : 0; }
        public AnimatorControllerParameter[] parameters =>
            ints == null ? new AnimatorControllerParameter[0] : ints.Keys.Select(k => new AnimatorControllerParameter { name = k }).ToArray();
    }
}
