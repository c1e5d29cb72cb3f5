/*
 * Shows the rear camera feed and polls it for QR codes with ZXing on the main thread. The first
 * poll comes after one second, then one every 0.6 seconds. A successful decode stores the text;
 * the next Update stops scanning, hides the camera, passes the text to QRWebCam.HideScanWin and
 * clears it.
 */
using UnityEngine;
using ZXing;
using XHFrameWork;
using System.Threading;

public class qrcodeScan : MonoBehaviour
{
    public Color32[] data;

    public AudioSource _as;
    //basic
    public GUITexture myCameraTexture;
    WebCamTexture webCameraTexture;
    BarcodeReader br;
    Thread m_thread;//解码线程
    bool m_isDecode = true;//是否需要启动解码条件
    //试验分支
    string code= string.Empty;

    public void ShowCamera()
    {
        if (webCameraTexture == null)
        {
            // Walks every device, so the last rear-facing camera found is the one used. The
            // requested size is half the screen, but the device may choose another size, so
            // decoding uses the texture's actual width and height.
            for (int i = 0; i < WebCamTexture.devices.Length; i++)
            {
                if (!WebCamTexture.devices[i].isFrontFacing)
                {
                    //开启访问后置摄像头
                    webCameraTexture = new WebCamTexture(i, Screen.width / 2, Screen.height / 2);
                    myCameraTexture.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            myCameraTexture.texture = webCameraTexture;
            webCameraTexture.Play();
            //用于存储解码数据
            br = new BarcodeReader { AutoRotate = true, TryHarder = true };
            InvokeRepeating("MyDecodeQR", 1, 0.6f);
        }
        else
        {
            // Later calls reuse the existing texture, show it again and restart the repeating
            // decode with a new reader.
            myCameraTexture.GetComponent<GUITexture>().enabled = true;
            webCameraTexture.Play();
            //用于存储解码数据
            br = new BarcodeReader { AutoRotate = true, TryHarder = true };
            InvokeRepeating("MyDecodeQR", 1, 0.6f);
        }
    }

    public void HideCamera()
    {
        // Polling is cancelled before the feed stops.
        CancelInvoke("MyDecodeQR");
        myCameraTexture.GetComponent<GUITexture>().enabled = false;
        webCameraTexture.Stop();
    }

    void MyDecodeQR()//调用ZXing二维码识别插件，在内存中解码摄像机拿到的一张张图片！
    {
        // Cleared at each poll, so a found code is held only until the next poll; Update, which
        // runs every frame, picks it up before then.
        code = string.Empty;
        data = webCameraTexture.GetPixels32();
        // AutoRotate and TryHarder make ZXing also try rotated images and a slower, more thorough
        // search.
        var result = br.Decode(data, webCameraTexture.width, webCameraTexture.height);

        if (result != null)
        {
            code = result.Text;
            m_isDecode = false;
        }
        data = null;
    }

    private void Update()
    {
        // Hands each result over once: scanning stops, the camera is hidden, and code is cleared
        // after the window coroutine starts.
        if (code !=string.Empty)
        {
            CancelInvoke("MyDecodeQR");
            HideCamera();
            StartCoroutine(QRWebCam.instance.HideScanWin(code));
            code = string.Empty;
        }
    }
}
