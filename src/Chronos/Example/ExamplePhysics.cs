/*
 * Repeatedly clears the previous batch and spawns a stack of physics cubes. Each cube gets a
 * Rigidbody, a Timeline bound to the spawner's global clock key and rewind setting, and
 * ExampleTimeColor. The coroutine waits `delay` through the spawner's timeline between batches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Chronos.Example
{
    public class ExamplePhysics : ExampleBaseBehaviour
    {
        public float delay = 5;
        public float amount = 10;
        List<GameObject> spawned = new List<GameObject>();

        private void Start()
        {
            StartCoroutine(SpawnCoroutine());
        }

        IEnumerator SpawnCoroutine()
        {
            // The loop never exits on its own and runs until Unity stops the coroutine.
            while (true) {
                Spawn();
                yield return time.WaitForSeconds(delay);
            }
        }

        private void Spawn()
        {
            foreach (GameObject o in spawned)
            {
                Destroy(o);
            }
            // Unity's Destroy takes effect later in the frame, but the list is emptied now so the
            // new batch starts from zero entries.
            spawned.Clear();
            
            // amount is a float, so the count rounds up: amount 10 gives cubes 0 to 9, and amount
            // 2.5 gives three cubes (i = 0, 1, 2).
            for (int i = 0; i < amount; i++)
            {
                var o = GameObject.CreatePrimitive(PrimitiveType.Cube);
                o.transform.position = transform.position;
                // y = 2 * i stacks the cubes two units apart above the spawner, with x and z
                // jittered within plus or minus 1.
                o.transform.position += new Vector3
                {
                    x = Random.Range(-1f, 1f),
                    y = 2 * i,
                    z = Random.Range(-1f, 1f),
                };

                o.AddComponent<Rigidbody>();

                var timeline = o.AddComponent<Timeline>();
                // Global mode with the spawner's key and rewindable flag makes each cube follow
                // the same clock as the spawner.
                timeline.mode = TimelineMode.Global;
                timeline.globalClockKey = time.globalClockKey;
                timeline.rewindable = time.rewindable;

                o.AddComponent<ExampleTimeColor>();

                spawned.Add(o);
            }
        }
    }
}
