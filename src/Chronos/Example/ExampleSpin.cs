/*
 * Spins the object about all three axes at speed degrees per timeline second, but only while the
 * timeline's timeScale is above zero.
 */
using UnityEngine;

namespace Chronos.Example
{
    public class ExampleSpin : ExampleBaseBehaviour
    {
        public float speed = 20;

        private void Update()
        {
            if (time.timeScale > 0) {
                transform.Rotate((time.deltaTime * Vector3.one) * speed);
            }
        }
    }
}
