// Stand-in for Lean Pool (Carlos Wilkes): LeanPool.Spawn / Despawn with one pool of clones per prefab.
// A despawned clone is made inactive and kept under a hidden "[LeanPool]" object until it is spawned
// again; spawning and despawning call IPoolable.OnSpawn / OnDespawn on the clone's components.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
    public static class LeanPool
    {
        static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
        static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(); // live clone -> prefab
        static LeanPoolDriver driver;

        public static GameObject Spawn(GameObject prefab, Transform parent = null)
        {
            if (!pools.TryGetValue(prefab, out Stack<GameObject> pool)) pools[prefab] = pool = new Stack<GameObject>();
            GameObject clone = null;
            while (clone == null && pool.Count > 0) clone = pool.Pop(); // skips clones destroyed meanwhile
            if (clone == null) clone = Object.Instantiate(prefab);
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = prefab.transform.localPosition;
            clone.transform.localRotation = prefab.transform.localRotation;
            clone.SetActive(true);
            prefabOf[clone] = prefab;
            foreach (IPoolable p in clone.GetComponents<IPoolable>()) p.OnSpawn();
            return clone;
        }

        /// <summary>Puts the clone back in its pool, after delay seconds when delay &gt; 0.
        /// An object that no pool spawned is destroyed instead.</summary>
        public static void Despawn(GameObject clone, float delay = 0)
        {
            if (clone == null) return;
            if (delay > 0) { Driver().Later(clone, delay); return; }
            if (!prefabOf.TryGetValue(clone, out GameObject prefab))
            {
                if (driver != null && clone.transform.parent == driver.transform) return; // already back in its pool
                Debug.LogWarning("LeanPool: despawning " + clone.name + ", which no pool spawned; it is destroyed");
                Object.Destroy(clone);
                return;
            }
            prefabOf.Remove(clone);
            foreach (IPoolable p in clone.GetComponents<IPoolable>()) p.OnDespawn();
            clone.SetActive(false);
            clone.transform.SetParent(Driver().transform, false);
            pools[prefab].Push(clone);
        }

        static LeanPoolDriver Driver()
        {
            if (driver == null) driver = new GameObject("[LeanPool]").AddComponent<LeanPoolDriver>();
            return driver;
        }
    }

    /// <summary>Holds the despawned clones and runs the delayed despawns.</summary>
    public class LeanPoolDriver : MonoBehaviour
    {
        readonly List<(GameObject clone, float time)> delayed = new List<(GameObject, float)>();

        internal void Later(GameObject clone, float delay) => delayed.Add((clone, Time.time + delay));

        void Update()
        {
            foreach (var d in delayed.ToArray())
            {
                if (d.time > Time.time) continue;
                delayed.Remove(d);
                LeanPool.Despawn(d.clone);
            }
        }
    }
}
