/*
 * Puts the main camera at a given position and rotation, either tweened with DOTween over one
 * second or set at once.
 */
using DG.Tweening;
using UnityEngine;

public class CameraManager
{
    public static void moveTo(bool istween, Vector3 v3, Vector3 ro)
    {
        if (istween)
        {
            Camera.main.transform.DOMove(v3, 1);
            Camera.main.transform.DORotate(ro, 1);
        }
        else
        {
            Camera.main.transform.localPosition = v3;
            Camera.main.transform.localEulerAngles = ro;
        }
    }

}
