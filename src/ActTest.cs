/*
 * Sets the Animator's act integer to 1 at start, then to 2 two seconds later.
 */
using UnityEngine;

public class ActTest : MonoBehaviour
{
    Animator ani;
    void Start()
    {
        ani = transform.GetComponent<Animator>();
        ani.SetInteger("act",1);
        Invoke("appare",2);
    }
    void appare()
    {
        ani.SetInteger("act", 2);
    }
}
