/*
 * Drives the discovery screen: at start it loads the news list for category "3" and shows it in a
 * recycled SingleListView. Every load replaces both _dataList and _newDataList and records the id
 * in _curId, but only once the asynchronous result arrives. Rows are filled by index from
 * _newDataList, with each row's FoundItem cached by its GameObject. Opening search hands the
 * shared SearchPanel this screen's callbacks: a query filters _dataList by title into _newDataList
 * and redraws, and cancel reloads the current category.
 */
using com.sytelor;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 发现界面
/// </summary>
public class Found : MonoBehaviour
{
    [SerializeField]
    private GameObject _back;

    [SerializeField]
    private GameObject _search;

    private Action<String, Action<bool>> _searchEvent;

    [Header("分类")]
    [SerializeField]
    private Transform _categoryParent;

    [SerializeField]
    private FoundCategory _category;

    [SerializeField]
    private SingleListView _singleList;

    /// <summary>
    /// Cancel reloads this id. It changes only inside the load callback, so it names the list that
    /// is on screen.
    /// </summary>
    private String _curId = "1";

    /// <summary>
    /// Full list of the loaded category. Searches always filter this, not the last search result.
    /// </summary>
    private List<NewsFineListItem> _dataList = new List<NewsFineListItem>();

    /// <summary>
    /// Rows currently shown. _SetFoundInfo indexes into it, so it must match the count given to
    /// SetItemInfo.
    /// </summary>
    private List<NewsFineListItem> _newDataList = new List<NewsFineListItem>();

    private Dictionary<GameObject, FoundItem> _itemList = new Dictionary<GameObject, FoundItem>();

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;

        UIEventListener.Get(_search).onClick += _OnSearch;

        _OnCategory("3");
    }

    #region 回调

    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My, 1f);
        ViewManager.Delete(ViewName.Found);
        GC.Collect();
    }

    void _OnSearch(GameObject g)
    {
        Debug.Log("-------------------");

        ViewManager.ShowVertical(ViewName.SearchPanel, UIManager.ScreenWidthRadio);

        SearchPanel.instance.Open(SearchHistoryState.Find, "请输入标题关键字", SearchType.Phone);//只输入标题关键字

        // Reassigned on every click, since Help installs its own callbacks on the same panel.
        _AddSearchEvent();
    }

    void _AddSearchEvent()
    {
        if (null != SearchPanel.instance)
        {
            if (_searchEvent == null)
            { _searchEvent = _GetSearch; }
            SearchPanel.instance.searchEvent = _GetSearch;

            // The parameterless overload refetches _curId, which restores the unfiltered list.
            SearchPanel.instance.cancelEvent = _InstHelp;
        }
    }

    //搜索内容
    /// <summary>
    /// 获取搜索结果
    /// </summary>
    private void _GetSearch(String s, Action<bool> callBack)
    {
        // Ordinal, case-sensitive substring test: "ab" matches "xabc" but not "xABc".
        var list = _dataList.FindAll(item => item.title.Contains(s));
        // The panel learns whether anything matched. With no match the list is still redrawn, with
        // zero rows.
        if (list == null || list.Count < 1)
        { callBack(false); }
        else { callBack(true); }

        if (list != null && list.Count > 0)
        { Debug.Log(list[0].title); }

        _newDataList = list;

        _InstHelp(_curId, list);
    }

    #endregion 回调

    #region 实例化显示界面
    /// <summary>
    /// 添加搜索分类
    /// </summary>
    private void _InitCategory()
    {
        ModelInfo.GetNewsCategory((KeyValuePair<bool, NewsFineCategoryResponseModel> kv) =>
        {
            if (kv.Key)
            {
                var list = kv.Value.news_find_category;

                for (int i = 0; i < list.Count; i++)
                {
                    var model = UnityEngine.Object.Instantiate(_category);
                    var trans = model.transform;
                    trans.parent = this._categoryParent;
                    trans.localScale = Vector3.one;

                    model.InfoSet(list[i]);
                    // Set before DefaultStart below, because DefaultStart invokes clickDel to load
                    // the first category.
                    model.clickDel = _OnCategory;

                    Debug.Log(list[i].name + "  " + list[i].id);

                    //默认选择
                    if (i == 0)
                    { model.DefaultStart(); }
                }

                _categoryParent.GetComponent<UIGrid>().Reposition();
            }
            else
            { PopupManager.Prompt(kv.Value.errmsg); }
        });
    }

    /// <summary>
    /// 点击一个使用实例化帮助列表
    /// </summary>
    private void _OnCategory(String id)
    {
        _InstFound(id);

        if (null != SearchPanel.instance)
        { SearchPanel.instance.Hide(); }
    }

    /// <summary>
    /// 搜索之后重新实例化一边
    /// </summary>
    private void _InstHelp()
    { _InstFound(_curId); }

    private void _InstFound(String id)
    {
        ModelManager.OnGetNewsList((List<NewsFineListItem> list) =>
        {
            _dataList = list;
            _newDataList = list;

            _curId = id;

            _InstHelp(id, list);
        }, id, string.Empty);
    }

    /// <summary>
    /// 实例化
    /// </summary>
    private void _InstHelp(String id, List<NewsFineListItem> list)
    {
        _singleList.SetItemInfo(list.Count, _SetFoundInfo, _CacheCompoment);

        _singleList.RestItemPos();
        _singleList.RestScrollView();
    }

    /// <summary>
    /// 设置帮助信息
    /// </summary>
    private void _SetFoundInfo(Transform t, int index)
    {
        // The row must have been registered by _CacheCompoment. The GetComponent fallback only
        // covers a stored null.
        var item = _itemList[t.gameObject];
        if (item == null)
        { item = t.GetComponent<FoundItem>(); }

        item.InfoSet(_newDataList[index]);
    }

    private void _CacheCompoment(GameObject g)
    { _itemList.Add(g, g.GetComponent<FoundItem>()); }

    #endregion 实例化显示界面
}
