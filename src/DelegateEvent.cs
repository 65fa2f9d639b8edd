using System;
using UnityEngine;


/// <summary>
/// 委托形式
/// </summary>
public class DelegateEvent
{
    /// <summary>
    /// 定义委托事件的参数
    /// </summary>
    public delegate void EventHandler(EventData data = null);

    /// <summary>
    /// 定义委托事件
    /// </summary>
    public event EventHandler eventHandle;

    /// <summary>
    /// 处理
    /// </summary>
    public void Handle(EventData data)
    {
        if (eventHandle != null)
        {
            // If a listener throws, the listeners after it in the chain do not run.
            eventHandle(data);
        }
    }

    /// <summary>
    /// 移出监听
    /// </summary>
    public void removeListener(EventHandler removeHandle)
    {
        //判断是否有监听
        if (eventHandle != null)
        {
            //移除监听
            eventHandle -= removeHandle;
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public void addListener(EventHandler addHandle)
    {
        // Adding the same handler twice makes it run twice. Each removal takes off one copy.
        eventHandle += addHandle;
    }
}
