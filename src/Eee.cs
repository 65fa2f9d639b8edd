/*
 * A static event hub that maps each enum value to one DelegateEvent. on creates the entry when
 * needed and adds a handler, off removes one, and send and Invoke wrap the payload and type in an
 * EventData and call every handler for that type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 事件管理
/// </summary>
public class Eee
{

    /// <summary>
    /// 缓存事件监听
    /// </summary>
    private static Dictionary<Enum, DelegateEvent> eventTypeListeners = new Dictionary<Enum, DelegateEvent>();

    /// <summary>
    /// 监听事件
    /// </summary>
    public static void on(Enum type, DelegateEvent.EventHandler listenerFunc)
    {
        DelegateEvent eventfunc;
        if (eventTypeListeners.ContainsKey(type))
            eventfunc = eventTypeListeners[type];
        else
        {
            eventfunc = new DelegateEvent();
            eventTypeListeners[type] = eventfunc;
        }
        // Handlers are not checked for duplicates, so one added twice runs twice on each send.
        eventfunc.addListener(listenerFunc);
    }

    /// <summary>
    /// 取消监听某个事件
    /// </summary>
    public static void off(Enum type, DelegateEvent.EventHandler listenerFunc)
    {
        // A null handler or an event type with no entry is ignored.
        if (listenerFunc == null) return;
        if (!eventTypeListeners.ContainsKey(type)) return;
        eventTypeListeners[type].removeListener(listenerFunc);
    }

    /// <summary>
    /// 向监听了 type 的 listeners 发送消息体 data
    /// </summary>
    public static void send(Enum type, object data = null)
    {
        Eee.Invoke(type, data);
    }

    public static void Invoke(Enum type, object data = null)
    {
        // Nothing is sent, and no EventData is built, for a type nobody has subscribed to.
        if (!eventTypeListeners.ContainsKey(type)) return;
        EventData eventData = new EventData();
        eventData.type = type;
        eventData.data = data;
        eventTypeListeners[type].Handle(eventData);
    }

}
