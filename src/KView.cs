/*
 * Builds and rebuilds the kitchen scene. init creates four container objects, attaches the desk,
 * equipment, man, floor, speed and ad components, and starts initScene. initScene loads the outer
 * scenery, map, desks and men over successive frames and then marks the kitchen loaded. Two
 * self-rescheduling Invoke loops put LingGan and diamond items on random cooks' heads, and
 * twolv_update starts a one-time guide for each. gaizao runs cleanScene and then initScene again
 * to move to the next stage.
 */
using System;
using UnityEngine;
using System.Collections;
using ConfigNS;
using System.Collections.Generic;
using Debuger;



public class KView : MonoBehaviour
    {
        GameObject go_floor;
        GameObject go_desk;
        GameObject go_shebei;
        GameObject go_man;
        GameObject waiwei;

        /// <summary>
        /// Index 0 is an empty string in each table, so a 1-based type value can be used as the
        /// index directly.
        /// </summary>
        public static string[] typeManNames = new string[]{ "", "cook", "waiter" };
        public static string[] typeFoodABNames = new string[]{ "", "before", "after" };
        public static string[] typeFoodNames = new string[]{ "", "ori_", "oricut_" };
        public static string[] typeFolderNames = new string[]{ "", "qie", "shao", "song" };
        public static string[] typeDeskNames = new string[]{ "", "board", "cook", "show" };
        public static string[] typeGuoNames = new string[]{ "", "pan_1", "saucepan_1", "souppot_1", "decating_1" };
        public static string[] floorglass = new string[]{ "", "floor", "glass" };

        public static string[] deskResNames = new string[]{ "", "desk_board_", "desk_cook_", "desk_show_" };

        KModel km;
        KCtrl kc;
        public KDesk kDesk;
        KSheBei kSheBei;
        public KMan kMan;
        KFloor kFloor;
        List<Vector2Int> map;




        public void init(KCtrl _kc, KModel _km)
        {
            kc = _kc;
            km = _km;
            initGameObject ();

            kDesk = gameObject.AddComponent<KDesk> ();
            kDesk.km = km;
            kDesk.go = go_desk.transform;

            kSheBei = gameObject.AddComponent<KSheBei> ();
            kSheBei.km = km;
            kSheBei.go = go_shebei.transform;


            kMan = gameObject.AddComponent<KMan> ();
            kMan.km = km;
            kMan.go = go_man.transform;

            kFloor = gameObject.AddComponent<KFloor> ();
            kFloor.km = km;
            kFloor.go = go_floor.transform;
            kFloor.go_shebei = go_shebei.transform;

            gameObject.AddComponent<KSpd> ();
            gameObject.AddComponent<KForceAD> ();


            // initScene is a coroutine, so the counter resets and timers below run before the
            // scene finishes loading.
            StartCoroutine (initScene ());
              
            GameManager.total_linggan_in_scene = 0;
            GameManager.total_diamond_in_scene = 0;
            initLingGan ();
            initDiamond ();
            Eee.on (UIEvent.twolv_update, twolv_update);
        }

        void twolv_update(EventData ed = null)
        {
            // The saved key makes each guide happen once across sessions; it is written only when
            // a cooker exists, so a later update retries if none was found.
            if (GameManager.getTwolv () >= xls.globalData.getItem (2007).value && !ES3.KeyExists ("guild_click_linggan_dengpao"))
            {
                Man man = kMan.getRandomCooker ();
                if (man != null)
                {
                    ES3.Save ("guild_click_linggan_dengpao", 1);

                    man.manHead.AddLingGan ();
                    GuildManager.S.startGuildLingGan (man);
                }
            }

            // Same pattern for diamonds, which also require GameManager.isTixian.
            if (GameManager.isTixian && GameManager.getTwolv () >= xls.globalData.getItem (8003).value && !ES3.KeyExists ("guild_click_diamond"))
            {
                Man man = kMan.getRandomCooker ();
                if (man != null)
                {
                    ES3.Save ("guild_click_diamond", 1);

                    man.manHead.AddDiamond ();
                    GuildManager.S.startGuildDiamond (man);
                }
            }
        }

        void initLingGan()
        {
            GameManager.lingganData = GameManager.getLingGanLvByExp (GameManager.km.total_linggan_exp);
            List<int> refresh = GameManager.lingganData.refresh;
            // Unity's integer Random.Range excludes the upper bound, and the value is in
            // milliseconds; e.g. refresh [2000, 5000] waits 2.0 to 4.999 s.
            int sec1 = UnityEngine.Random.Range (refresh [0], refresh [1]);

            Invoke ("addLingGan", sec1 * 0.001f);

        }

        void addLingGan()
        {
            if (GameManager.getTwolv () >= xls.globalData.getItem (2007).value)
            {
                IDebug.Log ("addLingGan????????", GameManager.total_linggan_in_scene, GameManager.lingganData.max);
                
                if (GameManager.total_linggan_in_scene <  GameManager.lingganData.max)
                {
                    Man man = kMan.getRandomCooker (); 
                    if(man != null)
                    {
                        man.manHead.AddLingGan ();
                    }
                }
            }
            // Rescheduling unconditionally keeps the loop running until cleanScene cancels
            // addLingGan; the delay range is re-read each time from the current exp.
            initLingGan ();
        }

        void addHeadDiamond()
        {
            if (GameManager.isTixian && GameManager.getTwolv () >= xls.globalData.getItem (8003).value && GameManager.total_diamond_in_scene <  xls.globalData.getItem (8001).value)
            {
                Man man = kMan.getRandomCooker ();
                if(man != null)
                {
                    man.manHead.AddDiamond ();
                }
            }
            // This loop also reschedules itself; cleanScene cancels only addLingGan, and gaizao
            // restarts only initLingGan, so this loop keeps its one pending call across a stage
            // change.
            initDiamond ();
        }

        void initDiamond()
        {
            // Without isTixian no call is scheduled, so the diamond loop does not start.
            if (GameManager.isTixian)
            {
                int ran = UnityEngine.Random.Range(xls.globalData.getItem(8002).valuearr[0],xls.globalData.getItem(8002).valuearr[1]);
                Invoke ("addHeadDiamond", ran * 0.001f);

            }
        }

        IEnumerator initScene()
        {
            initEvent ();
            GameManager.total_linggan_in_scene = 0;
            GameManager.total_diamond_in_scene = 0;
            // Layer data is keyed by the model's id and stage joined with an underscore, e.g.
            // "3_2".
            GameManager.layers = xls.mapEditData.getItem(km.id+"_"+km.stage).layers;
            moveCameraPos ();
            showAround ();
            // Each yield returns control for a frame, so the map, desks and men are built on
            // separate frames.
            yield return null;
            kFloor.showMap ();
            yield return null;
            kDesk.showAllDesks ();
            yield return null;
            kMan.showMan ();       
            yield return null;
            // Set only after the men are shown; gaizao clears it before rebuilding.
            GameManager.isKitchenLoaded = true;
            IDebug.Log (" 厨房 加载 完成 完成", GameManager.kitchenData.id);
            initFlyRandom ();

//            linshi官员 一开始就 发挥作用
            if (BuffManager.S.alreadyHaveBuff (1003))
            {
                // With buff 1003 the LinShi cooks counted by upmanData.people are added right
                // after loading.
                kMan.addCookLinShi (GameManager.upmanData.people);
            }

        }

        void initFlyRandom()
        {
            TopBar.S.flyRandom.init ();
        }

        void initEvent()
        {
            Eee.on (UIEvent.upman_lvup, manLvUp);
            Eee.on(UIEvent.updesk_lvup, deskLvUp);
			Eee.on(UIEvent.updesk_lvup_gaizao, gaizao);
			Eee.on(UIEvent.linshi_cooker_leave, cookerLeave);
            Eee.on(UIEvent.shebei_lvup, upkitchenLvup);
        }

        void removeEvent()
        {
            Eee.off (UIEvent.upman_lvup, manLvUp);
            Eee.off(UIEvent.updesk_lvup, deskLvUp);
			Eee.off(UIEvent.updesk_lvup_gaizao, gaizao);
			Eee.off(UIEvent.linshi_cooker_leave, cookerLeave);
            Eee.off(UIEvent.shebei_lvup, upkitchenLvup);
        }
        void upkitchenLvup(EventData ed = null){
            IDebug.Log (GameManager.upkitchenData.id,"upkitchenLvup====",GameManager.upkitchenData.unlockID);
            if(GameManager.upkitchenData.unlockID >0){
                kFloor.updateSheBei (GameManager.upkitchenData.unlockID);
            }
        }


		void cookerLeave(EventData ed){
			Man man = ed.data as Man;
			kMan.cleanLinShiCooker (man);
		}
		void showAround ()
        {
            // The coroutine continues after this method returns, so the log below runs before the
            // scenery has loaded.
            StartCoroutine (loadAround ());

            IDebug.Log ("----------------loadedAround");

        }

        IEnumerator loadAround()
        {
			// Destroying the previous scenery keeps a stage change from leaving two copies.
			if(waiwei != null){
				Destroy (waiwei);
			}
            ResourceRequest request = Resources.LoadAsync ("art/1/waiwei/"+xls.itemData.getItem(GameManager.kitchenData.waiweiID).res);
            yield return request;
            waiwei = (GameObject)Instantiate (request.asset);
            waiwei.name = "waiwei_"+GameManager.kitchenData.id;
            waiwei.transform.parent = transform;

            IDebug.Log ("----------------loadedAround complete");
            // The grid graph is rescanned after the new geometry is in place so pathfinding sees
            // it.
            AstarPath.active.data.gridGraph.Scan ();
        }

        void moveCameraPos()
        {
            Vector3 v1 = new Vector3 (GameManager.kitchenData.cameraPos [0], GameManager.kitchenData.cameraPos [1], GameManager.kitchenData.cameraPos [2]);   
            Vector3 v2 = new Vector3 (GameManager.kitchenData.cameraRot [0], GameManager.kitchenData.cameraRot [1], GameManager.kitchenData.cameraRot [2]); 
            CameraManager.moveTo (false, v1, v2);
        }


        /// <summary>
        /// upman[0] equal to 1 selects cooks and anything else waiters; upman[1] equal to 1 adds
        /// one, otherwise upman[1] - 1 is passed to the update call, e.g. [2, 3] calls
        /// updateWaiter(2).
        /// </summary>
        void manLvUp(EventData eventArg = null)
        {
            if (GameManager.upmanData.upman.Count > 0)
            {
                if (GameManager.upmanData.upman [0] == 1)
                {
                    if (GameManager.upmanData.upman [1] == 1)
                    {
                        kMan.addCook (1);
                    } else
                    {
                        kMan.updateCook (GameManager.upmanData.upman [1] - 1);
                    }
                } else
                {
                    if (GameManager.upmanData.upman [1] == 1)
                    {
                        kMan.addWaiter (1);
                    } else
                    {
                        kMan.updateWaiter (GameManager.upmanData.upman [1] - 1);
                    }
                }
            }
        }

        void deskLvUp(EventData eventArg = null)
        {
            if (GameManager.updeskData.updateDesk.Count > 0)
            {
                // Entry 2 equal to 1 adds a desk, otherwise updateDeskByXZLV runs; both receive
                // the whole list.
                if (GameManager.updeskData.updateDesk [2] == 1)
                {
                    IDebug.Log ("新加一个");
                    kDesk.addDeskByXZLV (GameManager.updeskData.updateDesk);
                } else
                {
                    kDesk.updateDeskByXZLV (GameManager.updeskData.updateDesk);
                }
            }
        }

        void gaizao(EventData eventArg = null)
        {
            IDebug.Log (" 改造到下一阶段", GameManager.kitchen_id);


            // The flag is cleared before teardown so code checking it treats the kitchen as
            // unloaded until initScene sets it again.
            GameManager.isKitchenLoaded = false;
            cleanScene ();
            StartCoroutine (initScene ());
            // cleanScene cancelled the LingGan timer and the twolv_update handler, so both are
            // restored here.
            initLingGan ();
            Eee.on (UIEvent.twolv_update, twolv_update);
        }

        public void cleanScene()
        {
            CancelInvoke ("addLingGan");
            Eee.off (UIEvent.twolv_update, twolv_update);
            // Stopping coroutines first keeps a half-run initScene or loadAround from building
            // into the scene being cleared.
            StopAllCoroutines ();
            removeEvent ();
            vp_Timer.CancelAll ();
            kFloor.clean ();
            kMan.clean ();
            kDesk.clean ();
            kSheBei.clean ();
            // Rescanning after the sub-views are cleared updates the pathfinding graph to the
            // emptied scene.
            AstarPath.active.data.gridGraph.Scan ();
        }

        void initGameObject()
        {
            go_desk = new GameObject();
            go_desk.name = "go_desk";
            go_desk.transform.parent = base.transform;

            Debug.Log ("init floor start");
            go_floor = new GameObject();
            go_floor.name ="go_floor";
            go_floor.transform.parent = base.transform;
            
            go_shebei = new GameObject();
            go_shebei.name = "go_shebei";
            go_shebei.transform.parent = base.transform;
            go_man = new GameObject();
            go_man.name = "go_man";
            go_man.transform.parent = base.transform;
        }




        public void swipeScene( Vector2 pos)
        {
            // The touch point is moved 100 pixels down in screen space before it is compared with
            // each cooker's screen position.
            pos += new Vector2 (0, -100);
            if (kMan != null && kMan.allcooker!=null)
            {
                for (int i = 0; i < kMan.allcooker.Count; i++)
                {
                    Man man = kMan.allcooker[i];

                    if (man.manHead.haveLingGanOrDiamond ())
                    {
                        Vector2 pos1 = Camera.main.WorldToScreenPoint ( man.transform.position);
                        // A squared distance under 15000 means within about 122 pixels, and only
                        // cookers holding a LingGan or diamond item react.
                        if ((pos - pos1).sqrMagnitude < 15000)
                        {
                            man.manHead.swipeHead ();
                        }
                    }
                }          
            }
        }
    }
