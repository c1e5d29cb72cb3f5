/*
 * Keeps a fixed-size array of disabled clones of one prefab and hands out the first inactive one,
 * switching it on; deactivating an object makes it available again. CreatePool must run before
 * GetObject, because GetObject reads both fields it sets.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    GameObject[] ObjectPool;

    GameObject ObjectToPool;

    public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
    {
        ObjectPool = new GameObject[numberOfObjects];
        this.ObjectToPool = ObjectToPool;
        for (var i = 0; i < ObjectPool.Length; i++)
        {
            ObjectPool[i] = Instantiate(ObjectToPool) as GameObject;
            ObjectPool[i].SetActive(false);
        }
    }

    public GameObject GetObject()
    {
        // The first inactive or destroyed slot wins, so lower slots are reused first.
        for (int i = 0; i < ObjectPool.Length; i++)
        {
            if (ObjectPool[i])
            {
                if (!ObjectPool[i].activeSelf)
                {
                    ObjectPool[i].SetActive(true);
                    return ObjectPool[i];
                }
            }
            else
            {
                // A destroyed slot is refilled and handed out.
                ObjectPool[i] = Instantiate(ObjectToPool) as GameObject;
                ObjectPool[i].SetActive(true);
                return ObjectPool[i];
            }
        }
        // Every slot is alive and active, so the pool does not grow and the caller gets null.
        return null;
    }
}
