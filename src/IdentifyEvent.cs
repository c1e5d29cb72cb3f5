/*
 * Runs the identify window on BaseUI. OnAwake stores the instance and some objects in static
 * fields, finds each button by path and binds a handler, and subscribes to a message that
 * OnRelease unsubscribes. Most handlers read the TwoKindsOfState or PhotosAndVideo state of the
 * clicked button and choose one of two actions: music off or on, one camera or the other,
 * recording or not. Server fields carry shared state out to other code, namely the focus frame,
 * the intro panel, s_isBack and s_modeMode.
 */
using System;
using UnityEngine;
using XHFrameWork;
using UnityEngine.UI;
public class IdentifyEvent : BaseUI
{

    // 主页系统
    Button m_homeOnClick;//返回主页
    Button m_helpOnClick;//帮助页面  
    Button m_soundOnClick;//音效
    Button m_camswitchOnClick;//切换摄像头
    Button m_moveOnClick;

    public GameObject m_focusFrameObj;//聚焦框
    public GameObject PaintfocusFrameObj;// 涂鸦聚焦框
    public GameObject CheckfocusFrameObj;//揭秘聚焦框

    public RawImage m_soundTextObj;//展现的介绍 

    Button m_soundTextOnClick;
    Button m_photoOnClick;
    //Vuforia 界面系统
    Button m_PhotoAndVideo;
    Button m_VideoOnClick;//摄影部分


