/*
 * A floating tip: it sets the text, resets position and scale, rises to local Y 200 over the given
 * duration, then destroys itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CommonTips : MonoBehaviour {
    public Text tips;

    public void Init(string str,float duration = 1f)
    {
        tips.text = str;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.DOLocalMoveY(200,duration).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
