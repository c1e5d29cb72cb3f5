/*
 * Dialog whose OK button returns to the window matching Server.CurrentUIPanels: MainWin for shouye
 * and ClassifyWin for haiyangguan. Any other value does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;
using XHFrameWork.Homepage;
public class NetWin : MonoBehaviour {

    private Button m_onClickOK;

    void Awake()
    {
        m_onClickOK = transform.Find("Panel/Image/btn_OK").GetComponent<Button>();

        m_onClickOK.onClick.AddListener(OnClickOK);
    }

    void OnClickOK()
    {
        if(Server.CurrentUIPanels.Equals("shouye"))
            UIManager.Instance.OpenUICloseOthers(EnumUIType.MainWin);
        else if (Server.CurrentUIPanels.Equals("haiyangguan"))
            UIManager.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
   }
}
