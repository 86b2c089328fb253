using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 场景筛选下拉里的一项（Ipad）；单选直接回调，多选（配饰）记录在 areaIdList / nameList
/// </summary>
public class Ipad_SceneMenu : MonoBehaviour
{
    /// <summary>
    /// 所有选项，供 Ipad_SceneMenuPanel 复用
    /// </summary>
    public static List<Ipad_SceneMenu> list = new List<Ipad_SceneMenu>();
    /// <summary>
    /// 多选已选的 id 和对应的名字
    /// </summary>
    public static List<string> areaIdList = new List<string>();
    public static List<string> nameList
    {
        get { return areaIdList.ConvertAll(id => _names.ContainsKey(id) ? _names[id] : id); }
    }
    static Dictionary<string, string> _names = new Dictionary<string, string>();

    [SerializeField]
    UILabel _name;
    [SerializeField]
    UISprite _bg;

    string _id;
    bool _single;
    Action<string, string> _singleSelect;
    Action<List<string>> _multiSelect;

    void Awake()
    {
        list.Add(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += _OnClick;
    }

    public void InfoSet(string id, string name, string lastId, List<string> idList, bool single, Action<string, string> singleSelect, Action<List<string>> multiSelect)
    {
        gameObject.SetActive(true);
        _id = id;
        _name.text = name;
        _single = single;
        _singleSelect = singleSelect;
        _multiSelect = multiSelect;
        _SetSelect(single ? id == lastId : (null != idList && idList.Contains(id)));
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void _SetSelect(bool isSelect)
    {
        _name.color = isSelect ? UIManager.Select : UIManager.Color47;
        _bg.color = isSelect ? (Color)UIManager.BgSelect : Color.white;
    }

    void _OnClick(GameObject g)
    {
        if (_single)
        {
            if (null != _singleSelect)
            {
                _singleSelect(_id, _name.text);
            }
            return;
        }
        int index = areaIdList.IndexOf(_id);
        if (index < 0)
        {
            areaIdList.Add(_id);
            _names[_id] = _name.text;
            _SetSelect(true);
        }
        else
        {
            areaIdList.RemoveAt(index);
            _SetSelect(false);
        }
        if (null != _multiSelect)
        {
            _multiSelect(new List<string>(areaIdList));
        }
    }
}
