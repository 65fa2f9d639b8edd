/*
 * Red dot for star level-up. For the star_lvup type it listens for star-experience and star-level
 * updates, and shows itself once experience reaches the next level's praiseNum. Other types
 * subscribe to nothing.
 */
using UnityEngine;

public class RedPoint : MonoBehaviour {
    public RedpointEnum type;
    private void Start()
    {
        if (type == RedpointEnum.star_lvup)
        {
            Eee.on(UIEvent.update_star_exp, exp_update);
            Eee.on(UIEvent.update_kitchen_starlv, exp_update);
            exp_update();
        }
    }

    void OnDestroy()
    {
        Eee.off(UIEvent.update_star_exp, exp_update);
        Eee.off(UIEvent.update_kitchen_starlv, exp_update);
    }

    void exp_update(EventData ed = null)
    {
        int ep = GameManager.km.kitchen_starExp;
        // For example, 120 experience against a next-level praiseNum of 100 shows the dot.
        var starD = xls.starData.getItem(GameManager.km.kitchen_starLv+1);
        if (ep < starD.praiseNum)
        {
            hide();
        }
        else
        {
            show();
        }
    }
    void hide()
    {
        gameObject.SetActive(false);
    }
    void show()
    {
        gameObject.SetActive(true);
    }
}
