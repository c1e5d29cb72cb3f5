/*
 * Handles a help window whose two arrows page a scroll view through a rectScrollController cached
 * in Start. Its close button picks the window to return to from the string in
 * Server.CurrentUIPanels.
 */
using XHFrameWork;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public class HelpOnceOnClick: MonoBehaviour
{
    Button m_closeHelpOnClick;
	Button m_leftHelpOnClick;
	Button m_rightHelpOnClick;
    rectScrollController _rectSrollController;

    void Start()
    {
        // The field names do not match the wiring: m_closeHelpOnClick holds the right arrow, and
        // m_rightHelpOnClick holds the CloseHelp button.
        m_closeHelpOnClick = transform.Find("Panel/Tab_ScrollRect/btn_right").GetComponent<Button>();
        m_closeHelpOnClick.onClick.AddListener(rightHelpOnClick);

		m_leftHelpOnClick = transform.Find("Panel/Tab_ScrollRect/btn_left").GetComponent<Button>();
		m_leftHelpOnClick.onClick.AddListener(leftHelpOnClick);

		m_rightHelpOnClick = transform.Find("Panel/CloseHelp").GetComponent<Button>();
		m_rightHelpOnClick.onClick.AddListener(closeHelpOnClick);

		_rectSrollController = transform.Find("Panel/Tab_ScrollRect/ScrollRect").GetComponent<rectScrollController>();

    }
    void closeHelpOnClick()
    {
		AudioController.PlayMusic("But");
        Debug.Log(Server.CurrentUIPanels);
        // "kaishi" opens IdentifyWin, "kapian" opens FishAssignWin and "haiyangguan" opens
        // ClassifyWin. Any other value, such as the "shouye" the main page sets, opens nothing,
        // and a null value throws at Equals.
        if (Server.CurrentUIPanels.Equals("kaishi"))
        {
			Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
        }
		else if(Server.CurrentUIPanels.Equals("kapian"))
        {
			Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.FishAssignWin);
        }
		else if(Server.CurrentUIPanels.Equals("haiyangguan"))
        {
			Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
        }
    }

	void leftHelpOnClick()
	{
		_rectSrollController.SubIndexByArrow ();
	}
	void rightHelpOnClick()
	{
		_rectSrollController.AddIndexByArrow ();
	}
}
