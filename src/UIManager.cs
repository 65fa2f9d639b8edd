/*
 * Builds and manages the UI layers under the scene's Canvas. init finds the layer transforms by
 * path, clears them, opens MainPanel, adds the top bar (plus a gold and diamond panel in debug
 * builds) and moves the top bar down by the height the safe area lacks. Full panels go through
 * UIPanelManager's stack via showPanel and PopPanel, while popups are instantiated straight into
 * ui_popup above one shared dimming image. Every other method relies on the transforms init
 * assigns, so init must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager
{
    public static Canvas canvas;

    private static GameObject ui_root;
    public static Transform ui_panels;
    public static Transform ui_popup;
    public static Transform ui_topbar;
    public static Transform ui_gold_diamond;
    public static Transform ui_click_effect;
    /// <summary>
    /// Created on first showPopUp; cleanAllUI destroys it with the other ui_popup children, after
    /// which the null check in showPopUp recreates it.
    /// </summary>
    public static Image popUpBg;



    public static void init()
    {
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        ui_panels = GameObject.Find("Canvas/ui_panels").transform;
        ui_popup = GameObject.Find("Canvas/ui_popup").transform;
        ui_gold_diamond = GameObject.Find("Canvas/ui_gold_diamond").transform;
        ui_topbar = GameObject.Find("Canvas/ui_topbar").transform;
        ui_click_effect = GameObject.Find("Canvas/ui_click_effect").transform;

        cleanAllUI();
        showPanel("MainPanel");

        if (APKManager.isDebug == true)
        {
            GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("ui/GoldDiamondPanel"), ui_gold_diamond, false);
        }
        GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("ui/TopBar"), ui_topbar, false);

        float Height = Screen.safeArea.height;
        if (Height < Screen.height)
        {
            // Example: a 1125-wide screen whose safe area is 132 pixels shorter gives UIHeight =
            // 132 * 750 / 1125 = 88, so the top bar moves down 88 units of the 750-wide design.
            float realHeight = Screen.height - Height;
            /// Screen.height / Screen.width = 1334/UIHeight
            float UIHeight = (realHeight ) * 750 / Screen.width;
            Eee.Invoke(UIEvent.show_log,realHeight+" 刘海:"+UIHeight.ToString());
            //刘海高度132 ,750宽度，1334高度
            ui_topbar.GetComponent<RectTransform>().anchoredPosition = new  Vector2(0, -(int)UIHeight);
        }
    }

    public static void cleanAllUI()
    {
        // The panel stack is cleared before the layer children are destroyed; ui_click_effect is
        // left untouched.
        UIPanelManager.Instance.cleanAllPanel();
        GameObjectTool.DestroyAllChildrenImm(ui_panels);
        GameObjectTool.DestroyAllChildrenImm(ui_popup);
        GameObjectTool.DestroyAllChildrenImm(ui_gold_diamond);
        GameObjectTool.DestroyAllChildrenImm(ui_topbar);
    }

    public static void PopNormalTips(string tips)
    {
        GameObject ui_prefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("ui/prefabs/preSystemTips"), ui_popup, false);
        ui_prefab.GetComponent<CommonTips>().Init(tips,1);
    }





    public static void showPanel(string type)
    {
        UIPanelManager.Instance.PushPanel(type);
        AudioManager.S.PlayPanelOpen();
    }

    public static void PopPanel()
    {
        UIPanelManager.Instance.PopPanel();
        AudioManager.S.PlayPanelClose();
    }

    // 打开弹窗
    public static GameObject showPopUp(string type, bool showAlpha = true)
    {
        if (popUpBg == null)
        {
            popUpBg = new GameObject("popBg").AddComponent<Image>();
            popUpBg.transform.SetParent(ui_popup);
            popUpBg.color = new Color(0, 0, 0, 0.5f);
            popUpBg.sprite = AtlasManager.getSpriteInAtlas(KAtlas.common2, "common_alphabg");
            popUpBg.type = UnityEngine.UI.Image.Type.Sliced;
            popUpBg.transform.localScale = Vector3.one;
            popUpBg.rectTransform.offsetMax = Vector2.zero;
            popUpBg.rectTransform.offsetMin = Vector2.zero;
            popUpBg.rectTransform.anchorMax = Vector2.one;
            popUpBg.rectTransform.anchorMin = Vector2.zero;
            popUpBg.rectTransform.pivot = Vector2.one * 0.5f;
            popUpBg.gameObject.layer = LayerMask.NameToLayer("UI");
        }
        popUpBg.gameObject.SetActive(showAlpha);
        // Moving the dim to the last index and then appending the popup places the new popup
        // directly above it.
        popUpBg.transform.SetSiblingIndex(ui_popup.childCount - 1);
        UIPanelInfo info = UIPanelManager.Instance.getInfoByType(type) ;
        string path = info.path;
        // When GameManager.isShowXXLAd is true, info.AD is appended to the path, e.g. path
        // "ui/Shop" and AD "_ad" load "ui/Shop_ad".
        if (GameManager.isShowXXLAd == true)
        {
            path += info.AD;
        }
        GameObject ui_prefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(path), ui_popup, false);
        // Named after type so hidePopUp can find it with ui_popup.Find; it then scales from 0.5 to
        // 1 over 0.3 seconds.
        ui_prefab.name = type;
        ui_prefab.transform.localScale = Vector3.one * 0.5f;
        ui_prefab.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        //播放音效
        AudioManager.S.PlayPanelOpen();
        return ui_prefab;
    }
    // 隐藏弹窗,是否只是删除最上面的界面（不做设计）
    public static void hidePopUp(string type, bool isfast = false)
    {
        Transform panel = ui_popup.Find(type);
        if (panel != null)
        {
            panel.transform.localScale = Vector3.one;
            int index = panel.GetSiblingIndex();
            // The dim goes two places below the closing popup, behind the one beneath it: children
            // A, dim, B with B at 2 become dim, A, B, so A stays dimmed. The closing popup has not
            // been destroyed yet here, so two or fewer children means only the dim and this popup
            // remain, and the dim is hidden.
            popUpBg.transform.SetSiblingIndex(Mathf.Max(0, index - 2));
            if (ui_popup.childCount <= 2)
            {
                popUpBg.gameObject.SetActive(false);
            }
            if (isfast == true)
            {
                panel.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(panel.gameObject);
            }
            else
            {
                panel.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
                {
                    panel.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(panel.gameObject);
                });
            }
            //播放音效
            AudioManager.S.PlayPanelClose();
        }
    }

}
