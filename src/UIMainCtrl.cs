/*
 * Finds the nearest upgrade level, counting from and including the given one, where a worker, desk
 * or food unlock is added. Next-searches return -1 when nothing is found. Previous-searches fall
 * back to 1 for workers and desks and to 0 for food.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMainCtrl : MonoBehaviour
{
    public int getNextAddMan( int curr_lv)
    {
        int lv = xls.upmanData.getItems().Count;
        // Checks levels curr_lv up to Count, inclusive. A worker is added where upman[1] is 1.
        for (int temp_lv = curr_lv; temp_lv <= lv; temp_lv++)
        {
            if (xls.upmanData.getItem(temp_lv).upman.Count > 1 && xls.upmanData.getItem(temp_lv).upman[1] == 1)
            {
                return temp_lv;
            }
        }
        return -1;
    }
    public int getPrevAddMan(int curr_lv)
    {
        int lv = xls.upmanData.getItems().Count;
        for (int temp_lv = curr_lv; temp_lv > 0; temp_lv--)
        {
            if (xls.upmanData.getItem(temp_lv).upman.Count > 1 && xls.upmanData.getItem(temp_lv).upman[1] == 1)
            {
                return temp_lv;
            }
        }
        return 1;
    }
    public int getNextAddDesk(int curr_lv)
    {
        int lv = xls.updeskData.getItems().Count;
        for (int temp_lv = curr_lv; temp_lv <= lv; temp_lv++)
        {
            // A desk level is marked by updateDesk[2] equal to 1, so entries with fewer than three
            // values are skipped.
            if (xls.updeskData.getItem(temp_lv).updateDesk.Count > 2 && xls.updeskData.getItem(temp_lv).updateDesk[2] == 1)
            {
                return temp_lv;
            }
        }
        return -1;
    }
    public int getPrevAddDesk(int curr_lv)
    {
        int lv = xls.updeskData.getItems().Count;
        for (int temp_lv = curr_lv; temp_lv > 0; temp_lv--)
        {
            if (xls.updeskData.getItem(temp_lv).updateDesk.Count > 2 && xls.updeskData.getItem(temp_lv).updateDesk[2] == 1)
            {
                return temp_lv;
            }
        }
        return 1;
    }
    public int getNextAddFood(int curr_lv)
    {
        int unlock = GameManager.upfoodData.unlock;
        int lv = xls.upfoodData.getItems().Count;
        for (int temp_lv = curr_lv; temp_lv <= lv; temp_lv++)
        {
            // Finds the first level whose unlock is above the current one. With current unlock 3
            // and levels 10–12 at 3, 3, 4, getNextAddFood(10) returns 12.
            if (xls.upfoodData.getItem(temp_lv).unlock>unlock)
            {
                return temp_lv;
            }
        }
        return -1;
    }
    public int getPrevAddFood(int curr_lv)
    {
        int unlock = GameManager.upfoodData.unlock;
        for (int temp_lv = curr_lv; temp_lv > 0; temp_lv--)
        {
            // Goes downward to the first level whose unlock is below the current unlock.
            if (xls.upfoodData.getItem(temp_lv).unlock < unlock)
            {
                return temp_lv;
            }
        }
        return 0;
    }
}
