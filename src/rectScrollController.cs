/*
 * Builds a paged horizontal scroll view with one toggle per page and snaps it to a page after a
 * drag or an arrow press. InitScrollView instantiates the item and toggle prefabs, then
 * InitTargetPosition derives one normalized target per toggle, evenly spaced from 0 to 1.
 * OnEndDrag picks the target closest to the current position, and Update eases toward it each
 * frame while syncing the toggles, stopping within 0.001.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class rectScrollController : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Multiplied by Time.deltaTime to give the Lerp fraction per frame: at 5 and 60 fps, about 8%
    /// of the remaining distance is covered each frame.
    /// </summary>
    public int _smoothFactor = 5;
    /// <summary>
    /// Items per page; the toggle loops in InitScrollView round the item count divided by this
    /// upward.
    /// </summary>
    public int _countPerPages = 1;
    public int _countRow = 1;

    public GameObject _itemsParent;
    public GameObject _toggleGroup;

    public bool _isLoadPerfab = false;
    public GameObject _item;
    public GameObject _toggleItem;

    /// <summary>
    /// One normalized horizontal position per page, rebuilt by InitTargetPosition and indexed in
    /// toggle order.
    /// </summary>
    private List<float> m_LtargetPos = new List<float>();
    private ScrollRect m_sr;
    private Toggle[] m_toggleItems;
    private int m_lCount;

    /// <summary>
    /// Update moves the view only while this is true.
    /// </summary>
    private bool m_isEndDrag = false;
    /// <summary>
    /// Page being snapped to; the arrow methods keep it between 0 and m_lCount - 1.
    /// </summary>
    private int nearestIndex;

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_isEndDrag = false;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        m_isEndDrag = true;

        nearestIndex = 0;
        // Starts at page 0 and replaces it only on a strictly smaller distance, so a position
        // exactly between two pages goes to the lower index; with targets 0, 0.5, 1 and position
        // 0.7, page 1 wins.
        float currentDis = Mathf.Abs(m_sr.horizontalNormalizedPosition - m_LtargetPos[nearestIndex]);
        for (int i = 1; i < m_lCount; i++)
        {
            float dis = Mathf.Abs(m_sr.horizontalNormalizedPosition - m_LtargetPos[i]);
            if (dis < currentDis)
            {
                currentDis = dis;
                nearestIndex = i;
            }
        }
    }
    private void Awake()
    {
        m_sr = GetComponent<ScrollRect>();
    }
    void OnEnable()
    {
        
        // Rebuilt on every enable from whatever toggle children exist at that moment.
        InitTargetPosition();
        GetAllToggle();
    }
    //initNum 是 我的物体有几个
    public void InitScrollView(List<string> list)
    {
        // Builds only while the item parent is empty, so repeated calls add no duplicates.
        if (_isLoadPerfab && _itemsParent.transform.childCount == 0)
        {
            int initNum = list.Count;
            float togggleNum = initNum / ((float)_countPerPages);
            for (int i = 0; i < initNum; i++)
            {
                GameObject prefab = Instantiate(_item);
                prefab.name = list[i];
                prefab.transform.parent = _itemsParent.transform;
                prefab.transform.localScale = Vector3.one;
            }
            // Comparing with the float count rounds up: 5 items at 2 per page gives 2.5, so
            // toggles 0, 1 and 2 are made.
            for (int i = 0; i < togggleNum; i++)
            {
                GameObject toggle = Instantiate(_toggleItem);
                toggle.name = "toggle" + i;
                toggle.transform.parent = _toggleGroup.transform;
                toggle.transform.localScale = Vector3.one;
                // Only the first toggle is left on.
                if (i > 0)
                {
                    toggle.GetComponent<Toggle>().isOn = false;
                }
            }

            SetScrollViewLength();
            // Must run after the toggles are instantiated, because InitTargetPosition counts the
            // toggle children.
            InitTargetPosition();
            GetAllToggle();
        }
    }

    public void InitScrollView(IDictionary dic)
    {
        int initNum = dic.Count;
        // This overload does not check for existing children, so each call appends another set of
        // items and toggles.
        if (_isLoadPerfab)
        {
            float togggleNum = initNum / ((float)_countPerPages);
            // Each value must be an AquariumModel or the foreach cast throws; the item is named
            // after its _texIndex and receives the model.
            foreach (AquariumModel model in dic.Values)
            {
                GameObject prefab = Instantiate(_item);
                prefab.name = model._texIndex.ToString();
                prefab.transform.parent = _itemsParent.transform;
                prefab.transform.localScale = Vector3.one;
                Aquarium aquarium = prefab.transform.GetComponent<Aquarium>();
                aquarium._model = model;
            }
            for (int i = 0; i < togggleNum; i++)
            {
                GameObject toggle = Instantiate(_toggleItem);
                toggle.name = "toggle" + i;
                toggle.transform.parent = _toggleGroup.transform;
                toggle.transform.localScale = Vector3.one;
            }
            GetAllToggle();
            SetScrollViewLength();
            InitTargetPosition();
            Resources.UnloadUnusedAssets();

        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so until then the children are still counted,
    /// and an InitScrollView(List) call in the same frame would see a non-empty parent and build
    /// nothing.
    /// </summary>
    public void DestroyChilds()
    {
        for (int i = _itemsParent.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(_itemsParent.transform.GetChild(i).gameObject);
        }
        for (int i = _toggleGroup.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(_toggleGroup.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Destroys the item children, waits for the end of the frame, then destroys the toggle
    /// children.
    /// </summary>
    IEnumerator DestoryChild()
    {
        foreach (Transform temp in _itemsParent.transform)
        {
            Destroy(temp.gameObject);
        }
        yield return new WaitForEndOfFrame();

        foreach (Transform temp in _toggleGroup.transform)
        {
            Destroy(temp.gameObject);
        }
    }

    /// <summary>
    /// Reads the content layout, but its only lasting effect is resetting nearestIndex to 0.
    /// </summary>
    void SetScrollViewLength()
    {
        RectTransform content = _itemsParent.GetComponent<RectTransform>();
        GridLayoutGroup glg = _itemsParent.GetComponent<GridLayoutGroup>();
        int childCount = _toggleGroup.transform.childCount;
        nearestIndex = 0;
    }

    private void InitTargetPosition()
    {
        m_lCount = _toggleGroup.transform.childCount;
        m_LtargetPos.Clear();
        for (float i = 0; i < m_lCount; i++)
        {
            // With 4 toggles, i / 3 gives 0, 0.333, 0.667 and 1; a single toggle gets 0, and no
            // toggles leaves the list empty.
            float temp = m_lCount > 1 ? (i / (m_lCount - 1)) : 0f;
            m_LtargetPos.Add(temp);
        }

        nearestIndex = 0;
    }

    private void GetAllToggle()
    {
        m_toggleItems = _toggleGroup.GetComponentsInChildren<Toggle>();
    }
    //根据拖拽来选择小组件状态
    private void CheckToggleByDrag()
    {
        if (m_toggleItems.Length > 0)
        {
            // Turns on only the toggle at nearestIndex; m_lCount and the array both come from the
            // toggle group's children, so they agree when refreshed together.
            for (int i = 0; i < m_lCount; i++)
            {
                if (i == nearestIndex)
                {
                    m_toggleItems[i].isOn = true;
                }
                else
                {
                    m_toggleItems[i].isOn = false;
                }
            }
        }
    }

    void Update()
    {
        if (m_isEndDrag)
        {
            // 改变horizontalNormalizedPosition值，跳转到设定好的固定位置  
            m_sr.horizontalNormalizedPosition = Mathf.Lerp(m_sr.horizontalNormalizedPosition, m_LtargetPos[nearestIndex], _smoothFactor * Time.deltaTime);
            CheckToggleByDrag();

            // Lerp only approaches the target, so within 0.001 the position is set exactly and
            // snapping stops.
            if (Mathf.Abs(m_sr.horizontalNormalizedPosition - m_LtargetPos[nearestIndex]) < 0.001f)
            {
                m_sr.horizontalNormalizedPosition = m_LtargetPos[nearestIndex];
                m_isEndDrag = false;
            }
        }

    }
    /// <summary>
    /// Each press moves one page and restarts snapping; at the last page the index stays put and
    /// the view just re-snaps there.
    /// </summary>
    public void AddIndexByArrow()
    {
        m_isEndDrag = true;
        if (nearestIndex < m_lCount - 1)
        {
            nearestIndex++;
        }
    }
    public void SubIndexByArrow()
    {
        m_isEndDrag = true;
        if (nearestIndex > 0)
        {
            nearestIndex--;
        }
    }
}
