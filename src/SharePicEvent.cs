using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

/// <summary>
/// Shows the photo just taken and shares it. Close goes back to the recognition screen.
/// </summary>
public class SharePicEvent : MonoBehaviour
{
    Button m_weiboOnClick;
    Button m_wechatOnClick;
    Button m_wechatMomentOnClick;
    Button m_closeOnClick;
    string m_path;

    void Start()
    {
        // The screenshot is read from persistentDataPath as <picname>.png. For a picname of
        // "shot1", the path ends in "/shot1.png".
        m_path = Application.persistentDataPath + "/" + ScreenshotManager.picname + ".png";
        YieldPicByWWW photo = transform.Find("Panel/Photo").GetComponent<YieldPicByWWW>();
        photo.StartCoroutine(photo.InitPic("file://" + m_path));

        m_weiboOnClick = transform.Find("Panel/btn_WeiBo").GetComponent<Button>();
        m_weiboOnClick.onClick.AddListener(weiboOnClick);
        m_wechatOnClick = transform.Find("Panel/btn_Wechat").GetComponent<Button>();
        m_wechatOnClick.onClick.AddListener(wechatOnClick);
        m_wechatMomentOnClick = transform.Find("Panel/btn_WechatMoment").GetComponent<Button>();
        m_wechatMomentOnClick.onClick.AddListener(wechatMomentOnClick);
        m_closeOnClick = transform.Find("Panel/btn_close").GetComponent<Button>();
        m_closeOnClick.onClick.AddListener(closeOnClick);
    }

    void weiboOnClick()
    {
        AudioController.PlayMusic("But");
        Viwe.instance.SinaWeibo(m_path, ScreenshotManager.picname);
    }

    void wechatOnClick()
    {
        AudioController.PlayMusic("But");
        Viwe.instance.WeChat(m_path, ScreenshotManager.picname);
    }

    void wechatMomentOnClick()
    {
        AudioController.PlayMusic("But");
        Viwe.instance.WeChatMoment(m_path, ScreenshotManager.picname);
    }

    void closeOnClick()
    {
        AudioController.PlayMusic("But");
        // OpenUICloseOthers destroys this window, along with any other open one, before it opens
        // IdentifyWin.
        UIManager.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
    }
}
