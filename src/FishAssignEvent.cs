using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

/// <summary>
/// The fish cards of the tank that Viwe.InitFishCard chose. Back goes to the gallery.
/// </summary>
public class FishAssignEvent : MonoBehaviour
{
    Button m_backOnClick;

    void Start()
    {
        transform.Find("Panel/ScrollRect").GetComponent<rectScrollControllerTwo>().InitScrollView(Server.FishCardInfo, Server.FishType);

        m_backOnClick = transform.Find("Panel/btn_back").GetComponent<Button>();
        m_backOnClick.onClick.AddListener(backOnClick);
    }

    void backOnClick()
    {
        AudioController.PlayMusic("But");
        UIManager.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
    }
}
