using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 摄像头.
/// </summary>
public class QRWebCam : MonoSingleton<QRWebCam>
{
    /// <summary>
    /// Swaps between the Vuforia camera and the QR scan camera.
    /// </summary>
    public GameObject vuforiaCam;
    public GameObject webCam;
    qrcodeScan m_qrS;

    /// <summary>
    /// Show摄像头
    /// </summary>
    /// <returns>An Enumerator.</returns>
    public IEnumerator ShowScanWin()
    {
        webCam.SetActive(true);
        Debug.Log("kaiqisaomiaoxiangji.........");
        m_qrS = webCam.GetComponent<qrcodeScan>();
        // Vuforia is stopped before scanning starts, so the two cameras do not drive the device
        // camera at once.
        Vuforia.CameraDevice.Instance.Stop();
        Debug.Log("tingzhigaotongxiangji.........");
        vuforiaCam.SetActive(false);
        Debug.Log("guanbigaotongxiangji.........");

        m_qrS.ShowCamera();
        Debug.Log("qidongsaomiao.........");
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// m_qrS is only assigned in ShowScanWin, so this must follow it. Vuforia restarts before the
    /// scanned text b is passed on for verification; an empty b (the scan window's close) is not.
    /// </summary>
    public IEnumerator HideScanWin(string b)
    {
        vuforiaCam.SetActive(true);
        Debug.Log("kaiqigaotongxiangji.........");
        Vuforia.CameraDevice.Instance.Start();
        Debug.Log("kaiqigaotongxiangji.........");
        m_qrS.HideCamera();
        Debug.Log("tingzhisaomiaoxiangji.........");
        webCam.SetActive(false);
        Debug.Log("yincangsaomiaoxiangji.........");
        if (b != string.Empty)
            StartCoroutine(MonoSingleton<GetDataInfo>.instance.QRcodeVerify(b));
        Debug.Log(b);
        yield return new WaitForEndOfFrame();

    }
}
