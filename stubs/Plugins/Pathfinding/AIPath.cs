// Stand-in for the A* Pathfinding Project's IAstarAI and its AIPath movement component.
// AIPath searches through AstarPath.active at once (no Seeker needed) and walks its transform along
// the path at maxSpeed each frame (no turning). With canSearch it searches again every repathRate
// seconds. reachedDestination: the path searched for the current destination has been walked to its
// end; when the destination cannot be reached the path ends at the nearest reachable node, and
// arriving there counts.
using UnityEngine;

namespace Pathfinding
{
    public interface IAstarAI
    {
        float maxSpeed { get; set; }
        bool canSearch { get; set; }
        bool isStopped { get; set; }
        Vector3 destination { get; set; }
        bool reachedDestination { get; }
        void SearchPath();
    }

    public class AIPath : MonoBehaviour, IAstarAI
    {
        static readonly Vector3 Unset = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        // Fields a view may set.
        public float maxSpeed = 1;
        public bool canSearch = true;
        public float repathRate = 0.5f;

        float IAstarAI.maxSpeed { get => maxSpeed; set => maxSpeed = value; }
        bool IAstarAI.canSearch { get => canSearch; set => canSearch = value; }
        public bool isStopped { get; set; }
        public Vector3 destination { get; set; } = Unset;

        Path path;
        int next;
        Vector3 searchedFor = Unset;
        float lastSearch = float.NegativeInfinity;

        public bool reachedDestination =>
            path != null && next >= path.vectorPath.Count && searchedFor == destination;

        public void SearchPath()
        {
            lastSearch = Time.time;
            if (float.IsPositiveInfinity(destination.x) || AstarPath.active == null) return;
            Path p = AstarPath.active.data.gridGraph.FindPath(transform.position, destination);
            if (p.error) return;
            path = p;
            next = 1;
            searchedFor = destination;
        }

        void Update()
        {
            if (canSearch && Time.time - lastSearch >= repathRate) SearchPath();
            if (path == null || isStopped) return;
            Vector3 p = transform.position;
            float step = maxSpeed * Time.deltaTime;
            while (step > 0 && next < path.vectorPath.Count)
            {
                Vector3 target = path.vectorPath[next];
                float d = Vector3.Distance(p, target);
                if (d <= step)
                {
                    p = target;
                    step -= d;
                    next++;
                }
                else
                {
                    p += (target - p) * (step / d);
                    step = 0;
                }
            }
            transform.position = p;
        }
    }
}
