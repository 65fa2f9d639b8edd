// Stand-in for the A* Pathfinding Project's AstarPath component, its grid graph and work items.
// One grid graph of width x depth nodes; node (x, z) stands at world (-x, 0, -z).
// The game marks obstacles itself (GetNode(x, z).Walkable = false inside a work item): there is no
// physics, so Scan makes every node walkable again and then runs the work items still queued.
// Work items queue and run in AstarPath's next Update, before any path search, or in Scan.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour, IWorkItemContext
{
    public static AstarPath active;

    // Size of the grid graph, settable from the view.
    public int width = 40;
    public int depth = 40;

    public AstarData data;

    readonly Queue<AstarWorkItem> workItems = new Queue<AstarWorkItem>();

    void Awake()
    {
        active = this;
        data = new AstarData { gridGraph = new GridGraph(this, width, depth) };
    }

    void OnDestroy()
    {
        if (active == this) active = null;
    }

    void Update()
    {
        FlushWorkItems();
    }

    public void AddWorkItem(AstarWorkItem item)
    {
        workItems.Enqueue(item);
    }

    internal void FlushWorkItems()
    {
        while (workItems.Count > 0)
        {
            AstarWorkItem item = workItems.Dequeue();
            try
            {
                item.init?.Invoke(this);
                item.update?.Invoke(this, true);
            }
            catch (Exception e)
            {
                Debug.LogError("AstarPath work item: " + e);
            }
        }
    }
}

namespace Pathfinding
{
    public interface IWorkItemContext
    {
    }

    public struct AstarWorkItem
    {
        internal readonly Action<IWorkItemContext> init;
        internal readonly Func<IWorkItemContext, bool, bool> update;

        // update(context, force) is called once with force = true, so it must finish then.
        public AstarWorkItem(Action<IWorkItemContext> init, Func<IWorkItemContext, bool, bool> update = null)
        {
            this.init = init;
            this.update = update;
        }
    }

    public class AstarData
    {
        public GridGraph gridGraph;
    }

    public class GridNode
    {
        internal readonly int x, z;
        public bool Walkable = true;

        internal GridNode(int x, int z)
        {
            this.x = x;
            this.z = z;
        }

        internal Vector3 position => new Vector3(-x, 0, -z);
    }
}
