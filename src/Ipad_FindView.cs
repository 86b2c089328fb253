/*
 * Builds category tabs from the news category fetch, loads the news of the chosen category into a
 * SingleListView, and filters the loaded items by title for search. Clicking the first tab during
 * the build starts the first load. _dataList holds the last fetched category's items, _showList is
 * what rows bind to, and _itemList caches row components.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ipad_FindView : MonoBehaviour
{
    System.Action<string, System.Action<bool>> _searchEvent;

    #region 分类
    [Header("分类")]
    [SerializeField]
    Transform _categoryParent;
    [SerializeField]
    Ipad_FindOptionBtn _category;
    #endregion

    [SerializeField]
    SingleListView _singleList;

    /// <summary>
    /// Initial category id, replaced each time a category load finishes.
    /// </summary>
    string _curId = "1";

    List<com.sytelor.NewsFineListItem> _dataList = new List<com.sytelor.NewsFineListItem>();
    List<com.sytelor.NewsFineListItem> _showList = new List<com.sytelor.NewsFineListItem>();
    Dictionary<GameObject, Ipad_FindContent> _itemList = new Dictionary<GameObject, Ipad_FindContent>();

    #region Life Cycle
    void Start()
    {
        _InitCategory();
    }
    #endregion

    #region UGUI Event
    /// <summary>
    /// 返回
    /// </summary>
    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My);
        ViewManager.Delete(ViewName.Found);

        System.GC.Collect();
    }

    /// <summary>
    /// 搜索
    /// </summary>
    void _OnSearch(GameObject g)
    {
        Debug.Log("-------------------");
        ViewManager.ShowVertical(ViewName.SearchPanel, UIManager.ScreenWidthRadio);

        SearchPanel.instance.Open(com.sytelor.SearchHistoryState.Find, "请输入标题关键字",SearchType.Ipad1);
    }
    #endregion

    #region function
    /// <summary>
    /// Registers search and cancel callbacks on the search panel if one exists; cancel reloads the
    /// current category.
    /// </summary>
    void _AddSearchEvent()
    {
        if (null != SearchPanel.instance)
        {
            if (null == _searchEvent)
            {
                _searchEvent = _GetSearch;
            }

            SearchPanel.instance.searchEvent = _GetSearch;

            SearchPanel.instance.cancelEvent = _InstHelp;
        }
    }

    /// <summary>
    /// 获取搜索结果
    /// </summary>
    void _GetSearch(string s, System.Action<bool> callBack)
    {
        // string.Contains is ordinal and case-sensitive, and an empty query matches every title.
        var list = _dataList.FindAll(item => 
        {
            return item.title.Contains(s);
        });

        // FindAll returns an empty list rather than null; the callback reports whether anything
        // matched, and the rows are rebound even when empty.
        if (null == list || list.Count < 1)
        {
            callBack(false);
        }
        else
        {
            callBack(true);
        }

        // The filtered list supplies both the count and the items bound to the rows.
        _InstHelp(_curId, list);
    }

    void _InitCategory()
    {
        com.sytelor.ModelInfo.GetNewsCategory(kv =>
        {
            if (kv.Key)
            {
                var list = kv.Value.news_find_category;

                for (int i = 0; i < list.Count; i++ )
                {
                    var go = Instantiate(_category);
                
                    var t = go.transform;
                    t.parent = _categoryParent;
                    t.localScale = Vector3.one;

                    go.InfoSet(list[i]);

                    go.clickEvent = _OnCategory;

                    // Click both highlights the first tab and calls _OnCategory, which starts the
                    // first news load.
                    if (i == 0)
                    {
                        go.Click();
                    }
                }
            
                _categoryParent.GetComponent<UIGrid>().Reposition();
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg);
            }
        }, false);
    }

    void _OnCategory(string id)
    {
        _InstFound(id);
    }

    void _InstHelp()
    {
        _InstFound(_curId);
    }

    void _InstFound(string id)
    {
        com.sytelor.ModelManager.OnGetNewsList(list =>
        {
            // _dataList is replaced before binding, because searches filter the items in
            // it.
            _dataList = list;
            _curId = id;
            _InstHelp(id, list);
        }
        , id, string.Empty, false);
    }

    void _InstHelp(string id, List<com.sytelor.NewsFineListItem> list)
    {
        _showList = list;
        _singleList.SetItemInfo(list.Count, _SetFoundInfo, _CacheCompoment);
        _singleList.RestItemPos();
        _singleList.RestScrollView();
    }

    /// <summary>
    /// 设置产品信息
    /// </summary>
    void _SetFoundInfo(Transform t, int index)
    {
        // The indexer throws for an uncached object; GetComponent is used only when the cached
        // value is null.
        var item = _itemList[t.gameObject];

        if (null == item)
        {
            item = t.GetComponent<Ipad_FindContent>();
        }

        item.InfoSet(_showList[index]);
    }

    /// <summary>
    /// 缓存
    /// </summary>
    void _CacheCompoment(GameObject g)
    {
        _itemList.Add(g, g.GetComponent<Ipad_FindContent>());
    }
    #endregion
}
