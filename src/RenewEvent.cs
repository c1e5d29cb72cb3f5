/*
 * On a click of the OK button, deletes and updates Server.CurrentFish, then opens the classify and
 * download windows through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

public class RenewEvent : MonoBehaviour
{
    private Button m_onClickOK;
    private void Awake()
    {
        // The button is looked up by its path under this object.
        m_onClickOK = transform.Find("Panel/Image/btn_OK").GetComponent<Button>();
        m_onClickOK.onClick.AddListener(OnClickOK);
    }
    private void OnClickOK()
    {
        Server.DeleteAndUpdate(Server.CurrentFish);
        Singleton<UIManager>.Instance.OpenUI(new EnumUIType[] {
            EnumUIType.ClassifyWin
            ,EnumUIType.DownloadWin});
    }
}
