// Stand-in for the ByteDance ad SDK's UnityDispatcher: PostTask queues an action (from any thread)
// and a hidden object ("UnityDispatcher", kept across scenes) runs the queue on the next frame.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class UnityDispatcher : MonoBehaviour
    {
        static UnityDispatcher instance;
        static readonly ConcurrentQueue<Action> tasks = new ConcurrentQueue<Action>();

        public static void PostTask(Action task)
        {
            if (instance == null)
            {
                var go = new GameObject("UnityDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UnityDispatcher>();
            }
            tasks.Enqueue(task);
        }

        void Update()
        {
            // Only what was queued before this frame's run; what the tasks post waits a frame.
            for (int n = tasks.Count; n > 0 && tasks.TryDequeue(out Action task); n--) task();
        }
    }
}
