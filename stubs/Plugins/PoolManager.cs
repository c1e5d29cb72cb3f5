// Stand-in for the PoolManager asset (PathologicalGames): named spawn pools that reuse despawned
// instances and hold each prefab to its instance limit, handing out the oldest one again when the
// limit is first-in-first-out. A SpawnPool registers itself under its name, or its object's name.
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
        internal readonly Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName] { get { return m_pools[poolName]; } }
    }

    public class PrefabPool
    {
        public Transform prefab;
        /// <summary>
        /// Nothing here reads the cull settings, so despawned instances are never destroyed.
        /// PoolManager would cull those above cullAbove after cullDelay seconds, cullMaxPerPass at
        /// a time.
        /// </summary>
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;
        internal readonly List<Transform> m_spawned = new List<Transform>();
        internal readonly List<Transform> m_despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = string.Empty;
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        private readonly List<PrefabPool> m_prefabPools = new List<PrefabPool>();

        /// <summary>The number of instances spawned and not despawned.</summary>
        public int Count
        {
            get
            {
                int count = 0;
                m_prefabPools.ForEach(p => count += p.m_spawned.Count);
                return count;
            }
        }

        /// <summary>
        /// Awake ignores _perPrefabPoolOptions, which PoolManager turns into prefab pools on Awake.
        /// Here a prefab gets a default PrefabPool on its first Spawn.
        /// </summary>
        private void Awake()
        {
            if (poolName == string.Empty)
            {
                poolName = name;
            }
            PoolManager.Pools.m_pools[poolName] = this;
        }

        private void OnDestroy() { PoolManager.Pools.m_pools.Remove(poolName); }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (!m_prefabPools.Contains(prefabPool))
            {
                m_prefabPools.Add(prefabPool);
            }
        }

        /// <summary>Null when the prefab is at its limit and the limit is not first-in-first-out.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            PrefabPool pool = m_prefabPools.Find(p => p.prefab == prefab);
            if (pool == null)
            {
                CreatePrefabPool(pool = new PrefabPool(prefab));
            }
            Transform instance;
            if (pool.m_despawned.Count > 0)
            {
                instance = pool.m_despawned[0];
                pool.m_despawned.RemoveAt(0);
            }
            else if (pool.limitInstances && pool.m_spawned.Count >= pool.limitAmount)
            {
                if (!pool.limitFIFO)
                {
                    return null;
                }
                instance = pool.m_spawned[0];
                pool.m_spawned.RemoveAt(0);
            }
            else
            {
                instance = Instantiate(prefab.gameObject).transform;
                instance.name = prefab.name + (pool.m_spawned.Count + 1).ToString("000");
                instance.parent = transform;
            }
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
            pool.m_spawned.Add(instance);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool pool = m_prefabPools.Find(p => p.m_spawned.Contains(instance));
            pool.m_spawned.Remove(instance);
            pool.m_despawned.Add(instance);
            instance.gameObject.SetActive(false);
        }
    }
}
