/*
 * Drives the help screen: once the server's categories arrive, one button is built per category
 * and the first is auto-selected, which loads that category's help list. Most lists show in a
 * recycled SingleListView. Category id "6" is instead laid out as plain FAQ rows under _faqParent
 * with the list view hidden, and this includes its search results. Each load replaces _dataList,
 * _newDataList and _curId in its callback; a search filters _dataList by title into _newDataList,
 * and cancel refetches _curId. Opening search installs this screen's callbacks on the shared
 * SearchPanel.
 */
using com.sytelor;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 帮助界面
/// </summary>
public class Help : MonoBehaviour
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
    private HelpCategory _category;

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private SingleListView _singleList;

    [Header("常见问题")]
    [SerializeField]
    private Transform _faqParent;

    [SerializeField]
    private FAQ _faq;

    [SerializeField]
    private UIScrollView _scroll;
    private String _curId = "4";

    private List<NewsHelpListItem> _dataList = new List<NewsHelpListItem>();

    /// <summary>
    /// Rows currently displayed, either through the list view or as FAQ rows. _SetHelpInf indexes
    /// into it.
    /// </summary>
    private List<NewsHelpListItem> _newDataList = new List<NewsHelpListItem>();

    private Dictionary<GameObject, HelpItem> _itemList = new Dictionary<GameObject, HelpItem>();

    // Use this for initialization
    void Start()
    {
        // The first category's DefaultStart, run inside this request's callback, triggers the
        // first list load.
        _InitCategory();

        UIEventListener.Get(_back).onClick += _OnBack;

        UIEventListener.Get(_search).onClick += _OnSearch;
    }

    #region 回调

    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My, 1f);
        ViewManager.Delete(ViewName.help);
        GC.Collect();
    }

    void _OnSearch(GameObject g)
    {
        Debug.Log("-------------------");

        ViewManager.ShowVertical(ViewName.SearchPanel, UIManager.ScreenWidthRadio);

        SearchPanel.instance.Open(SearchHistoryState.Help, "请输入标题关键字", SearchType.Phone);//只输入标题关键字

        _AddSearchEvent();
    }

    void _AddSearchEvent()
    {
        if (null != SearchPanel.instance)
        {
            if (_searchEvent == null)
            { _searchEvent = _GetSearch; }
            SearchPanel.instance.searchEvent = _GetSearch;

            // Cancel uses the parameterless overload, which refetches _curId and shows its full
            // list.
            SearchPanel.instance.cancelEvent = _InstHelp;
        }
    }

    //搜索内容
    /// <summary>
    /// 获取搜索结果
    /// </summary>
    private void _GetSearch(String s, Action<bool> callBack)
    {
        // Case-sensitive substring match against the full category list, not the previous result.
        var list = _dataList.FindAll(item => item.title.Contains(s));
        if (list == null || list.Count < 1)
        { callBack(false); }
        else { callBack(true); }

        _newDataList = list;

        // With _curId "6" the matches become FAQ rows; otherwise they become list view rows.
        _InstHelp(_curId, list);
    }

    #endregion 回调

    #region 实例化显示界面
    /// <summary>
    /// 添加搜索分类
    /// </summary>
    private void _InitCategory()
    {
        ModelInfo.GetHelpsCategory((KeyValuePair<bool, NewsHelpCategoryResponseModel> kv) =>
        {
            if (kv.Key)
            {
                var list = kv.Value.news_help_category;

                for (int i = 0; i < list.Count; i++)
                {
                    var model = UnityEngine.Object.Instantiate(_category);
                    var trans = model.transform;
                    trans.parent = this._categoryParent;
                    trans.localScale = Vector3.one;

                    model.InfoSet(list[i]);
                    // Must precede DefaultStart, which calls clickDel to load the first list.
                    model.clickDel = _OnCategory;

                    //默认选择
                    if (i == 0)
                    {
                        model.DefaultStart();
                    }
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
        _InstHelp(id);

        if (null != SearchPanel.instance)
        { SearchPanel.instance.Hide(); }
    }

    /// <summary>
    /// 搜索之后重新实例化一边
    /// </summary>
    private void _InstHelp()
    { _InstHelp(_curId); }

    private void _InstHelp(String id)
    {
        // Asynchronous: _curId and both lists change only when the list arrives.
        ModelManager.OnGetHelpsList((List<NewsHelpListItem> list) =>
        {
            _dataList = list;
            _newDataList = list;

            _curId = id;

            _InstHelp(id, list);
        }, id);
    }

    /// <summary>
    /// 实例化
    /// </summary>
    private void _InstHelp(String id, List<NewsHelpListItem> list)
    {
        //常见问题 这里是写死的人为规定的ID
        if (id == "6")
        { _InstFaq(list); }
        else
        {
            // Switching back from FAQ mode: show the list view and hide the FAQ container before
            // refilling.
            _singleList.gameObject.SetActive(true);
            _faqParent.gameObject.SetActive(false);

            _singleList.SetItemInfo(list.Count, _SetHelpInf, _CacheCompoment);
            _singleList.RestItemPos();
            _singleList.RestScrollView();

            _DestroyFaq();
        }
    }

    /// <summary>
    /// 设置帮助信息
    /// </summary>
    private void _SetHelpInf(Transform t, int index)
    {
        // Throws if the row was never registered by _CacheCompoment. GetComponent covers a stored
        // null.
        var item = _itemList[t.gameObject];
        if (item == null)
        { item = t.GetComponent<HelpItem>(); }

        item.InfoSet(_newDataList[index]);
    }

    private void _CacheCompoment(GameObject g)
    { _itemList.Add(g, g.GetComponent<HelpItem>()); }

    /// <summary>
    /// 实例化常见问题
    /// </summary>
    private void _InstFaq(List<NewsHelpListItem> list)
    {
        // Old FAQ rows are cleared first so that reloads and searches do not add rows on top of
        // them.
        _DestroyFaq();

        _faqParent.gameObject.SetActive(true);
        _singleList.gameObject.SetActive(false);

        int count = list.Count;

        for (int i = 0; i < count; i++)
        {
            var model = UnityEngine.Object.Instantiate(_faq);
            var trans = model.transform;
            trans.parent = this._faqParent;
            trans.localScale = Vector3.one;

            model.InfoSet(list[i]);
        }

        // Reset now and again after 0.1, 0.2 and 0.5 s. Rows destroyed above only disappear at
        // frame end, so the later passes lay out without them.
        _InvokeRest();
        Invoke("_InvokeRest", 0.1f);
        Invoke("_InvokeRest", 0.2f);
        Invoke("_InvokeRest", 0.5f);
    }

    /// <summary>
    /// 销毁没有使用的常见问题
    /// </summary>
    private void _DestroyFaq()
    {
        if (_faqParent.childCount <= 0)
        { return; }

        // Destroy is deferred, so childCount and GetChild(i) stay fixed during the loop and each
        // child is visited.
        for (int i = 0; i < _faqParent.childCount; i++)
        {
            GameObject.Destroy(_faqParent.GetChild(i).gameObject);
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed calls. The scroll is reset
    /// through both the panel clip offset and the view's local position.
    /// </summary>
    private void _InvokeRest()
    {
        _faqParent.GetComponent<UIGrid>().Reposition();

        _scroll.ResetPosition();

        _scroll.panel.clipOffset = Vector2.zero;
        _scroll.transform.localPosition = Vector2.zero;
    }
    #endregion 实例化显示界面
}
