/*
 * Returns its object to the LeanPool one second after init is called.
 */
using UnityEngine;
using Lean.Pool;

public class ClickEffect : MonoBehaviour
{
    // Use this for initialization
    public void init()
    {
        Invoke("destroyEffect", 1f);
    }

    private void destroyEffect()
    {
        LeanPool.Despawn(gameObject);
    }
}
