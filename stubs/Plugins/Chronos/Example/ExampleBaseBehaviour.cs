// Stand-in for the Chronos example base pieces that src/Chronos/Example stands on:
// ExampleBaseBehaviour gives its object's Timeline as `time`; ExampleTimeColor tints the object's
// renderer by its timeline's state (normal white, accelerated yellow, slowed green, paused blue,
// reversed red).
using UnityEngine;

namespace Chronos.Example
{
    public class ExampleBaseBehaviour : MonoBehaviour
    {
        public Timeline time => GetComponent<Timeline>();
    }

    public class ExampleTimeColor : ExampleBaseBehaviour
    {
        void Update()
        {
            Color c;
            switch (time.timeState)
            {
                case TimeState.Accelerated: c = Color.yellow; break;
                case TimeState.Slowed: c = Color.green; break;
                case TimeState.Paused: c = Color.blue; break;
                case TimeState.Reversed: c = Color.red; break;
                default: c = new Color(1, 1, 1); break;
            }
            GetComponent<Renderer>().material.color = c;
        }
    }
}
