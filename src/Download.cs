/*
 * Debug helper singleton that draws an immediate-mode button; pressing it loads a bundle from
 * StreamingAssets over a file URL and instantiates the bundle's main asset.
 */
using UnityEngine;
using System.Collections;

public class Download : MonoSingleton<Download>
{

    void OnGUI()
    {
        if (GUILayout.Button("Main Assetbundle"))
        {
            Debug.Log(Application.dataPath);
            StartCoroutine(LoadMainGameObject("file://" + Application.streamingAssetsPath + "/HongMoGui.assetbundle"));
        }
    }

    IEnumerator LoadMainGameObject(string path)
    {
        WWW bundle = new WWW(path);

        yield return bundle;
        yield return Instantiate(bundle.assetBundle.mainAsset);
        // Unload(false) drops only the bundle data; the instantiated object and any assets already
        // loaded stay alive.
        bundle.assetBundle.Unload(false);
    }

    IEnumerator LoadALLGameObject(string path)
    {
        WWW bundle = new WWW(path);

        yield return bundle;
        var HongMoGui = bundle.assetBundle.LoadAsset("HongMoGui");
        var uiPrefab = bundle.assetBundle.LoadAsset("Prefab1");

        // Both assets are loaded before the bundle is unloaded below, because they cannot be
        // loaded from it after Unload.
        yield return Instantiate(HongMoGui);
        yield return Instantiate(uiPrefab);
        //类似Destory  卸载依赖项, 如果重复加载,则实际上有两个
        bundle.assetBundle.Unload(false);
    }
}
