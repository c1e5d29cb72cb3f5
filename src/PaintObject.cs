/*
 * Manages one pooled model and an audio player object. DeInitPaintObject returns the model to the
 * ArModel pool, then destroys the player. SetVolume builds the player from the ArColorAudio
 * resource and plays a randomly chosen clip.
 */
using UnityEngine;
using Vuforia;
using PathologicalGames;

public class PaintObject : MonoBehaviour {

    private Transform cubePrefab;
    GameObject obj;
    // Use this for initialization
    void Start () {
    }
	
    public void InitPaintObject(Texture2D tex)
    {
    }

    public void DeInitPaintObject()
    {
        if (cubePrefab != null)
        {
            SpawnPool _spawnPool = PoolManager.Pools["ArModel"];
            _spawnPool.Despawn(cubePrefab);
            // Cleared so a second DeInit call skips both the despawn and the audio removal.
            cubePrefab = null;
            DeleteVolume();
        }
         
    }

    void SetVolume()
    {
        // Integer Random.Range excludes the max, so this picks 1 to 5, which is then used as the
        // clip's resource name.
        int random = Random.Range(1, 6);
        GameObject  tempObj = Resources.Load("ArColorAudio") as GameObject;
        obj = Instantiate(tempObj);
            obj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>(random.ToString() + string.Empty);
            obj.GetComponent<AudioSource>().Play();
    }

    void DeleteVolume()
    {
        // The null check makes repeated calls do nothing.
        if(obj != null)
        {
            Destroy(obj);
            obj = null;
        }   
    }

}
