/*
 * Plays a 30-frame sprite sheet on a RawImage by stepping its uvRect through a 5-column, 6-row
 * grid about every 0.034 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FlyBox : MonoBehaviour
{
    RawImage image;

    float w = 0.2f;
    float h = 0.1667f;

    List<Vector2Int> arr = new List<Vector2Int>();

    int index = 0;

    // Use this for initialization
    void Start()
    {

        image = transform.GetComponent<RawImage>();
        // Rows are added from 5 down to 0 so playback starts at the top of the texture, where UV y
        // is highest.
        for (int i = 5; i >= 0; i--)
        {
            for (int j = 0; j < 5; j++)
            {
                arr.Add(new Vector2Int(i, j));
            }
            
        }
    }

    public void startAni()
    {
        // Cancelling first keeps repeated startAni calls from stacking extra repeats.
        stopAni();

        InvokeRepeating("updateFrame", 0.1f,0.034f);
    }

    public void stopAni()
    {
        CancelInvoke("updateFrame");
    }

    void updateFrame()
    {

        // Index 5 is row 4, column 0, which gives uvRect x 0 and y about 0.667, with a size of 0.2
        // by 0.1667.
        Rect r = new Rect(w * arr[index].y,h*arr[index].x,w,h);
        image.uvRect = r;
        index++;
        if (index >= 30)
        {
            index = 0;
        }

    }
    
}
