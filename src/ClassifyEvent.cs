using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

/// <summary>
/// The aquarium gallery: one tank tile per pack, with home and help.
/// </summary>
public class ClassifyEvent : MonoBehaviour
{
    Button m_homeOnClick;
    Button m_helpOnClick;

    void Awake()
    {
        // The download, network and help windows route back here by this tag.
        Server.CurrentUIPanels = "haiyangguan";
    }

    void Start()
    {
        transform.Find("Panel/ScrollRect").GetComponent<rectScrollController>().InitScrollView(Server.AquariumInfo);

        m_homeOnClick = transform.Find("Panel/btn_home").GetComponent<Button>();
        m_homeOnClick.onClick.AddListener(homeOnClick);
        m_helpOnClick = transform.Find("Panel/btn_help").GetComponent<Button>();
        m_helpOnClick.onClick.AddListener(helpOnClick);
    }

    void homeOnClick()
    {
        AudioController.PlayMusic("But");
        // The main menu's music was stopped on the way in.
        AudioController.Play("background");
        UIManager.Instance.OpenUICloseOthers(EnumUIType.MainWin);
    }

    void helpOnClick()
    {
        AudioController.PlayMusic("But");
        UIManager.Instance.OpenUI(EnumUIType.HelpOnceWin);
    }
}
