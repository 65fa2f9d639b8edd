/*
 * Spawns a burst of copies of the image prefab, each with a random colour, launch angle and speed,
 * and animates every copy frame by frame. In Start, LiHua builds one LiHuaData per copy and hands
 * it to a PreLiHua component added to that copy. Each PreLiHua then moves, spins, drifts and drops
 * its copy, changing its own data every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreLiHua : MonoBehaviour
{
    LiHuaData data;
    Vector3 spd;
    Vector3 spdRo;
    /// <summary>
    /// Running vertical deceleration. It starts at data.gspdy and grows by data.gspdy each frame,
    /// so the drop in spdy speeds up over time; e.g. with gspdy 0.1 the per-frame subtractions are
    /// 0.2, 0.3, 0.4 and so on.
    /// </summary>
    float gspdy;
    public void init(LiHuaData _data)
    {
        data = _data;
        gspdy = data.gspdy;
        spd = new Vector3(data.spdx, data.spdy, 0);
        // Random spin of 5 to 10 degrees per frame about z, scaled by gRo every frame afterwards.
        spdRo = new Vector3(0, 0, Random.Range(5f, 10f));
        Debuger.IDebug.Log("spd", spd);
    }
    private void Update()
    {
        RectTransform rt = (RectTransform)transform;
        rt.localPosition += spd;
        rt.localEulerAngles += spdRo;

        data.spdx *= data.gspdx;
        gspdy += data.gspdy;
        spdRo *= data.gRo;
        // spd is rebuilt before spdy is reduced, so each new vertical speed only takes effect on
        // the next frame.
        spd = new Vector3(data.spdx, data.spdy, 0);
        // The subtraction stops once spdy is at or below maxspdy, so maxspdy is the lowest
        // vertical speed reached.
        if (data.spdy > data.maxspdy)
        {
            data.spdy -= gspdy;
        }
    }
}
public class LiHuaData
{
    public float shotAngle;
    public float spdx;
    public float spdy;
    public float gspdx;
    public float gspdy;
    public float gRo;
    public float maxspdy;
}
public class LiHua : MonoBehaviour
{
    public GameObject image;
    public float shotAngleStart;
    public float shotAngleEnd;

    public int num;
    public float spdStart;
    public float spdEnd;
    public float gspdyStart;
    public float gspdyEnd;
    public float gspdxStart;
    public float gspdxEnd;
    public float gRoStart = 0.95f;
    public float gRoEnd = 0.98f;
    public float maxspdy = 5;

    void Start()
    {
        init();
    }
    void init()
    {
        for (int i = 0; i < num; i++)
        {
            GameObject go = GameObject.Instantiate(image);
            go.GetComponent<Image>().color = new Color(Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f));
            go.transform.SetParent(this.transform);
            go.transform.localPosition = Vector3.zero;
            float shotAngle = Random.Range(shotAngleStart, shotAngleEnd);
            float spd = Random.Range(spdStart, spdEnd);
            LiHuaData data = new LiHuaData();
            data.shotAngle = shotAngle;
            data.spdx = Mathf.Cos(shotAngle * Mathf.Deg2Rad) * spd;
            data.spdy = Mathf.Sin(shotAngle * Mathf.Deg2Rad) * spd;
            data.gspdy = Random.Range(gspdyStart, gspdyEnd);
            data.gspdx = Random.Range(gspdxStart, gspdxEnd);
            // gRo defaults to a range of 0.95 to 0.98, so spin decays by 2 to 5 percent per frame.
            data.gRo = Random.Range(gRoStart, gRoEnd);
            data.maxspdy = maxspdy;
            PreLiHua p = go.AddComponent<PreLiHua>();
            p.init(data);
        }
    }

}
