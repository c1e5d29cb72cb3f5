using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A poster's picture page (WinOne, WinTwo). Back turns the AR camera on again.
/// </summary>
public class PosterEvent : MonoBehaviour
{
    Button m_backOnClick;

    void Start()
    {
        m_backOnClick = transform.Find("Panel/btn_back").GetComponent<Button>();
        m_backOnClick.onClick.AddListener(backOnClick);
    }

    void backOnClick()
    {
        AudioController.PlayMusic("But");
        Viwe.instance.OpenArCamera();
    }
}
