/*
 * Keeps one waiting line of Man objects per station type and moves it forward on desk events. init
 * must run first, since it wires the handlers and creates the lists indexed by type. startPaiDui
 * appends a man and returns his slot; each event starts the front man of a line working and moves
 * the rest along slot lists from GameManager.kitchenData.
 */
using System;
using System.Collections.Generic;
using ConfigNS;
using Debuger;



public class KPaiDui
    {
        public static List<List<Man>> paidui_list;

        public static void init()
        {
            IDebug.Log("+++++KPaiDui init");
            // Removing the handlers before adding them keeps a repeated init from registering each
            // one twice.
            Eee.off(KEvent.desk_is_free, oneDeskFree);
            Eee.off(KEvent.new_desk, newDeskLoaded);
            Eee.off(KEvent.foodeat_on_desk, foodeatOnDesk);

            Eee.on(KEvent.desk_is_free,oneDeskFree);
            Eee.on(KEvent.new_desk,newDeskLoaded);
            Eee.on(KEvent.foodeat_on_desk,foodeatOnDesk);

            paidui_list = new List<List<Man>> ();
            paidui_list.Add (new List<Man> ());
            paidui_list.Add (new List<Man> ());
            paidui_list.Add (new List<Man> ());
            paidui_list.Add (new List<Man> ());
            paidui_list.Add (new List<Man> ());
        }
         
        public static void foodeatOnDesk(EventData  arg = null)
        {
            Desk desk = arg.data as Desk;
            
            allManGoNextPos(4);
        }
        public static void newDeskLoaded(EventData  arg = null)
        {
            oneDeskFree(arg);
        }
        public static void oneDeskFree(EventData  arg = null)
        {
            Desk desk = arg.data as Desk;
            if (desk.type == 1 || desk.type == 2 || desk.type == 3)
            {
                allManGoNextPos(desk.type);
            }
        }

        /// <summary>
        /// Each remaining man i goes to slot i, and men past the configured slots share the last
        /// one; e.g. with 3 slots and 5 men left, men at indexes 3 and 4 both get slot index 2.
        /// </summary>
        public static void allManGoNextPos(int type)
        {
            if ( paidui_list[type].Count > 0)
            {
                paidui_list[type][0].startWork ();
                paidui_list[type].RemoveAt (0);
            }
            for (int i = 0; i < paidui_list[type].Count; i++)
            {
                List<List<int>> paiduiDatas = getDuiByType(type);

                int index = i;
                if (i >= paiduiDatas.Count )
                {
                    index = paiduiDatas.Count - 1;
                }
                paidui_list[type][i].goNextPos (paiduiDatas [index]);
            }
        }
        public static List<int> startPaiDui(int type, Man man)
        {
            // A man already in this line is not added again and gets null.
            if (paidui_list[type].IndexOf (man) >= 0)
            {
                return null;
            } 
            List<List<int>> paiduiDatas = getDuiByType(type);
            paidui_list[type].Add (man);
            // Count is read after the add, so the new man's slot is Count - 1; e.g. with 2 slots
            // the first man gets slot 0 and every later one slot 1.
            if (paidui_list[type].Count < paiduiDatas.Count)
            {
                return paiduiDatas [paidui_list[type].Count - 1];
            }
            else
            {
                return paiduiDatas [paiduiDatas.Count - 1];
            }
        }

        public static bool haveDuiYou(int type)
        {
            return paidui_list[type].Count>0;
        }
        
        /// <summary>
        /// Types 1, 2 and 3 have their own slot lists; any other type, including 4 for eaten food,
        /// falls back to paiduishang.
        /// </summary>
        public static List<List<int>> getDuiByType(int type)
        {
            if (type == 1)
            {
                return GameManager.kitchenData.paiduiqie;
            }
            else if (type == 2)
            {
                return GameManager.kitchenData.paiduishao;
            }
            else if (type == 3)
            {
                
                return GameManager.kitchenData.paiduisong;
            }
            return GameManager.kitchenData.paiduishang;
        }
       
    }
