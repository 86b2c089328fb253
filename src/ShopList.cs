/*
 * Loads the experience-store list and shows it as reusable Shop rows under _parent, both when the
 * view opens and whenever the drop-down refresh finishes a pull. Each load requests the list and
 * then the current experience-store id. Only after the second answer does it close the loading
 * overlay, signal the refresh and rebuild the rows.
 */
using com.sytelor;
using DanielLochner.Assets.SimpleZoom;
using UnityEngine;

// 门店列表
public class ShopList : MonoBehaviour
{
    // Obj - 返回
    [SerializeField]
    private GameObject _back;
    // Obj - 已读红点
    [SerializeField]
    private GameObject _readPoint;
    // UIScroll - 滚动条
    [SerializeField]
    private UIScrollView _scroll;
    // Shop - 门店预制体
    [SerializeField]
    private Shop _prefab;
    // 父物体
    [SerializeField]
    private Transform _parent;
    [SerializeField]
    private DropDownRefresh _refresh;

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        // The refresh component calls _InstList with a completion callback, while Start passes
        // null instead.
        _refresh.refreshFinish = _InstList;
        _InstList(null);
    }
    // Back 返回
    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My, 1f);
        ViewManager.Delete(ViewName.My_ShopList);
        // After switching back, the My view's SetUIVsInfo is called with true and false.
        My.instance.SetUIVsInfo(true, false);
    }
    // 设置红点
    private void _SetReadPoint(bool b)
    {
        _readPoint.SetActive(b);
    }


    // 实例化列表
    private void _InstList(System.Action<System.Action> callback)
    {
        PopupManager.ShowLoading("正在请求数据……");
        ModelInfo.GetStoreExperienceList(kv =>
        {
            ModelInfo.GetExperiecneStoreId(kves =>
            {
                PopupManager.CloseLoading("请求完成！", 1f, null);
                // Tells the pull-to-refresh that loading is done before the result is checked, so
                // it is signalled on failure too.
                if (callback != null)
                    callback(null);
                
                // A failed list request shows nothing beyond the closing loading message.
                if (kv.Key)
                {
                    var list = kv.Value.list;
                    if (list == null || list.Count < 1)
                    {
                        // An empty or missing list hides every existing row.
                        for (int j = 0; j < _parent.childCount; j++)
                            _parent.GetChild(j).gameObject.SetActive(false);
                        PopupManager.Prompt("店铺列表数据为空", 2f);
                        return;
                    }
                    // Existing rows are reused by index and new ones created only for extra
                    // entries; rows beyond a shorter list are hidden.
                    int childCount = _parent.childCount;
                    for (int j = list.Count; j < childCount; j++)
                        _parent.GetChild(j).gameObject.SetActive(false);

                    // With five rows and a list of three, rows 3 and 4 are hidden and rows 0 to 2
                    // are refilled; with seven entries, rows 0 to 4 are refilled and two new rows
                    // are created.
                    for (int i = 0, max = list.Count; i < max; i++)
                    {
                        if (i < childCount)
                        {
                            _parent.GetChild(i).gameObject.SetActive(true);
                            _parent.GetChild(i).GetComponent<Shop>().InfoSet(list[i]);
                        }
                        else
                        {
                            Shop shop = Instantiate(_prefab);
                            Transform trans = shop.transform;
                            // New rows are parented under the grid and given a scale of 1 so they
                            // match the existing items.
                            trans.parent = _parent;
                            trans.localScale = Vector3.one;
                            shop.InfoSet(list[i]);
                        }
                    }

                    // The grid is repositioned and the scroll view is reset, so the visible rows
                    // are laid out again and the scroll returns to its initial position.
                    _parent.GetComponent<UIGrid>().Reposition();
                    _scroll.ResetPosition();
                }
            });
        });
    }
}
