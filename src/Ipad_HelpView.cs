/*
 * Help screen that loads help categories from the server and creates one tab per category.
 * Selecting a tab fetches that category's items, stores them in _dataList and _curId, then shows
 * them. Category "6" is shown as a FAQ list built from prefab rows; other categories use a
 * SingleListView whose callbacks read _dataList by index and _itemList by row object. The first
 * tab is selected automatically once the categories arrive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 客服 -> 帮助
/// </summary>
public class Ipad_HelpView : MonoBehaviour
{
    #region 公告 帮助
    [SerializeField]
    private Transform _categoryParent;

    [SerializeField]
    private Ipad_HelpOptionsBtn _perfab;

    [SerializeField]
    private SingleListView _singleList;

    [SerializeField]
    private UISprite _background;

    [SerializeField]
    private GameObject _helpRoot;
#endregion

    #region 常见问题
    [Header("常见问题"), SerializeField]
    private Transform _faqParent;

    [SerializeField]
    private Ipad_HelpFAQ _faq;

    [SerializeField]
    private UIScrollView _scroll;

    [SerializeField]
    private GameObject _faqRoot;

    #endregion

    //默认为 id = 4 的帮助
    private string _curId = "4";

    //数据缓存
    private List<NewsHelpListItem> _dataList = new List<NewsHelpListItem>();

    /// <summary>
    /// Maps each row object to its Ipad_HelpContent; it is filled by _CacheCompoment, which is
    /// handed to SingleListView, so _SetHelpInf can look rows up.
    /// </summary>
    private Dictionary<GameObject, Ipad_HelpContent> _itemList = new Dictionary<GameObject, Ipad_HelpContent>();

    /// <summary>
    /// Lets the FAQ list be built only once per view; later selections of category 6 keep the
    /// existing rows.
    /// </summary>
    private bool _isStartFaq = true;

    //脚本在该GameObject被创建的时候被调用
	// Use this for initialization
	private void Start () {
        _InitCategory();
    }

    private void _InitCategory()
    {
        ModelInfo.GetHelpsCategory((kv)=>
        {
			if (kv.Key)
			{
				var list = kv.Value.news_help_category;
				for (int i = 0; i < list.Count; i++)
				{
					var perfab = GameObject.Instantiate(_perfab);
					var perfab_transform = perfab.transform;
					perfab_transform.parent = _categoryParent;
					perfab_transform.localScale = Vector3.one;
					perfab.InfoSet(list[i]);
					perfab.clickEvent = _OnCategory;
					// clickEvent is assigned just above, so clicking the first tab here also loads
					// its items without user input.
					if (i == 0)
					{
						perfab.Click();
					}
				}
				// The grid is repositioned once, after all tabs are parented.
				var categoryParent_grid = _categoryParent.GetComponent<UIGrid>();
				categoryParent_grid.Reposition();
			}
			else
			{
				string strNew = kv.Value.errmsg;
				PopupManager.Prompt(strNew, 2f, 1f);
			}
        });
    }

    //点击标签事件传出标签Id
    private void _OnCategory(string id)
    {
        _InstHelp(id);
    }

    private void _InstHelp()
    {
        _InstHelp(_curId);
    }

    private void _InstHelp(string id)
    {
        ModelManager.OnGetHelpsList((list) =>
        {

            // The list and id are stored before the view is built, because _SetHelpInf reads
            // _dataList by index.
            _dataList = list;
            _curId = id;
            _InstHelp(id, list);
        },
                id);
    }

    private void _InstHelp(string id, List<NewsHelpListItem> list)
    {
        // Category "6" switches to the FAQ root on a white background; any other id shows the
        // scrolling help list.
        if (id == "6")
        {
            _helpRoot.SetActive(false);
            _faqRoot.SetActive(true);
            _background.color = Color.white;
            _InstFaq(list);
        }
        else
        {
            
            _faqRoot.SetActive(false);
            _helpRoot.SetActive(true);
            _background.color = UIManager.F0;
            // The row count is the list size. SingleListView gets _SetHelpInf to fill rows by
            // index and _CacheCompoment to cache row components, then positions and scrolling are
            // reset.
            _singleList.SetItemInfo(list.Count, _SetHelpInf, _CacheCompoment);
            _singleList.RestItemPos();
            _singleList.RestScrollView();
        }
    }

    private void _SetHelpInf(Transform t, int index)
    {
        var info = _itemList[t.gameObject];
        if (info == null)
        {
            info = t.GetComponent<Ipad_HelpContent>();
        }
        info.InfoSet(_dataList[index]);
    }

    private void _CacheCompoment(GameObject g)
    {
        _itemList.Add(g, g.GetComponent<Ipad_HelpContent>());
    }

    private void _InstFaq(List<NewsHelpListItem> list)
    {
        if (!_isStartFaq)
        {
            return;
        }
        _isStartFaq = false;
        // Old FAQ rows are destroyed before new ones are created, followed by an asset unload and
        // a forced collection.
        if (_faqParent.childCount > 0)
        {
            for (int i = 0; i < _faqParent.childCount; i++)
            {
                Destroy(_faqParent.GetChild(i).gameObject);
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        for (int i = 0, length = list.Count; i < length; i++)
        {
            var temp = Instantiate(_faq);
            var tempTrans = temp.transform;
            tempTrans.parent = _faqParent;
            tempTrans.localScale = Vector3.one;
            temp.InfoSet(list[i]);
        }
        var faqGrid = _faqParent.GetComponent<UIGrid>();
        faqGrid.Reposition();
        // The grid layout is rebuilt first, so the scroll reset uses the new row positions.
        _scroll.ResetPosition();
    }
}
