/*
 * Hooks a pooled object implements for being spawned and despawned.
 */
namespace Lean.Pool
{
    public interface IPoolable
    {
        void OnSpawn();
        void OnDespawn();
    }
}
