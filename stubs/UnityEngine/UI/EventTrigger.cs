// Stand-in for Unity's UnityEngine.EventSystems pointer events (EventTrigger, BaseEventData, PointerEventData)
// and HostPointer, through which the host program plays the EventSystem's part:
//   HostPointer.Click(go): the Button on go, if go is active in the hierarchy and the button enabled and
//     interactable: sets the "Pressed" trigger of go's Animator (if any, enabled), then onClick.Invoke().
//   HostPointer.Down(go) / Up(go): OnPointerDown / OnPointerUp, with a PointerEventData, of every
//     active and enabled EventTrigger on go (whose base methods run its PointerDown / PointerUp entries).
// Each returns whether the event reached a component. An exception thrown by a handler is logged and
// the call goes on, as Unity's EventSystem does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        internal BaseEventData() { }
    }

    public class PointerEventData : BaseEventData
    {
        internal PointerEventData() { }
    }

    public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
    }

    public static class HostPointer
    {
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            Button b = go.GetComponent<Button>();
            if (b == null || !b.enabled || !b.interactable) return false;
            Run(() =>
            {
                Animator a = go.GetComponent<Animator>();
                if (a != null && a.enabled) a.SetTrigger("Pressed");
                b.onClick.Invoke();
            });
            return true;
        }

        public static bool Down(GameObject go) { return Send(go, true); }
        public static bool Up(GameObject go) { return Send(go, false); }

        static bool Send(GameObject go, bool down)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool reached = false;
            foreach (EventTrigger t in go.GetComponents<EventTrigger>())
            {
                if (t == null || !t.enabled) continue;
                reached = true;
                var data = new PointerEventData();
                Run(() => { if (down) t.OnPointerDown(data); else t.OnPointerUp(data); });
            }
            return reached;
        }

        static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }
    }
}
