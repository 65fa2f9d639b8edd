// Stand-in for CI.HttpClient's dispatcher: src's IDispatcher contract, run by a hidden object
// ("HttpClientDispatcher", kept across scenes) whose Update runs the queued actions each frame.
// So that runs repeat, each frame first waits (up to 30 s, the request timeout) for the requests in
// flight: a response is handled in the frame after its request.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace CI.HttpClient.Core
{
    public class HttpDispatcher : MonoBehaviour, IDispatcher
    {
        static HttpDispatcher instance;

        readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        readonly List<Task> inFlight = new List<Task>();

        internal static HttpDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("HttpClientDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<HttpDispatcher>();
                }
                return instance;
            }
        }

        public void Enqueue(Action action)
        {
            queue.Enqueue(action);
        }

        internal void Track(Task request)
        {
            lock (inFlight) inFlight.Add(request);
        }

        void Update()
        {
            Task[] waiting;
            lock (inFlight) { waiting = inFlight.ToArray(); inFlight.Clear(); }
            if (waiting.Length > 0 && !Task.WaitAll(waiting, TimeSpan.FromSeconds(30)))
                lock (inFlight) foreach (Task t in waiting) if (!t.IsCompleted) inFlight.Add(t);
            while (queue.TryDequeue(out Action action)) action();
        }
    }
}
