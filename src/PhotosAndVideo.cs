/*
 * Slides a child panel between two positions on each click, using the TwoState field to decide
 * which way to go.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PhotosAndVideo : MonoBehaviour ,IPointerClickHandler {

    public RectTransform t_uiImagePanel;
  public TwoState _State;
    public enum TwoState
    {
        Press,
        Popup
    }
    void Start () {
        // Overrides any inspector reference with the child named _Image.
        t_uiImagePanel = transform.Find("_Image").GetComponent<RectTransform>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick");
        if (_State == TwoState.Press)
        {
            // From Press, the panel moves to x 35 over 0.2 s with an overshooting ease and the
            // state becomes Popup; the other branch returns it to x -35.
            var tweener = t_uiImagePanel.DOLocalMove(new Vector3(35f, 14f, 0), 0.2f);
            tweener.SetEase(Ease.OutBack);
            tweener.SetLoops(0);
            tweener.Play();
           
            _State = TwoState.Popup;
        }
        else
        {
            var tweener = t_uiImagePanel.DOLocalMove(new Vector3(-35f, 14f, 0), 0.2f);
            tweener.SetEase(Ease.OutBack);
            tweener.SetLoops(0);
            tweener.Play();
            _State = TwoState.Press;
        }
    }
}
