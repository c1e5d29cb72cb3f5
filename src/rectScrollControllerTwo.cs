/*
 * Fills a paged horizontal card list and snaps it to a page after a drag or an arrow press.
 * InitScrollView creates one card per dictionary value, with a texture from Resources for type "1"
 * or from a .png file under the persistent data path otherwise. It then adds one toggle per page
 * and rebuilds the evenly spaced normalized targets. OnEndDrag or the arrow methods choose a page
 * index, and Update eases horizontalNormalizedPosition toward it while syncing the toggles.
 * InitTargetPosition also starts a snap, so enabling or filling the view moves it to the first
 * page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class rectScrollControllerTwo : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Lerp fraction per frame is this times Time.deltaTime; at 5 and 60 fps that is about 8% of
    /// the remaining distance.
    /// </summary>
    public int _smoothFactor = 5;
    /// <summary>
    /// Items per page; 7 cards at 3 per page give 2.33, so the toggle loop makes 3 toggles.
    /// </summary>
    public int _countPerPages = 1;
    public int _countRow = 1;

    public GameObject _itemsParent;
    public GameObject _toggleGroup;

    public bool _isLoadPerfab =true;
    public GameObject _item;
   
    public GameObject _toggleItem;

    /// <summary>
    /// Normalized positions, one per toggle, indexed in toggle order.
    /// </summary>
    private List<float> m_LtargetPos = new List<float>();
    private ScrollRect m_sr;
    private Toggle[] m_toggleItems;

    private int m_lCount;

    private bool m_isEndDrag = false;
    /// <summary>
    /// Target page index, kept between 0 and m_lCount - 1 by the arrow methods.
    /// </summary>
    private int nearestIndex;

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_isEndDrag = false;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        m_isEndDrag = true;

        // Ties keep the lower index because only a strictly smaller distance replaces the current
        // choice.
        nearestIndex = 0;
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
        // Set as soon as this component awakes, before any InitScrollView call.
        Server.CurrentUIPanels = "kapian";
        m_sr = GetComponent<ScrollRect>();
    }
    void OnEnable()
    {
        // Because InitTargetPosition also sets m_isEndDrag, each enable snaps back to the first
        // page.
        InitTargetPosition();
        GetAllToggle();
    }

    public void InitScrollView(IDictionary dic,string type)
    {
        int initNum = dic.Count;
        float togggleNum = initNum / ((float)_countPerPages);
        string path = string.Empty;
        // Any other type builds a file path from the type, e.g. type "2" gives persistentDataPath
        // + "/AB_fish02_zmy/Pic/".
        if (type.Equals("1"))
        {
            path = "AB_fish01_zmy/Pic/";
        }
        else
        {
            path = Application.persistentDataPath + "/AB_fish0"+ type+ "_zmy/Pic/";
        }


        // Values must be strings or the foreach cast throws; each one names the card and its
        // _modelName, and type is stored in _index.
        foreach (string name in dic.Values)
        {
            GameObject prefab = Instantiate(_item);
            prefab.transform.parent = _itemsParent.transform;
            prefab.transform.localScale = Vector3.one;
            prefab.name = name;
            prefab.GetComponent<FishCard>()._modelName = name;
            prefab.GetComponent<FishCard>()._index = type;

            // Only the Resources path begins with "AB", so this prefix test chooses between file
            // loading and Resources.Load.
            if (!path.StartsWith("AB"))
            {
                string mypath = path + name;
                prefab.GetComponent<RawImage>().texture = LoadByIO(mypath);
            }
            else
            {
                Debug.Log(path + name);
                // Resources.Load takes a path without extension, relative to a Resources folder;
                // the as cast gives null when the asset is missing or is not a texture.
                prefab.GetComponent<RawImage>().texture = Resources.Load(path + name) as Texture2D;
                Resources.UnloadUnusedAssets();
            }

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

    private Texture2D LoadByIO(string path)
    {
        float t = Time.time;
        // Appends ".png" and reads the whole file into memory; a missing file makes the FileStream
        // constructor throw.
        FileStream fs = new FileStream(path+".png", FileMode.Open, FileAccess.Read);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();
        fs = null;

        // LoadImage resizes the texture to the image's own dimensions, so 300 by 372 is only the
        // starting size.
        int width = 300;
        int height = 372;

        Texture2D mytexture = new Texture2D(width, height);
        mytexture.LoadImage(bytes);
        return mytexture;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount still includes these children
    /// until then.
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
    /// Destroys the cards, waits for the end of the frame, then destroys the toggles.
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
    /// Reads the layout components, but its only lasting effect is resetting nearestIndex.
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
            // With 3 toggles the targets are 0, 0.5 and 1; one toggle gives 0, and none leaves the
            // list empty.
            float temp = m_lCount > 1 ? (i / (m_lCount - 1)) : 0f;
            m_LtargetPos.Add(temp);
        }

        nearestIndex = 0;
        // Makes Update start easing to page 0 right after the targets are rebuilt.
        m_isEndDrag = true;
    }

    private void GetAllToggle()
    {
        m_toggleItems = _toggleGroup.GetComponentsInChildren<Toggle>();
    }
    //根据拖拽来选择小组件状态
    private void CheckToggleByDrag()
    {
        // Only the toggle at nearestIndex ends up on; the loop bound and the array both come from
        // the toggle group's children.
        if (m_toggleItems.Length > 0)
        {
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

            // Within 0.001 the position is set exactly and snapping ends, since Lerp alone never
            // reaches the target.
            if (Mathf.Abs(m_sr.horizontalNormalizedPosition - m_LtargetPos[nearestIndex]) < 0.001f)
            {
                m_sr.horizontalNormalizedPosition = m_LtargetPos[nearestIndex];
                m_isEndDrag = false;
            }
        }

    }
    /// <summary>
    /// Restarts snapping even at the last page, where the index stays unchanged.
    /// </summary>
    public void AddIndexByArrow()
    {
        m_isEndDrag = true;
        if (nearestIndex < m_lCount - 1)
        {
            nearestIndex++;
        }
    }
    /// <summary>
    /// At page 0 the index stays 0 and the view re-snaps to the start.
    /// </summary>
    public void SubIndexByArrow()
    {
        m_isEndDrag = true;
        if (nearestIndex > 0)
        {
            nearestIndex--;
        }
    }
}