    /// <summary>
    /// Set to the live component in OnAwake and null before, so other code must not read it before
    /// this window has awoken.
    /// </summary>
    public static IdentifyEvent instance;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.TestOne;
    }
    Button m_VideoManagerOnClick;
    Transform LeftPanel;
    Transform RightPanel;

    protected override void OnAwake()
    {
        instance = this;
        // Every awake resets s_modeMode to false, the same value moveOnClick sets when the move
        // button reads as pressed.
        Server.s_modeMode = false;//默认启动为追踪模式

        m_homeOnClick = transform.Find("LeftPanel/bar/btn_home").GetComponent<Button>();
        m_homeOnClick.onClick.AddListener(homeOnClick);
        m_helpOnClick = transform.Find("LeftPanel/bar/btn_help").GetComponent<Button>();
        m_helpOnClick.onClick.AddListener(helpOnClick);
        m_soundOnClick = transform.Find("LeftPanel/bar/btn_soundon").GetComponent<Button>();
        m_soundOnClick.onClick.AddListener(soundOnClick);
        m_camswitchOnClick = transform.Find("LeftPanel/bar/btn_camswitch").GetComponent<Button>();
        m_camswitchOnClick.onClick.AddListener(camswitchOnClick);
        m_moveOnClick = transform.Find("LeftPanel/bar/btn_move").GetComponent<Button>();
        m_moveOnClick.onClick.AddListener(moveOnClick);

        m_focusFrameObj = transform.Find("LeftPanel/FocusFrame").gameObject;
        PaintfocusFrameObj = transform.Find("LeftPanel/FocusFramePaint").gameObject;
        CheckfocusFrameObj = transform.Find("LeftPanel/FocusFrameCheck").gameObject;

        m_soundTextObj = transform.Find("LeftPanel/soundText/RawImage").GetComponent<RawImage>();
        m_soundTextOnClick = transform.Find("LeftPanel/soundText/btn_up").GetComponent<Button>();
        m_soundTextOnClick.onClick.AddListener(soundTextOnClick);

        m_photoOnClick = transform.Find("PhotoPanel/btn_photo").GetComponent<Button>();
        m_photoOnClick.onClick.AddListener(photoOnClick);

        m_PhotoAndVideo = transform.Find("RightPanel/PhotoAndVideo").GetComponent<Button>();
        m_PhotoAndVideo.onClick.AddListener(PhotoAndVideoOnClick);
        m_VideoOnClick = transform.Find("PhotoPanel/Video").GetComponent<Button>();
        m_VideoOnClick.onClick.AddListener(VideoOnClick);
        m_VideoManagerOnClick = transform.Find("RightPanel/VideoManagerOnClick").GetComponent<Button>();
        m_VideoManagerOnClick.onClick.AddListener(VideoManagerOnClick);

        LeftPanel = transform.Find("LeftPanel");
        RightPanel = transform.Find("RightPanel");

        // Other code reaches the focus frame and the intro panel (the RawImage's parent) through
        // these statics. They point at this instance's objects until the next OnAwake replaces
        // them.
        Server.s_FocusFrameObj = m_focusFrameObj;
        Server.s_IntroObj = m_soundTextObj.transform.parent.gameObject;

        // If Viwe says to show the frame, the focus frame hides and the intro panel shows the
        // texture stored under "UI" in Server.ShiBieMoXing. The as cast leaves the texture null if
        // that entry is not a Texture2D. Otherwise the focus frame shows and the intro panel keeps
        // its prefab state.
        if (MonoSingleton<Viwe>.instance.IsShowFrame())
        {
            m_focusFrameObj.gameObject.SetActive(false);
            m_soundTextObj.transform.parent.gameObject.SetActive(true);
            m_soundTextObj.texture = Server.ShiBieMoXing["UI"] as Texture2D;
        }
        else
        {
            m_focusFrameObj.gameObject.SetActive(true);
        }
        // 消息处理
        Singleton<MessageCenter>.Instance.AddListener(MessageType.Net_MessageIdentifyWin.ToString(), UpdateFocusFrame);

        base.OnAwake();
    }

    protected override void OnRelease()
    {
        // This must mirror the AddListener in OnAwake, with the same message name and method, or
        // UpdateFocusFrame stays registered after the window is released.
        Singleton<MessageCenter>.Instance.RemoveListener(MessageType.Net_MessageIdentifyWin.ToString(), UpdateFocusFrame);
        base.OnRelease();
    }


    // 消息响应
    void UpdateFocusFrame(XHFrameWork.Message message)
    {
        // The message must carry bools under FocusFrame, IsPaint and IsCheck, because each
        // unboxing cast throws otherwise. The three frames are set independently, so a sender can
        // show several of them or none.
        bool FocusFrame= (bool)message["FocusFrame"];
        bool IsPaint = (bool)message["IsPaint"];
        bool IsCheck = (bool)message["IsCheck"]; 
        m_focusFrameObj.SetActive(FocusFrame);
        PaintfocusFrameObj.SetActive(IsPaint);
        CheckfocusFrameObj.SetActive(IsCheck);

    }
    void Close(GameObject _listener, object _args, params object[] _params)
    {
        int _width = (int)_params[0];
        string _imgName = (string)_params[1];
        Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.TestOne);
    }

    void homeOnClick()
    {
        AudioController.PlayMusic("But");
        // The music and the model are closed in both branches. The branch follows the home
        // button's state when this handler reads it. If pressed, the window returns to
        // FishAssignWin, unless CurrentUIPanels is "kaishi", in which case it only hides the intro
        // panel and stays. Otherwise the background music restarts and MainWin opens.
        MonoSingleton<Viwe>.instance.PlayMusic(false);// 在这个界面全部关闭音乐
        MonoSingleton<Viwe>.instance.OnCloseModel();
        if (m_homeOnClick.GetComponent<TwoKindsOfState>()._State == TwoKindsOfState.TwoState.Press)
        {
            if (!Server.CurrentUIPanels.Equals("kaishi"))
                Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.FishAssignWin);
            else
            Server.s_IntroObj.SetActive(false);
        }
        else
        {
            AudioController.Play("background");
            Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.MainWin);
        }

    }

    void helpOnClick()
    {
        MonoSingleton<Viwe>.instance.OnCloseModel();
        AudioController.PlayMusic("But");
        // This uses OpenUI rather than the OpenUICloseOthers used by every other navigation here,
        // so this window is not closed by the call.
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.HelpOnceWin);
    }
    void soundOnClick()
    {
        AudioController.PlayMusic("But");
        // When pressed, the music turns off; in the other state it turns on. This is the inverse
        // of the main page's sound button.
        if (m_soundOnClick.GetComponent<TwoKindsOfState>()._State == TwoKindsOfState.TwoState.Press)
        {
            MonoSingleton<Viwe>.instance.PlayMusic(false);
            Debug.Log("音乐关");
        }
        else
        {
            MonoSingleton<Viwe>.instance.PlayMusic(true);
            Debug.Log("音乐开");
        }

    }
    void PhotoAndVideoOnClick()
    {
        AudioController.PlayMusic("But");
        // When pressed, the video button shows and the photo button hides in PhotoPanel; the other
        // state swaps them back.
        if (m_VideoOnClick != null && m_photoOnClick!=null)
        {
            // 按下摄影菜单出来，再按一次就恢复
            if (m_PhotoAndVideo.GetComponent<PhotosAndVideo>()._State == PhotosAndVideo.TwoState.Press)
            {
                m_VideoOnClick.gameObject.SetActive(true);
                m_photoOnClick.gameObject.SetActive(false);

            }
            else
            {
                m_VideoOnClick.gameObject.SetActive(false);
                m_photoOnClick.gameObject.SetActive(true);

            }
        }
    }
    void VideoOnClick()
    {
        AudioController.PlayMusic("But");
        // When pressed, the recording stops and both side panels come back. Otherwise recording
        // starts and both panels stay hidden until it stops.
        if (m_VideoOnClick.GetComponent<TwoKindsOfState>()._State == TwoKindsOfState.TwoState.Press)
        {
            MonoSingleton<RECClassic>.instance.Stop();
            LeftPanel.gameObject.SetActive(true);
            RightPanel.gameObject.SetActive(true);
        }
        else
        {
            MonoSingleton<RECClassic>.instance.StartREC();
            LeftPanel.gameObject.SetActive(false);
            RightPanel.gameObject.SetActive(false);
        }

    }
    void VideoManagerOnClick()
    {
        MonoSingleton<RECClassic>.instance.Profile();
    }
    // Vuforia 控制
    void camswitchOnClick()
    {
        // s_isBack is set together with the camera, so code reading it sees the same side that
        // ChangeCamera selected. The click sound here plays after the switch, not before.
        if (m_camswitchOnClick.GetComponent<TwoKindsOfState>()._State == TwoKindsOfState.TwoState.Press)
        {
           
            MonoSingleton<Viwe>.instance.ChangeCamera(true);
            Server.s_isBack = true;
        }
        else
        {
            MonoSingleton<Viwe>.instance.ChangeCamera(false);
            Server.s_isBack = false;
        }
        AudioController.PlayMusic("But");

    }
    void moveOnClick()
    {
        // This handler plays its own clip rather than "But".
        AudioController.PlayMusic("moveOnClick");
        if (m_moveOnClick.GetComponent<TwoKindsOfState>()._State == TwoKindsOfState.TwoState.Press)
        {
            // 移动
            Server.s_modeMode = false;
        }
        else
        {
            // 原地
            Server.s_modeMode = true;
        }
    }

    void soundTextOnClick()
    {
        AudioController.PlayMusic("But");
        // The intro panel's Animator needs a bool parameter spelled exactly "PupUp". When pressed
        // it is set false; in the other state it is set true.
        if (m_soundTextOnClick.GetComponent<TwoKindsOfState>()._State == TwoKindsOfState.TwoState.Press)
        {
            m_soundTextObj.transform.parent.GetComponent<Animator>().SetBool("PupUp", false);
        }
        else
        {
            m_soundTextObj.transform.parent.GetComponent<Animator>().SetBool("PupUp", true);
        }
    }
    void photoOnClick()
    {
        AudioController.PlayMusic("Photo");

		MonoSingleton<Viwe>.instance.PaiZhaoOnClick ();
       
    }

    //处理来自帮助页面返回的事件
    public void ToDealWithhelpOnClick()
    {
        // This forces the home button back to Popup and swaps its Press and Popup child objects to
        // match, so the next homeOnClick takes the MainWin branch. The path and both children must
        // exist, since each line repeats the Find.
        transform.Find("LeftPanel/bar/btn_home").GetComponent<TwoKindsOfState>()._State = TwoKindsOfState.TwoState.Popup;
        transform.Find("LeftPanel/bar/btn_home").transform.Find("Press").gameObject.SetActive(false);
        transform.Find("LeftPanel/bar/btn_home").transform.Find("Popup").gameObject.SetActive(true);
    }


}
