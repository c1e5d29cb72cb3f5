using XHFrameWork;
using UnityEngine;
using UnityEngine.UI;

using ZXing;


public class ScanEvent : MonoBehaviour 
{
    public Button m_closeScanOnClick;

	void Start () 
    {
        m_closeScanOnClick = transform.Find("Panel/btn_closeWinScan").GetComponent<Button>();
        m_closeScanOnClick.onClick.AddListener(closeScanOnClick);
        StartCoroutine(MonoSingleton<QRWebCam>.instance.ShowScanWin());
    }
    public void closeScanOnClick()
    {
		// Closing the scanner hands the camera back, verifies nothing, and always returns to the
		// identify window, closing all others.
		StartCoroutine(MonoSingleton<QRWebCam>.instance.HideScanWin(string.Empty));
		Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
    }
}
