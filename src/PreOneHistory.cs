/*
 * Fills one history row's body from a OneHistory: star count and star image, a rating text whose
 * string id is 1018 plus pingjia, and a position label with a 1-based index.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreOneHistory : MonoBehaviour
{
    private OneHistory data;

    public static string[] pingjia_arr = new string[]{ "", "", "" };

    public void init(OneHistory one)
    {
        data = one;
        Transform body = transform.Find("body");

        body.Find("txt_stars").GetComponent<Text>().text = one.curr_star + " Stars";

        // The rating picks a text id from 1018 upward, so pingjia 2 reads string 1020.
        body.Find("txt_good").GetComponent<Text>().text = LangManager.getStringById(1018 + one.pingjia);
        body.Find("txt_index").GetComponent<Text>().text = LangManager.getStringById(1021, one.index + 1);

        GameManager.showStar(body.Find("img_star").GetComponent<Image>(), one.curr_star);
    }
}
