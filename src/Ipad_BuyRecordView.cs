/*
 * Builds the purchase-record list. Start wires the back button and requests all orders with state
 * None. A non-empty result is stored and passed to SingleListView as a count with two callbacks.
 * _CacheSceneImageIten registers each created row, and _SetSceneImage binds a row transform to the
 * order at its index. Rows are looked up through a dictionary keyed by GameObject.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class Ipad_BuyRecordView : MonoBehaviour
{
    public static ViewName backView = ViewName.My_BuyService;

    [SerializeField]
    GameObject _back;

    [SerializeField]
    SingleListView _listScroll;

    List<MealOrderListItem> _mealDataList = new List<MealOrderListItem>();
    Dictionary<GameObject, Ipad_BuyRecord> _recordItemList = new Dictionary<GameObject, Ipad_BuyRecord>();

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;

        _InstList();
    }

    //返回按钮
    void _OnBack(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuyServiceView, 1f);
        // The service view is shown first, then this view is deleted and removed from
        // Ipad_MyView's child list.
        Ipad_ViewManager.Delete(Ipad_ViewName.BuyRecordView);
        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.BuyRecordView);
    }

    //实例化列表
    void _InstList()
    {
        ModelManager.OnGetMealOrderListByState((list) =>
        {
            // A null or empty list only shows a prompt; the scroll view is not set up.
            if (null == list || list.Count < 1)
            {
                PopupManager.Prompt("暂时还没有购买记录！");
                return;
            }

            _mealDataList = list;
            _listScroll.SetItemInfo(list.Count, _SetSceneImage, _CacheSceneImageIten);
            _listScroll.RestItemPos();
            _listScroll.RestScrollView();

        }, MealOrderState.None);
    }
    //将获取到的ui信息设置到预制体上
    void _SetSceneImage(Transform t, int index)
    {
        Ipad_BuyRecord cacheRecord;
        // A row missing from the cache falls back to GetComponent and is stored for later lookups.
        _recordItemList.TryGetValue(t.gameObject, out cacheRecord);
        if (null == cacheRecord)
        {
            cacheRecord = t.GetComponent<Ipad_BuyRecord>();
            _recordItemList[t.gameObject] = cacheRecord;

            Debug.Log("场景组件为空，请检查");
        }

        cacheRecord.InfoSet(_mealDataList[index]);
    }

    //缓存场景预制体
    void _CacheSceneImageIten(GameObject g)
    {
        // Dictionary.Add throws if the same GameObject is cached twice.
        _recordItemList.Add(g, g.GetComponent<Ipad_BuyRecord>());
    }
}
