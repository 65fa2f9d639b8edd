// Stand-in for EasyTouch (HedgehogTeam): the touch input component. Placed once in the scene, it reads
// the engine's Input (mouse button 0) each frame and reports that frame's gesture in EasyTouch.current:
// On_Swipe on each frame a press that has moved past the swipe distance moves, On_TouchUp when a
// press that never swiped ends (also raising On_SimpleTap when it was held under the long-tap time),
// and null otherwise.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public EasyTouch.EvtType type;
        public Vector2 position;
    }

    public class EasyTouch : MonoBehaviour
    {
        public enum EvtType { On_TouchUp, On_Swipe }
        public delegate void SimpleTapHandler(Gesture gesture);

        public static Gesture current;
        public static event SimpleTapHandler On_SimpleTap;

        const float SwipeDistance = 10f; // screen pixels
        const float LongTapTime = 1f;    // seconds

        bool pressed, swiping;
        Vector2 startPos, lastPos;
        float startTime;

        void Update()
        {
            current = null;
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                pressed = true;
                swiping = false;
                startPos = lastPos = pos;
                startTime = Time.time;
            }
            if (!pressed) return;
            if (!swiping && Vector2.Distance(pos, startPos) > SwipeDistance) swiping = true;
            if (swiping && pos != lastPos) current = new Gesture { type = EvtType.On_Swipe, position = pos };
            lastPos = pos;
            if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
            {
                pressed = false;
                if (swiping) return;
                current = new Gesture { type = EvtType.On_TouchUp, position = pos };
                if (Time.time - startTime < LongTapTime) On_SimpleTap?.Invoke(current);
            }
        }

        void OnDestroy() => current = null;
    }
}
