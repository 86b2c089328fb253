/*
 * A category browser up to three levels deep. InstList fetches the categories under a parent id
 * from ModelManager and, at the root, puts an entry with id "0" first; _Inst then fills pooled
 * Ipad_ProdCategory rows, creating rows only when the list is longer and hiding any extras.
 * Clicking a row loads its products through Ipad_ProductPanel; if the category has children, the
 * browser moves one level down. _index tracks the depth, the list group is _index + 1, and the
 * first- and second-level ids and names are kept for the back button. _curCategoryParentId and
 * _curCategoryGroup record the level on screen so that RefreshCurIdCategory can rebuild it after a
 * goods sync.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.sytelor;

public class Ipad_ProdCategoryPanel : MonoBehaviour
{
    
	public static Ipad_ProdCategoryPanel instance;
	
	
	[Header("面板的显示隐藏")]
	[SerializeField]
	private GameObject _root;
	[SerializeField]
	private TweenAlpha _fgTweenA;
	[SerializeField]
	private TweenPosition _tweenPos;
	[SerializeField]
	private GameObject _close;
	/// <summary>
	/// When set, the next Open syncs goods, reloads the current level and clears the flag.
	/// </summary>
	private bool _isRefresh;
	public bool isRefresh
	{
		get { return _isRefresh; }
		set { _isRefresh = value; }
	}
	private bool _isOpen;
	

	[Header("产品分类面板")]
	[SerializeField]
	private UILabel _title;
	[SerializeField]
	private GameObject _backLast;
	[SerializeField]
	private UIScrollView _scroll;
	[SerializeField]
	private Transform _parent;
	[SerializeField]
	private Ipad_ProdCategory _prefab;

	/// <summary>
	/// Depth of the level on screen: 0 at the root, 1 inside a first-level category, 2 inside a
	/// second-level one.
	/// </summary>
	private int _index;
	private string _firstCategoryId;
	private string _firstCategoryName;
	private string _secondCategoryId;
	private string _secondCategoryName;

	private bool _isShowBackLast;

	/// <summary>
	/// Lets _Inst look up rows by child index without calling GetComponent.
	/// </summary>
	private Dictionary<Transform, Ipad_ProdCategory> _cacheItem = new Dictionary<Transform, Ipad_ProdCategory>();

	/// <summary>
	/// Parent id and group of the level now shown, used by RefreshCurIdCategory.
	/// </summary>
	private string _curCategoryParentId = "0";
	private int _curCategoryGroup = 1;
	
	
	
	private void Awake()
    {
    	instance = this;    
    }

	private void OnDestroy()
	{
		instance = null;
	}


	private void Start()
	{
		UIEventListener.Get(_backLast).onClick += _OnBackLast;
		EventDelegate.Add(_tweenPos.onFinished, _CloseFinish);
		UIEventListener.Get(_close).onClick += g =>
		{
			Close();
		};

		// Starts at the root: parent "0", group 1.
		InstList("0", 1);
	}
	
	public void Open()
	{
		if (_isOpen)
		{
			return;
		}
		_isOpen = true;
		
		_root.SetActive(true);
		_fgTweenA.Play(true);
		_tweenPos.Play(true);

		if (isRefresh)
		{
			RefreshCurIdCategory();
			isRefresh = false;
		}
	}
	
	public void Close()
	{
		if (!_isOpen)
		{
			return;
		}
		_isOpen = false;
		
		_fgTweenA.Play(false);
		_tweenPos.Play(false);
	}

	/// <summary>
	/// Runs when the position tween finishes in either direction; the root is hidden only if the
	/// panel is still closed, so an Open during the close tween keeps it visible.
	/// </summary>
	private void _CloseFinish()
	{
		if (_isOpen)
		{
			return;
		}
		_root.SetActive(false);
	}


	public void InstList(string id, int group)
	{
		ModelManager.OnGetGoodsCategory(AppConfig.IsLogined, list =>
		{
			// A null or empty result shows a prompt and leaves the current rows as they are.
			if (null == list || list.Count < 1)
			{
				PopupManager.Prompt("获取产品分类失败，请查看后台数据。\n或联系官方人员，电话：0000-00000000");
				return;
			}
			// At the root an entry with id "0" is inserted at index 0 unless the data already
			// starts with one; clicking it goes back to the root state.
			if (id == "0" && list[0].id != "0")
			{
				var itemModField = new GoodsCategoryItem();
				itemModField.id = "0";
				itemModField.name = "全部";
				itemModField.parent_id = "-1";
				itemModField.sort = "0";
				list.Insert(0, itemModField);
			}
			StartCoroutine(_Inst(list, group));
		}, id);
	}

	private IEnumerator _Inst(List<GoodsCategoryItem> list, int group)
	{
		int dataCount = list.Count;
		int childCount = _parent.childCount;
		// Loads this group's remembered id into curId before InfoSet, so the row clicked earlier
		// in this group is highlighted again.
		Ipad_ProdCategory.CurGroupCacheId(group);
		// Rows are matched by child index. Example: with 6 rows and 4 items, rows 0 to 3 are
		// filled and rows 4 and 5 are hidden; with 3 rows and 5 items, rows 0 to 2 are reused and
		// two rows are created.
		if (childCount > dataCount)
		{
			for (int i = 0; i < dataCount; i++)
			{
				var item = _cacheItem[_parent.GetChild(i)];
				item.InfoSet(list[i], group);
				item.Show();
			}
			for (int i = dataCount; i < childCount; i++)
			{
				var item = _cacheItem[_parent.GetChild(i)];
				item.Hide();
			}
		}
		else
		{
			for (int i = 0; i < dataCount; i++)
			{
				if (i < childCount)
				{
					var item = _cacheItem[_parent.GetChild(i)];
					item.InfoSet(list[i], group);
					item.Show();
				}
				else
				{
					_Inst().InfoSet(list[i], group);
				}
			}
		}
		
		
		// Layout and scroll are reset at once and again after 0.2 seconds, so row changes made in
		// between are laid out as well.
		_parent.GetComponent<UIGrid>().Reposition();
		_scroll.ResetPosition();
		yield return new WaitForSeconds(0.2f);
		_parent.GetComponent<UIGrid>().Reposition();
		_scroll.ResetPosition();
	}
	
    /// <summary>
    /// A new row is placed under the grid at unit scale, wired to _ClickCategoryEvent and
    /// registered in _cacheItem.
    /// </summary>
    private Ipad_ProdCategory _Inst()
    {
        var inst = Instantiate(_prefab);
        var trans = inst.transform;
        trans.parent = _parent;
        trans.localScale = Vector3.one;
        inst.clickEvent = _ClickCategoryEvent;
		_cacheItem.Add(trans,inst);
		return inst;
    }

    /// <summary>
    /// Every click loads that category's products, but only a category with children changes the
    /// list. Example: at the root (_index 0), a parent click makes _index 1 and lists group 2; a
    /// further parent click makes _index 2 and lists group 3.
    /// </summary>
    private void _ClickCategoryEvent(string id, string name,bool hasChild)
    {
	    Ipad_ProductPanel.instance.InstProduct(id);
	    _curCategoryParentId = id;
		if (id == "0")
		{
			_SetTitle("产品分类");
			_curCategoryGroup = 1;
			return;
		}
		
		if (hasChild)
	    {
	    	_index++;
	    	InstList(id, _index + 1);
		    _SetTitle(name);
		    _SwitchBackLastBtn(true);
			//第一级分类
			if(_index == 1)
			{
				_firstCategoryId = id;
				_firstCategoryName = name;
				_curCategoryGroup = 2;
			}
			else
			{
				_secondCategoryId = id;
				_secondCategoryName = name;
				_curCategoryGroup = 3;
			}
	    }
    }

    /// <summary>
    /// Goes up one level and rebuilds from the stored ids. Example: from _index 2, back sets it to
    /// 1 and relists _firstCategoryId as group 2.
    /// </summary>
    private void _OnBackLast(GameObject g)
    {
    	_index--;
	    if (_index == 0)
	    {
		    InstList("0", 1);
		    _SetTitle("产品分类");
		    _SwitchBackLastBtn(false);
		    _curCategoryParentId = "0";
		    _curCategoryGroup = 1;
	    }
	    else if (_index == 1)
	    {
		    InstList(_firstCategoryId, 2);
		    _SetTitle(_firstCategoryName);
		    _curCategoryParentId = _firstCategoryId;
		    _curCategoryGroup = 2;
	    }
	    else
	    {
		    InstList(_secondCategoryId, 3);
		    _SetTitle(_secondCategoryName);
		    _curCategoryParentId = _secondCategoryId;
		    _curCategoryGroup = 3;
	    }
    }

    /// <summary>
    /// Returns to the root and, through RestLast, clears every group's remembered selection.
    /// </summary>
    public void FirstCategoryState()
    {
	    _index = 0;
	    _curCategoryParentId = "0";
	    _curCategoryGroup = 1;
	    InstList("0", 1);
	    _SetTitle("产品分类");
	    _SwitchBackLastBtn(false);
	    Ipad_ProdCategory.RestLast();
    }

    public void RefreshCurIdCategory()
    {
	    // The list is rebuilt only after the goods sync calls back.
	    ModelManager.OnSyncGoods(()=>
	    {
		    InstList(_curCategoryParentId, _curCategoryGroup);
	    });
    }

    private void _SetTitle(string name)
    {
    	_title.text = name;
    }

    /// <summary>
    /// The cached state avoids calling SetActive again with the same value.
    /// </summary>
    private void _SwitchBackLastBtn(bool isShow)
    {
    	if (_isShowBackLast == isShow)
    	{
    		return;
    	}
    	_backLast.SetActive(isShow);
	    _isShowBackLast = isShow;
    }
}
