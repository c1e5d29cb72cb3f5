/*
 * Loads the model, intro audio and UI texture for a named fish into the shared Server.ShiBieMoXing
 * collection under the keys "Model", "mp3" and "UI". Tank 1 reads from Resources; any other index
 * reads a per-tank asset bundle from persistent data over a file URL. GetFishInfo runs as a
 * coroutine, so the collection is complete only after it finishes.
 */
using System.Collections;
using UnityEngine;

public class GetAbs : MonoSingleton<GetAbs>
{
    private string m_defaultAbPath = string.Empty;
    private string m_additiveAbPath = string.Empty;

    /// <summary>
    /// 初始化文件路径
    /// </summary>
    public void InitConfigPath()
    {
        // Paths are filled lazily on first use, so callers need not call this before GetFishInfo.
        if (m_defaultAbPath == string.Empty)
        {
            m_defaultAbPath = Application.streamingAssetsPath;
        }
        if (m_additiveAbPath == string.Empty)
        {
            m_additiveAbPath = "file://" + Application.persistentDataPath;
        }
    }

    public IEnumerator GetFishInfo(string fishname, int index)
    {
        InitConfigPath();
        // Lookups use the lowercased name, so "Shark" loads "shark".
        fishname = fishname.ToLower();
        // Entries from the previous fish are cleared first; if the download fails, the collection
        // stays empty.
        Server.ShiBieMoXing.Clear();
        string suffix = string.Empty;
        Server.s_FocusFrameObj.SetActive(false);
        if (index == 1)
        {
            Debug.Log(fishname);
            suffix = "AB_fish01_zmy/";
            GameObject objFish = Resources.Load(suffix + "fish/" + fishname) as GameObject;
            // A missing prefab leaves "Model" absent, while "mp3" and "UI" are added even when
            // their loads return null.
            if (objFish != null)
            {
                Server.ShiBieMoXing.Add("Model", objFish);
            }
            AudioClip _fishIntro = Resources.Load(suffix + "mp3/" + fishname) as AudioClip;
            Texture2D _fishtext = Resources.Load(suffix + "UI/" + fishname) as Texture2D;

            Server.ShiBieMoXing.Add("mp3", _fishIntro);
            Server.ShiBieMoXing.Add("UI", _fishtext);
            Resources.UnloadUnusedAssets();
            yield return new WaitForEndOfFrame();

        }
        else
        {
            suffix = m_additiveAbPath + "/AB_fish0" + index + "_zmy/fish";
            string url = suffix + "/" + fishname + ".assetbundle";
            Debug.Log(url);
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }
            else
            {
                AssetBundle ab = www.assetBundle;
                if (ab != null)
                {
                    Debug.Log(fishname + ".prefab.................");
                    GameObject objFish = ab.LoadAsset(fishname + ".prefab") as GameObject;
                    if (objFish != null)
                    {
                        Server.ShiBieMoXing.Add("Model", objFish);
                    }
                    AudioClip _fishIntro = ab.LoadAsset(fishname + ".mp3") as AudioClip;
                    Texture2D _fishtext = ab.LoadAsset(fishname + ".png") as Texture2D;

                    Server.ShiBieMoXing.Add("mp3", _fishIntro);
                    Server.ShiBieMoXing.Add("UI", _fishtext);
                    // Unload(false) frees the bundle itself but keeps the loaded assets, which the
                    // collection still references.
                    ab.Unload(false);
                }
                ab = null;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
            // Dispose runs on both the error and the success path.
            www.Dispose();
        }
    }
}
