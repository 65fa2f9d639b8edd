/*
 * The main scene's entry script. It reports statistics and sets up APKManager, then 0.1 s later
 * sets up ES3 and the game data and builds kitchen 1. It clears the preload objects after 1 s and
 * sends another statistics event after 10 s.
 */
using UnityEngine;



public class Main : MonoBehaviour
{
    public Transform preload;

    void Start()
    {
        StatisticsManager.S.TaskEvent(1041, 1);
        StatisticsManager.S.EnterMainScene();
        // The int Random.Range excludes its maximum, so this always passes 0, which gives "v1" on
        // a first run.
        APKManager.init(UnityEngine.Random.Range(0, 1));
        Invoke("buildKC", 0.1f);
        vp_Timer.In(1, destroyPreLoad);
        Invoke("heartJump", 10);
        if (APKManager.isDebug)
        {
            gameObject.AddComponent<FPS>();
        }
    }

    void heartJump()
    {
        StatisticsManager.S.TaskDistribute(2021, 1);
    }

    void buildKC()
    {
        ES3.Init();
        initData();
        GameManager.buildKitchen(1);
    }

    void destroyPreLoad()
    {
        GameObjectTool.DestroyAllChildrenImm(preload);
    }

    void initData()
    {
        // A 40 by 40 grid gives mapnum 1600, and mapz is also the row stride used by getPaiDuiNum.
        GameManager.mapz = 40;
        GameManager.mapx = 40;
        GameManager.mapnum = GameManager.mapz * GameManager.mapx;
        GameManager.initData();
    }
}
