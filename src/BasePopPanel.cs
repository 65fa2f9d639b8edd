/*
 * Lifecycle base for pop-up views: subclasses override InitView, run once at Start, and InitEvent
 * and RemoveEvent, run on each enable and disable so subscriptions follow visibility.
 */
using UnityEngine;

/// <summary>
/// Base class of view
/// </summary>
public class BasePopPanel : MonoBehaviour
{
    private void Start()
    {
        InitView();
    }

    protected virtual void OnEnable()
    {
        InitEvent();
    }

    protected virtual void OnDisable()
    {
        RemoveEvent();
    }


    public void BeDestroy()
    {
        Destroy(this.gameObject);
    }

    protected virtual void InitEvent()
    {
    }

    protected virtual void RemoveEvent()
    {
    }

    //初始化界面控件
    protected virtual void InitView()
    {
    }
}
