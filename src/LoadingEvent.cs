/*
 * Leaves the loading screen: on each FixedUpdate it checks the Squence fetched in Start, and once
 * its m_current equals 13, it opens the window chosen by Server.CurrentPanelsFish.
 */
using UnityEngine;
using XHFrameWork;
/// <summary>
/// 进度条处理事件
/// </summary>
public class LoadingEvent : MonoBehaviour {

    public Squence _squence;

	// Use this for initialization
    void Start()
    {

        _squence = GetComponent<Squence>();
    }

	public void LoadingComplete()
    {
		Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
    }


    void FixedUpdate()
    {
        if (_squence.m_current == 13)
        {
            // A value of 0 opens IdentifyWin, 1 opens WinOne and 2 opens WinTwo, and each resets
            // the value to 0. Any other value opens nothing, and the check repeats every physics
            // step.
            if (Server.CurrentPanelsFish==0)
            {
				Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
                Server.CurrentPanelsFish = 0;
            }
            else if(Server.CurrentPanelsFish==1)
            {
				Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.WinOne);
                Server.CurrentPanelsFish = 0;
            }
            else if (Server.CurrentPanelsFish == 2)
            {
				Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.WinTwo);
                Server.CurrentPanelsFish = 0;
            }
       }
    }
}
