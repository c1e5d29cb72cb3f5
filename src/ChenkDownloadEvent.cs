/*
 * Handles the download-confirm dialog. Both buttons first return to a window chosen by the string
 * in Server.CurrentUIPanels. The download button then opens a network warning or the download
 * window, depending on GetNetStatus.GetInternetStatus; close does only the return step.
 */
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

public class ChenkDownloadEvent : MonoBehaviour
{
    public Button m_DownloadOnClick;
    public Button m_closeOnClick;

    void Start()
    {
        m_DownloadOnClick = transform.Find("Panel/Image/Button").GetComponent<Button>();
        m_DownloadOnClick.onClick.AddListener(downloadOnClick);

        m_closeOnClick = transform.Find("Panel/Image/btn_Close").GetComponent<Button>();
        m_closeOnClick.onClick.AddListener(closeOnClick);
    }

    /// <summary>
    /// 点击下载按钮
    /// </summary>
    public void downloadOnClick()
    {
        // For any other CurrentUIPanels value no window is reopened here, but the network check
        // below still runs.
        if (Server.CurrentUIPanels == "haiyangguan")
        {
            Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
        }
        else if (Server.CurrentUIPanels == "kaishi")
        {
            Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
        }
        // The status is kept in Server.s_netStatue. 0 opens NetWin, 1 opens WifiWin, 2 resets
        // progress and opens DownloadWin, and any other value does nothing.
        Server.s_netStatue = GetNetStatus.GetInternetStatus();
        switch (Server.s_netStatue)
        {
            case 0:
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.NetWin);
                break;
            case 1:
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.WifiWin);
                break;
            case 2:
                // A stale progress of 1 would end the Aquarium progress loop at once, so it is
                // cleared before the download window opens.
                Server.Progress = 0;
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.DownloadWin);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 点击右上角的close按钮
    /// </summary>
    public void closeOnClick()
    {
        if (Server.CurrentUIPanels == "haiyangguan")
        {
            Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
        }
        else if (Server.CurrentUIPanels == "kaishi")
        {
            Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
        }
    }
}
