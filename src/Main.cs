/*
 * Runs the startup sequence. It opens the homepage animation and registers modules, then loads
 * aquarium info offline or from the server depending on reachability. After a further wait it
 * enables the AR objects and switches to the main window.
 */
using System.Collections;
using UnityEngine;
using XHFrameWork;
using DataTable;

public class Main : MonoBehaviour {

    public GameObject ARCamera;
    public GameObject ImageTargetStones;
    public GameObject _PaintScreenTexture;

    void Start()
    {
        UIManager.Instance.OpenUICloseOthers(EnumUIType.HomepageAnimationWin);
        Server.GetDeleteOrNot();
        ModuleManager.Instance.RegisterAllModules();
        StartCoroutine(WaitAndPrint(1.0F));
    }
    IEnumerator WaitAndPrint(float waitTime)

    {
        Server.s_netStatue = GetNetStatus.GetInternetStatus();
        switch (Server.s_netStatue)
        {
            // Code 0 builds the fixed offline list. Codes 1 and 2 wait for the server request to
            // finish before continuing.
            case 0:MonoSingleton<GetDataInfo>.instance.SetInfoWithoutNet(); break;
            case 1:
            case 2:
                yield return StartCoroutine(MonoSingleton<GetDataInfo>.instance.SetInfo());
                break;
        }

        // This wait starts only after the info load, so the delay adds to however long the request
        // took.
        yield return new WaitForSeconds(waitTime);
            ARCamera.gameObject.SetActive(true);
            ImageTargetStones.gameObject.SetActive(true);
            _PaintScreenTexture.gameObject.SetActive(true);
            UIManager.Instance.OpenUICloseOthers(EnumUIType.MainWin);
    }
}
