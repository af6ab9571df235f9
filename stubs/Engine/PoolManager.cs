/*
 * Stand-in of the PoolManager plug-in (PathologicalGames): named pools of prefabs. Spawn reuses a
 * despawned instance of the prefab or clones it, parents and activates it; Despawn deactivates it
 * and keeps it for the next Spawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName] => pools[poolName];

        // An active root object of that name holding the new pool.
        public SpawnPool Create(string poolName)
        {
            SpawnPool pool = new GameObject(poolName).AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        internal void Clear() => pools.Clear();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        private Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();   // instance -> its prefab
        private List<Transform> idle = new List<Transform>();                                       // despawned instances

        #region Spawn

        public Transform Spawn(string prefabName) => Spawn(prefabs[prefabName], null);
        public Transform Spawn(string prefabName, Transform parent) => Spawn(prefabs[prefabName], parent);
        public Transform Spawn(GameObject prefab) => Spawn(prefab.transform, null);
        public Transform Spawn(Transform prefab) => Spawn(prefab, null);

        // Under the given parent, else under the pool's own object.
        public Transform Spawn(Transform prefab, Transform parent)
        {
            Transform home = parent != null ? parent : transform;
            Transform inst = idle.Find(t => prefabOf[t] == prefab);
            if (inst != null)
            {
                idle.Remove(inst);
                inst.SetParent(home, false);
            }
            else
            {
                inst = Instantiate(prefab, home);
                prefabOf[inst] = prefab;
            }
            inst.gameObject.SetActive(true);
            return inst;
        }

        #endregion

        #region Despawn

        public void Despawn(Transform instance) => Despawn(instance, transform);

        // Only a spawned instance of this pool is taken back.
        public void Despawn(Transform instance, Transform parent)
        {
            if (instance != null && prefabOf.ContainsKey(instance) && !idle.Contains(instance))
            {
                instance.gameObject.SetActive(false);
                instance.SetParent(parent, false);
                idle.Add(instance);
            }
        }

        #endregion
    }
}
