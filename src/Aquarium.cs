/*
 * Drives one fish-tank tile. On start it binds its own button, finds the progress bar and the
 * "slider" fill inside it, and calls SetModel. SetModel chooses which of the lock, download and
 * upload overlays show and loads the tile texture. If a download is running and Server.CurrentFish
 * matches this tile, a coroutine mirrors Server.Progress into the fill. Clicks are routed by tank
 * index, activation, downloaded flag and update flag, either to Viwe.instance.InitFishCard or to a
 * window opened through UIManager, with state shared through static Server fields.
 */
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

public class Aquarium : MonoBehaviour
{
    public AquariumModel _model;
    public Button m_aquariumOnClick;

    public Image m_progress;
    private Image _progress;

    private bool isProgress = true;
    private bool _isProgress = true;

    void Start()
    {
        m_aquariumOnClick = GetComponent<Button>();
        m_aquariumOnClick.onClick.AddListener(aquariumOnClick);

        m_progress = transform.Find("progress").GetComponent<Image>();
        _progress = m_progress.transform.Find("slider").GetComponent<Image>();
        // SetModel must run before the download check below and before any click, because it
        // refreshes Server.s_isActive; _model has to be assigned by this point since SetModel
        // reads it.
        SetModel();
        if (Server.isDownload && Server.CurrentFish == _model._texIndex)
        {
            StartCoroutine(FixedUpdateprogress());
        }
    }
    /// <summary>
    /// The three overlays are hidden only if progress is still below 1 on entry. The loop then
    /// polls once per frame until Server.Progress reaches 1 and hides the bar; if progress is
    /// already 1, the bar is shown and hidden again in the same frame.
    /// </summary>
    private System.Collections.IEnumerator FixedUpdateprogress()
    {
        if (Server.Progress < 1)
        {
            transform.Find("lock").gameObject.SetActive(false);
            transform.Find("download").gameObject.SetActive(false);
            transform.Find("upload").gameObject.SetActive(false);
        }
        m_progress.gameObject.SetActive(true);
        while (Server.Progress < 1)
        {
            // fillAmount runs from 0 to 1, so a progress of 0.4 fills 40% of the slider.
            _progress.fillAmount = Server.Progress;
            yield return new WaitForEndOfFrame();
        }
        m_progress.gameObject.SetActive(false);
    }

    #region 控件点击方法

    /// <summary>
    /// 鱼缸点击
    /// </summary>
    public void aquariumOnClick()
    {
        // Tank index 1 skips the activation and download checks and opens its card at once.
        if (_model._texIndex == 1)
        {
            Viwe.instance.InitFishCard(_model._texIndex.ToString());
        }
        else if (Server.s_isActive)
        {
            if (!_model._isDownLoaded)
            {
                // The tile claims Server.CurrentFish only when no download is in flight; during a
                // download, CurrentFish keeps pointing at the tank being fetched and only the
                // download window is shown.
                if (!Server.isDownload)
                {
                    Server.CurrentFish = _model._texIndex;
                    UIManager.Instance.OpenUI(EnumUIType.ClassifyWin, EnumUIType.ChenkDownloadWin);
                }
                else
                {
                    UIManager.Instance.OpenUI(EnumUIType.ClassifyWin, EnumUIType.DownloadWin);
                }
            }
            else
            {
                if (_model._isUpdate)
                {
                    // CurrentFish is recorded before the renew window opens, as on the
                    // download-check path.
                    Server.CurrentFish = _model._texIndex;
                    UIManager.Instance.OpenUI(EnumUIType.ClassifyWin, EnumUIType.RenewWin);
                }
                else
                {
                    Viwe.instance.InitFishCard(_model._texIndex.ToString());
                }
            }
        }
        else
        {
            UIManager.Instance.OpenUI(EnumUIType.ClassifyWin, EnumUIType.CheckScanWin);
        }
    }
    #endregion

    /// <summary>
    /// 设置鱼缸模型
    /// </summary>
    public void SetModel()
    {
        // Any non-empty activation code counts as active, and the result is written to a shared
        // static that every tile calling SetModel overwrites.
        Server.s_isActive = Server.GetActivationCode() == string.Empty ? false : true;
        #region 解锁
        if (Server.s_isActive)
        {
            transform.Find("lock").gameObject.SetActive(false);
            if (_model._isDownLoaded)
            {
                transform.Find("download").gameObject.SetActive(false);
                if (_model._isUpdate)
                {
                    transform.Find("upload").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("upload").gameObject.SetActive(false);
                }
            }
            else
            {
                transform.Find("download").gameObject.SetActive(true);
            }
        }
        #endregion

        #region 未解锁
        else
        {
            // Without activation, only the object named "1" drops its lock; this test uses the
            // GameObject name, not _texIndex.
            if (gameObject.name.Equals("1"))
            {
                transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("lock").gameObject.SetActive(true);
            }
            transform.Find("download").gameObject.SetActive(false);
            transform.Find("upload").gameObject.SetActive(false);
            m_progress.gameObject.SetActive(false);
        }
        #endregion
        // The resource path is the tank index as a string, so _texIndex 3 loads asset "3"; if the
        // asset is missing or not a texture, the texture is null.
        GetComponent<RawImage>().texture = Resources.Load(_model._texIndex + string.Empty) as Texture2D;
    }
}
