/*
 * Dialog whose OK button, found in Awake, closes other windows and opens IdentifyWin.
 */
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;
using XHFrameWork.Homepage;

public class NoteUpdate : MonoBehaviour {

    private Button m_onClickOK;

    void Awake()
    {
        m_onClickOK = transform.Find("Panel/Image/btn_OK").GetComponent<Button>();

        m_onClickOK.onClick.AddListener(OnClickOK);
    }

    void OnClickOK()
    {
        UIManager.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
    }
}
