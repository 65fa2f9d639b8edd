using UnityEngine;

/// <summary>
/// 界面基类, 由 UIPanelManager 入栈出栈
/// </summary>
public class BasePanel : MonoBehaviour
{
    //界面显示
    public virtual void OnEnter()
    {
        gameObject.SetActive(true);
    }

    //上面压了别的界面
    public virtual void OnPause()
    {
        gameObject.SetActive(false);
    }

    //上面的界面出栈了
    public virtual void OnResume()
    {
        gameObject.SetActive(true);
    }

    //界面出栈
    public virtual void OnExit()
    {
        gameObject.SetActive(false);
    }
}
