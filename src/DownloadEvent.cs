using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

/// <summary>
/// The download window. It starts the download of Server.CurrentFish unless one is running, shows
/// Server.Progress, and at 1 goes back to a gallery built anew.
/// </summary>
public class DownloadEvent : MonoBehaviour
{
    Image m_progress;

    void Start()
    {
        m_progress = transform.Find("Panel/progress").GetComponent<Image>();
        if (!Server.isDownload)
        {
            Server.isDownload = true;
            Server.Progress = 0;
            Viwe.instance.DownloadData(Server.CurrentFish.ToString());
        }
    }

    void Update()
    {
        m_progress.fillAmount = Server.Progress;
        if (Server.Progress >= 1)
        {
            Server.isDownload = false;
            // Closing the gallery first makes it build its tiles again from the new flags.
            UIManager.Instance.OpenUICloseOthers(EnumUIType.DownloadWin);
            UIManager.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
        }
    }
}
