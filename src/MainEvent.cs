/*
 * Runs the main page. Awake sets Server.CurrentUIPanels to "shouye" and binds five buttons found
 * by path. The other buttons open the loading, help or aquarium windows, switch the background
 * music, or open a web page.
 */
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;


/// <summary>
/// 主页处理事件
/// </summary>
public class MainEvent : MonoBehaviour
{
    Button m_onClickBegin;
    Button m_onClickOperation;
    Button m_onClickAquarium;
    Button m_onClickSound;
    Button m_onClickFocusOn;

    void Awake()
    {
        Server.CurrentUIPanels = "shouye";
        m_onClickBegin = transform.Find("Panel/SortPanel/Begin_But").GetComponent<Button>();
        m_onClickBegin.onClick.AddListener(onClickBegin);

        m_onClickOperation = transform.Find("Panel/SortPanel/Operation_But").GetComponent<Button>();
        m_onClickOperation.onClick.AddListener(onClickOperation);

        m_onClickAquarium = transform.Find("Panel/SortPanel/Aquarium_But").GetComponent<Button>();
        m_onClickAquarium.onClick.AddListener(onClickAquarium);

        m_onClickSound = transform.Find("Panel/Panel/Sound_But").GetComponent<Button>();
        m_onClickSound.onClick.AddListener(onClickSound);

        m_onClickFocusOn = transform.Find("Panel/Panel/FocusOn_But").GetComponent<Button>();
        m_onClickFocusOn.onClick.AddListener(onClickFocusOn);


    }

    void Start()
    {
    }

    void onClickBegin()
    {
        
        // The help window's close button and IdentifyEvent.homeOnClick read "kaishi" later to
        // choose where to return.
        Server.CurrentUIPanels = "kaishi";
        AudioController.PlayMusic("But");
        AudioController.Stop("background");
		Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.LoadingWin);
   
    }
    void onClickOperation()
    {
		AudioController.PlayMusic("But");
		Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.HelpWin);
    }
    void onClickAquarium()
    {
        AudioController.PlayMusic("But");
		AudioController.Stop("background");
		// This opens ClassifyWin without changing CurrentUIPanels.
		Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
    }
    void onClickSound()
    {
        AudioController.PlayMusic("But");
        // When pressed, the background music plays and Server.isPlayMusic is set true; the other
        // state stops the music and sets it false.
        if (m_onClickSound.GetComponent<TwoKindsOfState>()._State == TwoKindsOfState.TwoState.Press)
        {
            Server.isPlayMusic = true;
            AudioController.Play("background");
        }
        else
        {
            AudioController.Stop("background");
            Server.isPlayMusic = false;
        }
    }

    void onClickFocusOn()
    {
        // Application.OpenURL opens a fixed web page outside the app.
        Application.OpenURL("http://app.example/ar/hdsjsbt/");
    }
}
