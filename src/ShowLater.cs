/*
 * Hides the object at zero scale with its animator off, then after a table-driven delay grows it
 * to full size over 0.3 s and turns the animator back on.
 */
using UnityEngine;
using DG.Tweening;

public class ShowLater : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.enabled = false;
        }
        GetComponent<Transform>().localScale = new Vector3(0f, 0f, 0);
        // The table value is multiplied by 0.001, e.g. 500 gives a 0.5 s delay.
        Invoke("show", xls.globalData.getItem(11).value*0.001f);
    }


    void show()
    {
        GetComponent<Transform>().DOScale(new Vector3(1f, 1f, 1), 0.30f).OnComplete(()=> {
            GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1);
            Animator animator = GetComponent<Animator>();
            if (animator)
            {
                animator.enabled = true;
            }
        }); 
        
    }
}
