/*
 * Singleton holding tab sprites, animation settings and the tweens created for buttons;
 * DestroyButtons runs each tween's open-close animation and then empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
public class Tab : MonoSingleton<Tab>
{
    public Sprite _TabDown;
    public Sprite _TabUp;
    public GameObject _Prefab;
    public int _Number;
    public Vector3 StartAnim;
    public Vector3 EndAnim;
    public float Offset;
    public AnimationCurve EnterAnim;
    public AnimationCurve ExitAnim;
    [HideInInspector]
    public List<EasyTween> Created = new List<EasyTween>();
    private Vector2 InitialCanvasScrollSize;
    private float totalWidth;
    private int id;

    void Start()
    {
        // Height goes into x and width into y, so later checks against x compare with the starting
        // height.
        InitialCanvasScrollSize = new Vector2(GetComponent<RectTransform>().rect.height, GetComponent<RectTransform>().rect.width);
    }
    public void DestroyButtons()
    {
        for (int i = 0; i < Created.Count; i++)
        {
            Created[i].OpenCloseObjectAnimation();
        }
        // Clearing only drops the references and does not destroy the tween objects.
        Created.Clear();
    }
    public void OnClick(ReferencedFrom obj)
    {
    }

    void AdaptCanvas()
    {
        // totalWidth is compared by magnitude, so a negative total still counts as overflowing the
        // starting height.
        if (InitialCanvasScrollSize.x < Mathf.Abs(totalWidth))
        {
            GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMin.x, totalWidth + InitialCanvasScrollSize.x + GetComponent<RectTransform>().offsetMax.y);
        }
    }
}
