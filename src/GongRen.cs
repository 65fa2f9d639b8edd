/*
 * Moves a worker back and forth with an A* agent. From grid cell (5,5) it takes the next brick
 * tile from Map, carries it on its pan to that tile, drops it there and returns. Update polls for
 * arrival while isMoving, and each arrival flips state between 0 (heading back) and 1 (carrying).
 */
using DG.Tweening;
using Debuger;
using Pathfinding;
using UnityEngine;

public class GongRen : MonoBehaviour {

    public Vector3 target;
    IAstarAI ai;
    Animator ani;
    int aim_i, aim_j;
    int state;
    bool isMoving;

    FoodInHand inhand;

    public GameObject body;
    public GameObject hand_zhuan;
    public tile hand_tile;
    public Transform tr_pan;

    public void init()
    {
        ai = GetComponent<IAstarAI>();
        ai.maxSpeed = 10;
        // canSearch is off, so a path is computed only when resetTargetPos calls SearchPath.
        ai.canSearch = false;
        inhand = FoodInHand.empty;

        ani = body.GetComponent<Animator>();
        state = 0;
        Transform tra_hand = transform.Find("body/Dummy001/Bone001/Bone002/Bone003/Dummy002/Bone008");
        tr_pan = tra_hand.Find("pan");
        resetTargetPos(5, 5);

    }

    void resetTargetPos(int i,int j)
    {
        isMoving = true;
        aim_i = i;
        aim_j = j;
        if(inhand == FoodInHand.pan)
        {
            ani.CrossFade("run_duan", 0.2f);
        }
        else
        {
            ani.CrossFade("run", 0.2f);
        }

        if (ai != null)
        {
            // Grid cells map to world space with both axes negated, so (5,5) becomes (-5, 0, -5).
            ai.destination = new Vector3(-i, 0, -j);
        }
        ai.SearchPath();
    }

    private void Update()
    {
        if(isMoving)
        {
            if (ai.reachedDestination)
            {
                manReached();
            }
        }
    }

    void manReached()
    {
        IDebug.Log("manReached", state);
        isMoving = false;
        switch (state)
        {
            case 0:
                changeState(1);
                break;
            case 1:
                changeState(0);
                break;
            default:
                break;
        }
    }

    void changeState(int st)
    {
        IDebug.Log("changeState", st);
        state = st;
        if (state == 1)
        {
            // The tile is taken and removed from Map before the null check. With no tile left,
            // state stays 1 and isMoving stays false, so the worker stands still.
            tile t = Map.getNextZhuan();
            Map.delZhuan();
            if (t != null)
            {
                GameObject go = GongRenMain.ins.getPrefabByName(t.name);
                go.transform.SetParent(tr_pan);
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localEulerAngles = new Vector3();
                hand_zhuan = go;
                hand_tile = t;
                inhand = FoodInHand.pan;
                IDebug.Log("把砖头运到", t.x, t.z);
                // Tile coordinates are offset by 18 to reach grid cells, and the drop in state 0
                // uses the same offset.
                resetTargetPos(t.x + 18, t.z + 18);
            }           
        }
        else if (state == 0)
        {
            // The brick is detached onto GongRenMain and tweened to its tile's position and
            // rotation over half a second while the worker already heads back.
            hand_zhuan.transform.SetParent(GongRenMain.ins.transform);
            hand_zhuan.transform.DOMove(new Vector3(-(hand_tile.x + 18), hand_tile.y, -(hand_tile.z + 18)), 0.5f).SetEase(Ease.OutBack);
            hand_zhuan.transform.DORotate(new Vector3(hand_tile.rx, hand_tile.ry, hand_tile.rz), 0.5f);
            inhand = FoodInHand.empty;
            resetTargetPos(5, 5);
        }
    }

}
