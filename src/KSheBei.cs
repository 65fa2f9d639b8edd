/*
 * KBase component whose one added method, showAllSheBei, has an empty body.
 */
using UnityEngine;
using Pathfinding;
using ConfigNS;
using Debuger;



public class KSheBei : KBase
    {

        public void showAllSheBei()
        {
           
        }

        
    }
