/*
 * Measures frames per second over real time and draws the result as red on-screen text. Update
 * counts frames and, once more than updateInterval seconds have passed, turns the count into a
 * rate; OnGUI shows only the last computed rate.
 */
using UnityEngine;
using System.Numerics;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5f; //帧数刷新时间
    private double lastInterval; //上一次更新时间
    private int frames = 0; //总帧数
    private float fps; //最终得出的帧数
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
        Application.targetFrameRate = 60; //将目标帧率设置为60帧
        BigInteger a = 10000;
        Debuger.IDebug.Log("测试",StringUtil.getValidString(a));
    }
   
    private void OnGUI()
    {
        GUIStyle bb = new GUIStyle();
        bb.normal.background = null; //这是设置背景填充的
        bb.normal.textColor = new Color(1, 0, 0); //设置字体颜色的
        bb.fontSize = 40; //当然，这是字体大小
        //显示FPS
        GUILayout.Label("       " + fps.ToString("f2"), bb);
    }
    void Update()
    {
        //显示帧率
        frames++;
        float timeNow = Time.realtimeSinceStartup; //正在启动实时
        if (timeNow > lastInterval + updateInterval)
        {
            // Rate is frames over elapsed seconds, e.g. 31 frames in 0.52 s gives about 59.6.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
