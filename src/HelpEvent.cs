/*
 * Runs the help page. Start finds its toggles and buttons by fixed child paths, binds each one to
 * a handler, and opens on the operation pages with the introduction panel hidden. Two toggles swap
 * which of the two panels is active, and the arrows page the scroll view through its
 * rectScrollController. Home returns to MainWin. Each of the three share buttons builds one
 * picture key from ScreenshotManager.picname, starts an upload with it, and then passes the same
 * key to a share call on Viwe. Every handler first plays the "But" clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;
/// <summary>
/// 简介页面处理事件
/// </summary>
/// 
public class HelpEvent : MonoBehaviour {
	//UI事件
	Toggle m_operationOnValueChanged;//操作说明
	Toggle m_introduceOnValueChanged;//app介绍

	/// <summary>
	/// These fields are public, but Start overwrites both with the result of transform.Find, so any
	/// reference set in the Inspector is replaced. If either child is missing under Panel, the
	/// SetActive calls at the end of Start throw.
	/// </summary>
	public Transform Tab_ScrollRect;
	public Transform tab_appjieshao;

	Button m_leftOnClcik;
	Button m_rightOnClcik;
	public Transform m_scrollRect;


	Button m_homeOnClick;
	Button m_weiboOnClick;
	Button m_WechatOnClick;
	Button M_WechatMomentOnClick;

	void Start()
	{
        // Each lookup calls GetComponent on the result of Find with no check, so renaming or
        // moving any of these children in the prefab makes Start throw here.
        m_operationOnValueChanged = transform.Find("Panel/Panel/tog_caozuoshouming").GetComponent<Toggle>();
		m_operationOnValueChanged.onValueChanged.AddListener (operationOnValueChanged);

        m_introduceOnValueChanged = transform.Find("Panel/Panel/tog_appjieshao").GetComponent<Toggle>();
		m_introduceOnValueChanged.onValueChanged.AddListener (introduceOnValueChanged);

        m_leftOnClcik = transform.Find("Panel/Tab_ScrollRect/btn_left").GetComponent<Button>();
        m_leftOnClcik.onClick.AddListener(leftOnClci);

        m_rightOnClcik = transform.Find("Panel/Tab_ScrollRect/btn_right").GetComponent<Button>();
        m_rightOnClcik.onClick.AddListener(rightOnClcik);

        m_homeOnClick = transform.Find("Panel/bar/btn_home").GetComponent<Button>();
        m_homeOnClick.onClick.AddListener(homeOnClick);

        m_weiboOnClick = transform.Find("Panel/shareApp/btn_WeiBo").GetComponent<Button>();
        m_weiboOnClick.onClick.AddListener(WeiboOnClick);

        m_WechatOnClick = transform.Find("Panel/shareApp/btn_Wechat").GetComponent<Button>();
        m_WechatOnClick.onClick.AddListener(WechatOnClick);

        M_WechatMomentOnClick = transform.Find("Panel/shareApp/btn_WechatMoment").GetComponent<Button>();
        M_WechatMomentOnClick.onClick.AddListener(WechatMomentOnClick);

        Tab_ScrollRect = this.transform.Find("Panel/Tab_ScrollRect");
        tab_appjieshao = this.transform.Find("Panel/tab_appjieshao");
        m_scrollRect = transform.Find("Panel/Tab_ScrollRect/ScrollRect");

        // Start leaves the operation pages showing and the introduction hidden, which matches the
        // on state of the operation toggle.
        this.Tab_ScrollRect.gameObject.SetActive(true);
        this.tab_appjieshao.gameObject.SetActive(false);


    }
    //回到主页面
    void homeOnClick()
    {
		AudioController.PlayMusic("But");
		Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.MainWin);
    }


    void leftOnClci()
    {
		AudioController.PlayMusic("But");
		// The controller is looked up on every click rather than cached, so the ScrollRect child
		// must carry a rectScrollController whenever an arrow is pressed.
		m_scrollRect.GetComponent<rectScrollController> ().SubIndexByArrow ();
    }
    void rightOnClcik()
    {
		AudioController.PlayMusic("But");
		m_scrollRect.GetComponent<rectScrollController> ().AddIndexByArrow ();
    }



    void operationOnValueChanged(bool arg0)
    {
		AudioController.PlayMusic("But");
        // When the toggle is on, the operation pages show and the introduction hides; when it is
        // off, the reverse happens. Turning this toggle off is therefore enough on its own to
        // bring up the introduction.
        if (arg0)
        {
            Tab_ScrollRect.gameObject.SetActive(true);
            tab_appjieshao.gameObject.SetActive(false);
        }
        else
        {
            Tab_ScrollRect.gameObject.SetActive(false);
            tab_appjieshao.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// The mirror of operationOnValueChanged: on shows the introduction and hides the operation
    /// pages, so both handlers agree whichever toggle of the group changes.
    /// </summary>
    void introduceOnValueChanged(bool arg0)
    {
		AudioController.PlayMusic("But");
        if (!arg0)
        {
            Tab_ScrollRect.gameObject.SetActive(true);
            tab_appjieshao.gameObject.SetActive(false);
        }
        else
        {
            Tab_ScrollRect.gameObject.SetActive(false);
            tab_appjieshao.gameObject.SetActive(true);
        }


    }

    void WeiboOnClick()
    {
		AudioController.PlayMusic("But");
        // The upload key and the share call use the same name, built as "galviren" +
        // ScreenshotManager.picname + "HDSJ". If picname is "123", the key is "galviren123HDSJ".
        string picname = "galviren" + ScreenshotManager.picname + "HDSJ";
        // StartCoroutine runs the coroutine up to its first yield straight away, so the form is
        // built and the request is sent before the share call below. The upload may still be in
        // progress when sharing starts.
        StartCoroutine(UpLoadPictureToServer(string.Empty, picname));
        MonoSingleton<Viwe>.instance.SinaWeibo(string.Empty, picname);
      
    }

    void WechatOnClick()
    {
		AudioController.PlayMusic("But");
        // This builds the same key as WeiboOnClick, so every share button uploads the picture
        // under one name for a given picname.
        string picname = "galviren" + ScreenshotManager.picname + "HDSJ";
        StartCoroutine(UpLoadPictureToServer(string.Empty, picname));
        MonoSingleton<Viwe>.instance.WeChat(string.Empty, picname);
       
    }
    void WechatMomentOnClick()
    {
		AudioController.PlayMusic("But");
        string picname = "galviren" + ScreenshotManager.picname + "HDSJ";
        StartCoroutine(UpLoadPictureToServer(string.Empty, picname));
        MonoSingleton<Viwe>.instance.WeChatMoment(string.Empty, picname);
        
    }

    /// <summary>
    /// The form carries two fields: "pickey" holds the key text and "post" holds the bytes Viwe
    /// returns for path, and every caller passes string.Empty as path. Passing a WWWForm makes WWW
    /// send a POST. The yield waits for the response; a failure is only logged, with no retry, and
    /// the response body is never read.
    /// </summary>
    private IEnumerator UpLoadPictureToServer(string path, string pickey)
    {
        WWWForm form = new WWWForm();
        form.AddField("pickey", pickey);
        form.AddBinaryData("post", MonoSingleton<Viwe>.instance.ConvertPicToBytes(path));
        WWW www = new WWW("http://app.example/ar/hdsj/SharePhoto/SavePicture/pictureSave.php", form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
    }

}
