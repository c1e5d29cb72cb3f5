using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

/// <summary>
/// The mobile-data warning. Continue starts the download, as the download dialog does on wifi, and
/// close goes back to the panel that the dialog came from.
/// </summary>
public class WifiEvent : MonoBehaviour
{
    Button m_continueOnClick;
    Button m_closeOnClick;

    void Start()
    {
        m_continueOnClick = transform.Find("Panel/Image/btn_OK").GetComponent<Button>();
        m_continueOnClick.onClick.AddListener(continueOnClick);
        m_closeOnClick = transform.Find("Panel/Image/btn_Close").GetComponent<Button>();
        m_closeOnClick.onClick.AddListener(closeOnClick);
    }

    void continueOnClick()
    {
        closeOnClick();
        Server.Progress = 0;
        UIManager.Instance.OpenUI(EnumUIType.DownloadWin);
    }

    void closeOnClick()
    {
        if (Server.CurrentUIPanels == "haiyangguan")
        {
            UIManager.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
        }
        else if (Server.CurrentUIPanels == "kaishi")
        {
            UIManager.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
        }
    }
}
