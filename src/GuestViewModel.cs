/*
 * Customer list screen. The full list from ModelInfo.GetGuestList is kept in _dataList; _GetGuest
 * derives the visible list by applying the search text and the favourites toggle, and _InstGuest
 * hands it to the SingleListView. The list view reports each row object through _GetListItemInfo
 * and binds rows to indices through _ImageInfo. Data is loaded shortly after Start, on
 * pull-to-refresh, on the back-to-top action and after a customer is added or edited; a failed or
 * empty response closes all rows.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;
//客户首页
public class GuestViewModel : MonoBehaviour
{
    public static GuestViewModel instance;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _addGuest;

    [Header("客户滚动列表")]
    [SerializeField]
    private SingleListView _singleList;

    [SerializeField]
    private GameObject _search;
    [SerializeField]
    private UILabel _title;
    [SerializeField]
    private UISprite _favorite;

    /// <summary>
    /// _dataList is the last full list from the server; _newDataList is the list the rows are
    /// currently bound to, so row indices refer to it.
    /// </summary>
    private List<GuestListItem> _dataList = new List<GuestListItem>();
    private List<GuestListItem> _newDataList = new List<GuestListItem>();
    /// <summary>
    /// Filled by _GetListItemInfo; Dictionary.Add throws on a duplicate key, so each row object may
    /// be reported only once.
    /// </summary>
    private Dictionary<GameObject, Guest> _guestList = new Dictionary<GameObject, Guest>();
    private string _searchValue = string.Empty;

    bool _isFavorite = false;

    [Header("返回顶部")]
    [SerializeField]
    private BackToTop _backToTop;

    [Header("下拉刷新")]
    [SerializeField]
    private DropDownRefresh _refresh;

    [SerializeField]
    private GameObject _refreshPrompt;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_addGuest).onClick += _OnAdd;
        UIEventListener.Get(_favorite.gameObject).onClick += _OnFavorite;
        UIEventListener.Get(_search).onClick += _OnSearch;

        _refresh.refreshFinish = _OnRefresh;

        // Invoke finds the method by its name string, so renaming _InvokeStart would silently stop
        // the first load.
        Invoke("_InvokeStart", 0.1f);

        _backToTop.backDel = RefreshList;
    }

    void _InvokeStart()
    {
        ModelInfo.GetGuestList(kv =>
        {
            // A failed, null or empty response hides all rows and leaves _dataList unchanged.
            if (!kv.Key || kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
            {
                Guest.CloseAll();
                return;
            }
            _dataList = kv.Value.list;
            _InstGuest(kv.Value.list);
        });
        _refreshPrompt.SetActive(false);
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My);
        ViewManager.ShowVertical(ViewName.ViewExchange);
        ViewManager.Delete(ViewName.Guest);
        if (null != SearchPanel.instance)
        {
            ViewManager.Delete(ViewName.SearchPanel);
        }
    }

    private void _OnAdd(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.GuestAdd);
        ViewManager.Hide(ViewName.Guest);
        // Both callbacks are set on the form that was just shown, so GuestAdd.instance must exist
        // once ShowVertical returns. Back re-shows the current filtered list, and confirm reloads
        // the data from the server.
        GuestAdd.instance.backEvent = () =>
        {
            ViewManager.ShowVertical(ViewName.Guest);

            _InstGuest(_GetGuest());
        };

        GuestAdd.instance.confirmEvent = () =>
        {
            ViewManager.ShowVertical(ViewName.Guest);
            RefreshList();
        };
    }

    void _InstGuest(List<GuestListItem> list)
    {
        _newDataList = list;
        _singleList.SetItemInfo(list.Count, _ImageInfo, _GetListItemInfo);
        _singleList.RestItemPos();
        _singleList.RestListTrans();
    }

    /// <summary>
    /// Rows are bound by index into _newDataList; for example, index 3 shows the fourth customer of
    /// the filtered list.
    /// </summary>
    void _ImageInfo(Transform t, int index)
    {
        var guest = _guestList[t.gameObject];
        guest.InfoSet(_newDataList[index]);
    }

    void _Click(GameObject g)
    {
    }

    void _GetListItemInfo(GameObject g)
    {
        _guestList.Add(g, g.GetComponent<Guest>());
    }

    void _OnSearch(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.SearchPanel, UIManager.ScreenWidthRadio);
        // Typed searches go to the string overload of _OnSearch. Cancelling clears the search and
        // reloads from the server, applying only the favourites filter and leaving _dataList
        // unchanged.
        SearchPanel.instance.Open(SearchHistoryState.Guest, "搜索客户名称或电话", SearchType.Phone);
        SearchPanel.instance.searchEvent = _OnSearch;
        SearchPanel.instance.cancelEvent = () =>
        {
            _searchValue = string.Empty;
            ModelInfo.GetGuestList(kv =>
            {
                Loading.Close();
                if (!kv.Key || kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                {
                    Guest.CloseAll();
                    return;
                }
                List<GuestListItem> list = kv.Value.list;
                if (_isFavorite)
                {
                    list = list.FindAll(item => item.is_favorited == true);
                }
                _InstGuest(list);
            }, isUpdate: true);
        };
    }

    void _OnSearch(string s, System.Action<bool> callback)
    {
        _searchValue = s;
        var list = _GetGuest();
        // Tells the search panel whether anything matched, then shows the matches even when there
        // are none.
        callback(list.Count > 0);
        _InstGuest(list);
    }

    void _OnFavorite(GameObject g)
    {
        // Toggling favourites swaps the star icon and the title, then filters the cached list
        // again without calling the server.
        _isFavorite = !_isFavorite;
        if (_isFavorite)
        {
            _favorite.spriteName = "Icon_FullStart1";
            _title.text = "收藏";
        }
        else
        {
            _favorite.spriteName = "Icon_Start";
            _title.text = "我的客户";
        }
        _InstGuest(_GetGuest());
    }

    void _GetFavorite()
    {
        _InstGuest(_GetGuest());
    }

    List<GuestListItem> _GetGuest(bool isRefresh = false)
    {
        var list = _dataList;
        if (!string.IsNullOrEmpty(_searchValue))
        {
            // Keeps customers whose name or phone contains the text, case-sensitive; for example,
            // "138" keeps every phone that contains 138.
            list = _dataList.FindAll(item => item.name.Contains(_searchValue) || item.mobile_phone.Contains(_searchValue));
        }
        if (_isFavorite)
        {
            list = list.FindAll(item => item.is_favorited == true);
        }
        return list;
    }

    public void RefreshList()
    {
        PopupManager.ShowLoading("正在刷新数据，请稍后……");
        // A full reload behind a loading popup; it stores the new list and shows all of it,
        // without applying the search or favourites filter.
        ModelInfo.GetGuestList(kv =>
            {
                Loading.Close();
                if (!kv.Key || kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                {
                    Guest.CloseAll();
                    return;
                }
                _dataList = kv.Value.list;
                _InstGuest(kv.Value.list);
            }, isUpdate: true);
    }

    /// <summary>
    /// The refresh control passes a callback that takes a completion action. That action hides the
    /// prompt and, on failure, also shows an error dialog; like RefreshList, the result is shown
    /// without filters.
    /// </summary>
    void _OnRefresh(System.Action<System.Action> callback)
    {
        _refreshPrompt.SetActive(true);
        ModelInfo.GetGuestList(kv =>
        {
            if (!kv.Key || kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
            {
                Guest.CloseAll();
                if (callback != null)
                {
                    callback(() =>
                    {
                        _refreshPrompt.SetActive(false);
                        PopupManager.ShowTitleBtn("刷新数据失败，请稍后重试！", "确认");
                    });
                }
                return;
            }
            Debug.Log("下拉刷新数据成功");
            _dataList = kv.Value.list;
            _InstGuest(kv.Value.list);
            if (callback != null)
            {
                callback(() => _refreshPrompt.SetActive(false));
            }
        }, isUpdate: true);
    }

    private enum ListType
    {
        all,
        search,
        favorite,
    }
}
