/*
 * Speeds up character movement while the player taps or swipes, and draws a pooled effect at each
 * touch. Every speed change goes through changeSpd, which writes GameManager.manspd and raises
 * man_spd_changed only when the value differs. A touch sets the boosted rate and restarts a timer.
 * When that timer runs out, the rate drops back to 1 unless buff 1002 is active. The add_spd and
 * normal_spd events set the rate directly.
 */
using System;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using ConfigNS;
using Debuger;



public class KSpd : MonoBehaviour
    {
        float spd_click_and_buff = 1f;
        bool canClick = true;
        float clickspdupOver_time;
        /// <summary>
        /// Boosted rate, read in Start as a percentage; e.g. a table value of 200 gives 2.0.
        /// </summary>
        public static float spd_double;
        public static KSpd S;
        GameObject click_effect;
        GameObject click_effect02;
        Vector2 prevPos;

        void Start()
        {
            S = this;
            spd_double =  xls.globalData.getItem (15).value*0.01f;
            Eee.on(UIEvent.add_spd, doubleSpd);
            Eee.on(UIEvent.normal_spd, normalSpd);
            if (BuffManager.S.alreadyHaveBuff(1002))
            {
                doubleSpd(null);
            }
            // The table value is in milliseconds, so 3000 would keep the boost for 3 seconds after
            // the last touch.
            clickspdupOver_time = xls.globalData.getItem (14).value * 0.001f;

            click_effect = AssetManager.LoadAssetInRoot ("ui/prefabs/click_effect");
            click_effect02 = AssetManager.LoadAssetInRoot ("ui/prefabs/click_effect02");
        }

         
        /// <summary>
        /// Blocks touch handling for 0.1 s; cancelling first means repeated calls push the end of
        /// the block back instead of stacking.
        /// </summary>
        public void stopOnceClick()
        {
            canClick = false;
            CancelInvoke ("setCanClick");
            Invoke ("setCanClick", 0.1f);
        }

        public void setCanClick()
        {
            canClick = true;
        }

        void changeSpd()
        {
            // Comparing first stops the event from firing on every touch while the rate is already
            // boosted.
            if (GameManager.manspd != spd_click_and_buff)
            {
                GameManager.manspd = spd_click_and_buff;
                Eee.Invoke (KEvent.man_spd_changed);
            }
        }

        void normalSpd(EventData ed)
        {
            spd_click_and_buff = 1f;
            changeSpd ();
        }

        void doubleSpd(EventData ed)
        {
            spd_click_and_buff = spd_double;
            changeSpd ();
        }

        void clickspdupOver()
        {
            if (!BuffManager.S.alreadyHaveBuff (1002))
            {
                spd_click_and_buff = 1f;
                changeSpd ();
            }
        }


        void Update()
        {

            Gesture currentGesture = EasyTouch.current;
            if (canClick && currentGesture != null)
            {
                if (currentGesture.type == EasyTouch.EvtType.On_TouchUp)
                {
                    IDebug.Log("点击屏幕", currentGesture.position, currentGesture.type);
                    addTouchSpd(currentGesture);
                    tapScreen(currentGesture);
                }else if (currentGesture.type == EasyTouch.EvtType.On_Swipe)
                {

                    // A swipe held at the same point does not spawn another effect or re-trigger
                    // the boost.
                    if (!prevPos.Equals(currentGesture.position))
                    {
                        prevPos = new Vector2(currentGesture.position.x,currentGesture.position.y);
                        addTouchSpd(currentGesture);
                        swipeScreen(currentGesture);
                    }
                }
            }
        }


        //点击或者滑动 造成的加速
        void addTouchSpd(Gesture currentGesture)
        {
            // Restarting the timer keeps the boost on until clickspdupOver_time passes with no
            // touch.
            CancelInvoke ("clickspdupOver");
            Invoke ("clickspdupOver", clickspdupOver_time);
            spd_click_and_buff = spd_double;
            changeSpd ();
            GameManager.kv.swipeScene(currentGesture.position);
        }

        //点击效果
        void tapScreen(Gesture _gesture)
        {
            // Effects come from a Lean pool, and init runs on every spawn because the object may
            // be a reused one.
            GameObject click = Lean.Pool.LeanPool.Spawn (click_effect);
            click.GetComponent<ClickEffect> ().init ();
            click.transform.SetParent (UIManager.ui_click_effect);
            click.transform.position = _gesture.position;
            click.transform.localScale = Vector3.one;
        }
        //滑动效果
        void swipeScreen(Gesture _gesture)
        {
            GameObject click = Lean.Pool.LeanPool.Spawn (click_effect02);
            click.GetComponent<ClickEffect> ().init ();
            click.transform.SetParent (UIManager.ui_click_effect);
            click.transform.position = _gesture.position;
            click.transform.localScale = Vector3.one;
        }


        void OnDestroy()
        {
            // Pending timers and subscriptions are dropped so no callback reaches this destroyed
            // component.
            CancelInvoke ("spdUpdate");
            CancelInvoke ("clickspdupOver");
            Eee.off(UIEvent.add_spd, doubleSpd);
            Eee.off(UIEvent.normal_spd, normalSpd);
        }
    }
