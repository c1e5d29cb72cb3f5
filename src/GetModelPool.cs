/*
 * Registers a prefab with the pool named Model and spawns one hidden, enlarged instance under this
 * object. Start must fetch the pool before AddModel runs, or spawnPool is still null.
 */
using UnityEngine;
using PathologicalGames;

public class GetModelPool : MonoSingleton<GetModelPool> {
    SpawnPool spawnPool;
    PrefabPool prefabPool;

    // Use this for initialization
    void Start () {
        spawnPool = PoolManager.Pools["Model"];

    }
    public void AddModel(GameObject obj)
    {
        prefabPool = new PrefabPool(obj.transform);
        prefabPool.cullDespawned = true;
        prefabPool.cullAbove = 3;
        prefabPool.cullDelay = 6;
        prefabPool.cullMaxPerPass = 2;
        // These settings cap each prefab at one live instance. With limitFIFO set, a further spawn
        // reuses the oldest instance instead of failing.
        prefabPool.limitInstances = true;
        prefabPool.limitAmount = 1;
        prefabPool.limitFIFO = true;
        spawnPool._perPrefabPoolOptions.Add(prefabPool);
        spawnPool.CreatePrefabPool(prefabPool);

        Transform obj_t = spawnPool.Spawn(obj.transform, Vector3.zero, Quaternion.identity);
        obj_t.gameObject.SetActive(false);
        obj_t.parent = transform;
        obj_t.localScale = Vector3.one * 3000f;
    }
}
