using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 客户列表（Ipad）
/// </summary>
public class Ipad_MyGuestView : MonoBehaviour
{
    public static Ipad_MyGuestView instance;

    [SerializeField] private SingleListView _singleList;
    [SerializeField] private GameObject _addGuest;
    [SerializeField] private UILabel _count;
    [SerializeField] private GameObject _noGuest;

    private List<GuestListItem> _dataList = new List<GuestListItem>();
    private Dictionary<GameObject, Ipad_Guest> _itemDic = new Dictionary<GameObject, Ipad_Guest>();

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
        UIEventListener.Get(_addGuest).onClick += _OnAdd;
        RefreshListAll(false, null);
    }

    /// <summary>
    /// Reloads the whole list (from the server when isUpdate) and then runs callback.
    /// </summary>
    public void RefreshListAll(bool isUpdate, Action callback)
    {
        ModelInfo.GetGuestList(kv =>
        {
            _dataList = (kv.Key && null != kv.Value && null != kv.Value.list) ? kv.Value.list : new List<GuestListItem>();
            _count.text = _dataList.Count.ToString();
            _noGuest.SetActive(_dataList.Count < 1);
            _singleList.SetItemInfo(_dataList.Count, _SetItemInfo, _CacheItem);
            _singleList.RestItemPos();
            _singleList.RestListTrans();
            if (null != callback)
            {
                callback();
            }
        }, isUpdate);
    }

    private void _SetItemInfo(Transform t, int index)
    {
        _itemDic[t.gameObject].InfoSet(_dataList[index]);
    }

    private void _CacheItem(GameObject g)
    {
        _itemDic.Add(g, g.GetComponent<Ipad_Guest>());
    }

    private void _OnAdd(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.AddGuestView, 1f);
        Ipad_MyView.instance.AddChildView(Ipad_ViewName.AddGuestView);
        Ipad_ViewManager.Hide(Ipad_ViewName.MyGuestView);
    }
}
