/*
 * Keeps a stack of UI panels built from the entries of Resources/panels.json. PushPanel pauses the
 * current top and enters the new panel, PopPanel exits the top and resumes the one below, and
 * getPanel instantiates each type once under UIManager.ui_panels, reusing it afterwards.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 界面和弹窗的配置 (Resources/panels.json 的一项)
/// </summary>
public class UIPanelInfo
{
    public string type;
    public string path; //Resources 路径
    public string AD;   //带信息流广告的版本: path + AD
}

/// <summary>
/// 界面栈: 界面放在 UIManager.ui_panels 下, 每种只实例化一次
/// </summary>
public class UIPanelManager
{
    private static UIPanelManager instance;
    public static UIPanelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPanelManager();
            }
            return instance;
        }
    }

    private Dictionary<string, UIPanelInfo> infoDict = new Dictionary<string, UIPanelInfo>();
    private Dictionary<string, BasePanel> panelDict = new Dictionary<string, BasePanel>();
    private Stack<BasePanel> panelStack = new Stack<BasePanel>();

    private UIPanelManager()
    {
        TextAsset ta = Resources.Load<TextAsset>("panels");
        foreach (UIPanelInfo info in JsonConvert.DeserializeObject<List<UIPanelInfo>>(ta.text))
        {
            // A repeated type in the JSON overwrites the earlier entry.
            infoDict[info.type] = info;
        }
    }

    public UIPanelInfo getInfoByType(string type)
    {
        // An unknown type throws KeyNotFoundException.
        return infoDict[type];
    }

    //打开界面: 暂停下面的, 进入新的
    public void PushPanel(string type)
    {
        if (panelStack.Count > 0)
        {
            // Pushing the type already on top pauses and re-enters the same object, leaving it
            // active and on the stack twice.
            panelStack.Peek().OnPause();
        }
        BasePanel panel = getPanel(type);
        panel.OnEnter();
        panelStack.Push(panel);
    }

    //关闭最上面的界面, 恢复下面的
    public void PopPanel()
    {
        // Popping an empty stack does nothing.
        if (panelStack.Count == 0) return;
        panelStack.Pop().OnExit();
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnResume();
        }
    }

    //界面物体由 UIManager 删除, 这里只清记录
    public void cleanAllPanel()
    {
        panelDict.Clear();
        // Cleared panels get no OnExit call.
        panelStack.Clear();
    }

    private BasePanel getPanel(string type)
    {
        BasePanel panel;
        // The null check also catches a destroyed Unity object still in the dictionary, so it is
        // instantiated again.
        if (!panelDict.TryGetValue(type, out panel) || panel == null)
        {
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(getInfoByType(type).path), UIManager.ui_panels, false);
            go.name = type;
            // The prefab must carry a BasePanel, or PushPanel fails on the null result.
            panel = go.GetComponent<BasePanel>();
            panelDict[type] = panel;
        }
        return panel;
    }
}
