// Stand-in for the EasyTween UI animation asset and its ReferencedFrom helper.
// OpenCloseObjectAnimation opens a closed panel (it shows and grows to full size) and closes an
// open one (it shrinks and hides), as a tween over frames.
using DG.Tweening;
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;
    public float duration = 0.3f;
    private bool m_open;

    public void OpenCloseObjectAnimation()
    {
        RectTransform panel = rectTransform;
        if (!m_open)
        {
            panel.gameObject.SetActive(true);
            panel.localScale = Vector3.zero;
            panel.DOScale(Vector3.one, duration);
        }
        else
        {
            panel.DOScale(Vector3.zero, duration).OnComplete(() => panel.gameObject.SetActive(false));
        }
        m_open = !m_open;
    }
}

public class ReferencedFrom : MonoBehaviour { }
