/*
 * Fish card button that, when clicked, makes IdentifyWin the only open window and then passes
 * _modelName to Viwe.instance.SelectFish.
 */
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;

public class FishCard : MonoBehaviour
{
    public string _modelName;
    public string _index;

    private Button _card;

    void Start()
    {
        _card = GetComponent<Button>();
        _card.onClick.AddListener(CardHandler);
    }

    /// <summary>
    /// 展示鱼的卡片
    /// </summary>
    void CardHandler()
    {
        Debug.Log("出模型啦............");
        UIManager.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
        Viwe.instance.SelectFish(_modelName);
    }
}
