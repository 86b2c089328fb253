/*
 * Purchase record list. Start wires the back button and requests meal orders with
 * MealOrderState.None; a null or empty result shows a prompt and leaves the list unset. Otherwise
 * the orders are kept in _mealDataList, and SingleListView receives the count, a fill callback and
 * a cache callback before its items and scroll position are reset. Each row's Record component is
 * looked up through _recordItemList, keyed by the row GameObject, and filled with the order at the
 * row's index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class BuyRecord : MonoBehaviour
{

    [SerializeField]
    private GameObject _back;

    [SerializeField]
    private SingleListView _listScroll;
    private List<MealOrderListItem> _mealDataList = new List<MealOrderListItem>();
    private Dictionary<GameObject, Record> _recordItemList = new Dictionary<GameObject, Record>();

    /// <summary>
    /// Public and static, so it lasts across instances and can be set from outside before back is
    /// pressed.
    /// </summary>
    public static ViewName backView = ViewName.My_BuyService;

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        _InstList();
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(backView, 1);
        ViewManager.Delete(ViewName.My_BuyRecord);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void _InstList()
    {
        ModelManager.OnGetMealOrderListByState((List<MealOrderListItem> list) =>
        {
            if (null == list || list.Count < 1)
            {
                PopupManager.Prompt("暂时还没有购买记录！", 2, 1, false);
                return;
            }
            _mealDataList = list;
            _listScroll.SetItemInfo(list.Count, _SetSceneImage, _CacheSceneImageIten);
            _listScroll.RestItemPos();
            _listScroll.RestScrollView();
        }, MealOrderState.None);
    }

    /// <summary>
    /// 设置场景资源
    /// </summary>
    /// <param name="t"></param>
    private void _SetSceneImage(Transform t , int index)
    {
        // Rows that never went through the cache callback are resolved with GetComponent and
        // stored, so later fills reuse that lookup.
        Record record;
        _recordItemList.TryGetValue(t.gameObject, out record);
        if ( null == record )
        {
            record = t.GetComponent<Record>();
            _recordItemList[t.gameObject] = record;
            Debug.Log("场景组件为空，请检查");
        }
        record.InfoSet(_mealDataList[index]);
    }
    private void _CacheSceneImageIten(GameObject g)
    {
        // Dictionary.Add throws on a duplicate key, so each row GameObject can be cached only
        // once.
        _recordItemList.Add(g, g.GetComponent<Record>());
    }
}
