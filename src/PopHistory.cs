/*
 * Shows the player's level history as a scrolling list. GameManager.km.allhistory is a JSON array
 * of OneHistory records; an empty string yields an empty list. Rows are built from the last record
 * to the first, with a spacer at the top and another at the bottom, and each row gets a
 * PreOneHistory that fills in its texts. Every frame, the vertical scroll of Content moves a
 * RawImage's texture offset, so the background scrolls with the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Deserialized by Newtonsoft.Json from a JSON array, so its public field names are the keys read
/// from the saved string.
/// </summary>
public class OneHistory
{
    /// <summary>
    /// 当前的位置
    /// </summary>
    public int index;

    /// <summary>
    /// 星星数量
    /// </summary>
    public int curr_star;

    /// <summary>
    /// 打败桌子数量
    /// </summary>
    public int dachu_num;

    /// <summary>
    /// 当前花费的菜的数量
    /// </summary>
    public int curr_food_num;

    /// <summary>
    /// 食材等级
    /// </summary>
    public int upfood_lv;

    /// <summary>
    /// 配人等级
    /// </summary>
    public int upman_lv;

    /// <summary>
    /// 装修等级
    /// </summary>
    public int updesk_lv;

    /// <summary>
    /// 评价
    /// </summary>
    public int pingjia;
}

public class PopHistory : MonoBehaviour
{
    public Button btn_close;
    public RectTransform Content;
    public RawImage rawImage;

    public GameObject prefab;
    public GameObject emptyspace;
    public GameObject emptyspacebig;
    void Start()
    {
        btn_close.onClick.AddListener(clickClose);
        showList();
    }

    private void addEmptySpace()
    {
        var go = Instantiate(emptyspace);
        go.transform.SetParent(Content);
        go.transform.localScale = Vector3.one;
    }

    private void showList()
    {
        addEmptySpace();
        string str = GameManager.km.allhistory;
        List<OneHistory> alldata = new List<OneHistory>();

        // With no saved history the list stays empty and only the two spacers are added.
        if (str != "")
        {
            alldata = JsonConvert.DeserializeObject<List<OneHistory>>(str);
        }

        // Rows are added starting from the last stored record.
        for (int i = alldata.Count - 1; i >= 0; i--)
        {
            var go = Instantiate(prefab);
            go.transform.SetParent(Content);
            go.transform.localScale = Vector3.one;
            // Records at odd indices have their body moved to x 450, so neighbouring rows
            // alternate position; for example index 3 is moved and index 2 keeps the prefab's
            // position.
            if (i % 2 == 1)
            {
                go.transform.Find("body").rectTransform().anchoredPosition = new Vector3(450, -150, 0);
            }
            go.AddComponent<PreOneHistory>().init(alldata[i]);
        }
        addEmptySpace();
    }

    private void clickClose()
    {
        UIManager.hidePopUp("PopHistory");
    }

    private void Update()
    {
        // Content's y position divided by 1103 becomes the texture's vertical offset, so a scroll
        // of 551.5 gives an offset of -0.5.
        rawImage.uvRect = new Rect(0, -Content.anchoredPosition.y / 1103f, 1, 1);
    }
}
