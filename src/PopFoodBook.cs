/*
 * Food-book popup with two tabs that rebuild the same list in two styles. Start reads the buttons'
 * original sibling indices, then opens on the normal tab. Selecting a tab enlarges its button to
 * 260 by 80, shrinks the other to 252 by 72 and reorders the two in the hierarchy. showList clears
 * Content and adds one row per foodeatData item, using PreFoodInfo rows for the normal tab and
 * PrePFoodInfo rows for the perfect tab.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopFoodBook : MonoBehaviour
{
    public Button btn_normal;
    public Button btn_perfect;

    public Button btn_black;

    public Transform Content;

    private int sibling_normal;
    private int sibling_perfect;
    void Start()
    {
        btn_black.onClick.AddListener(clickClose);
        btn_normal.onClick.AddListener(clickNormal);
        btn_perfect.onClick.AddListener(clickPerfect);

        // These indices must be read before the first clickNormal, because the tab handlers move
        // the buttons and only these stored values can restore the original order.
        sibling_normal = btn_normal.transform.GetSiblingIndex();
        sibling_perfect = btn_perfect.transform.GetSiblingIndex();

        clickNormal();

    }


    private void clickClose()
    {
        UIManager.hidePopUp("PopFoodBook");
    }

    private void clickNormal()
    {
        Debuger.IDebug.Log("+++++clickNormal+++");
        btn_normal.rectTransform().sizeDelta = new Vector2(260, 80);
        btn_perfect.rectTransform().sizeDelta = new Vector2(252, 72);

        btn_normal.transform.SetSiblingIndex(sibling_normal);
        btn_perfect.transform.SetSiblingIndex(sibling_perfect);

        showList(true);
    }

    private void clickPerfect()
    {
        btn_normal.rectTransform().sizeDelta = new Vector2(252, 72);
        btn_perfect.rectTransform().sizeDelta = new Vector2(260, 80);

        // The two buttons exchange their original positions, so the draw order between them is
        // reversed; clickNormal puts it back.
        btn_normal.transform.SetSiblingIndex(sibling_perfect);
        btn_perfect.transform.SetSiblingIndex(sibling_normal);

        showList(false);
    }

    public void showList(bool isNormal)
    {
        // Existing rows are destroyed first, so switching tabs replaces the list rather than
        // adding to it.
        GameObjectTool.DestroyAllChildrenImm(Content);
        var all = xls.foodeatData.getItems();
        for (int i = 0; i < all.Count; i++)
        {
            if (isNormal)
            {
                var go = AssetManager.LoadAssetInRoot("ui/prefabs/pre_food_info");
                go.transform.SetParent(Content);
                go.transform.localScale = Vector3.one;
                go.AddComponent<PreFoodInfo>().init(all[i]);
            }
            else
            {
                var go = AssetManager.LoadAssetInRoot("ui/prefabs/pre_food_info_p");
                go.transform.SetParent(Content);
                go.transform.localScale = Vector3.one;
                go.AddComponent<PrePFoodInfo>().init(all[i]);
            }
        }
    }
}
