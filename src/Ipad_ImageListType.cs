using UnityEngine;

/// <summary>
/// 设计页的列表类型（Ipad）：单间或户型
/// </summary>
public class Ipad_ImageListType : MonoBehaviour
{
    public static Ipad_ImageListType instance;

    [SerializeField]
    UILabel _single;
    [SerializeField]
    UILabel _house;
    [SerializeField]
    GameObject _singleList;
    [SerializeField]
    GameObject _houseList;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_single.gameObject).onClick += g => OnSingle();
        UIEventListener.Get(_house.gameObject).onClick += g => OnHouse();
    }

    /// <summary>
    /// 显示单间场景
    /// </summary>
    public void OnSingle()
    {
        _Switch(true);
    }

    void OnHouse()
    {
        _Switch(false);
    }

    void _Switch(bool isSingle)
    {
        _single.color = isSingle ? UIManager.Select : UIManager.Color47;
        _house.color = isSingle ? UIManager.Color47 : UIManager.Select;
        _singleList.SetActive(isSingle);
        _houseList.SetActive(!isSingle);
    }
}
