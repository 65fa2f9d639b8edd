/*
 * Stores two integers i and j and an angle, all set at once by init.
 */
using UnityEngine;

public class SheBei : MonoBehaviour
{
    public int i;
    public int j;
    public int angle;

    public void init(int _i, int _j, int _angle)
    {
        i = _i;
        j = _j;
        angle = _angle;
    }
}
