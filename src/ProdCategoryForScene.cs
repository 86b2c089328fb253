/*
 * Drives a slide-in category picker: Open and Close play the position and scale tweens, and the
 * root is switched off only once a closing tween ends. Category lists come from
 * ModelManager.OnGetGoodsCategory and are bound into reused SceneProdCategory rows under _parent,
 * which are looked up through _cacheItem. Clicking a row pushes its id to ProductPanel.categoryId.
 * For a row with children, the click also loads the sub-list and fills up to two breadcrumb
 * titles, whose own clicks step back to the root or to the first level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class ProdCategoryForScene : MonoBehaviour {
	public static ProdCategoryForScene instance;

	[Header("页面的显示隐藏")]
	[SerializeField] private GameObject _root;
	[SerializeField] private TweenPosition _tweenPos;
	[SerializeField] private TweenScale _tweenS;
	[SerializeField] private GameObject _close;
	[SerializeField] private BgShowHide _bg;
	private bool _isOpen;

	[Header("分类列表")]
	[SerializeField] private Transform _parent;
	[SerializeField] private SceneProdCategory _prefab;
	private Dictionary<Transform, SceneProdCategory> _cacheItem = new Dictionary<Transform, SceneProdCategory>();
	/// <summary>
	/// Passed with every category request and cleared only when a non-empty list comes back;
	/// RefreshAgin sets it.
	/// </summary>
	private bool _isRefreshAgin;
	/// <summary>
	/// Depth of the drill-down: 0 at the root and raised by each click on a row with children; only
	/// the values 1 and 2 update breadcrumbs.
	/// </summary>
	private int _categoryIndex;

	[Header("顶部当前分类标题")]
	[SerializeField] private GameObject _title;
	[SerializeField] private CurProdCategory _first;
	[SerializeField] private CurProdCategory _second;
	private string _firstCategoryId = "0";

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	void Start() {
		EventDelegate.Add(_tweenPos.onFinished, this._Hide);
		UIEventListener.Get(_close).onClick += this._OnClose;
		_bg.clickEvent = this.Close;

		this._AddEvent();
	}

	public void Open() {
		if(_isOpen) {
			return;
		}
		_root.SetActive(true);
		_bg.Show();
		_tweenPos.Play(true);
		_tweenS.Play(true);
		_isOpen = true;
	}

	private void _OnClose(GameObject g) {
		this.Close();
	}

	public void Close() {
		if(!_isOpen) {
			return;
		}
		_bg.Hide();
		_tweenPos.Play(false);
		_tweenS.Play(false);
		_isOpen = false;
	}

	/// <summary>
	/// Runs when the position tween finishes in either direction, so the _isOpen check keeps the
	/// root active after an opening play.
	/// </summary>
	private void _Hide() {
		if(!_isOpen) {
			_root.SetActive(false);
		}
	}

	private void _InitFirstCategory() {
		this._InstCategory("0");
	}

	public void InitFirstCategory() {
		this._InstCategory("0");
	}

	private void _InstCategory(string id) {
		ModelManager.OnGetGoodsCategory(AppConfig.IsLogined, (list) => {
			if(null == list || list.Count < 1) {
				return;
			}
			// For the root request, prepends a synthetic 'all' entry with id "0" unless the
			// returned list already starts with id "0".
			if("0" == id && "0" != list[0].id) {
				var t = new GoodsCategoryItem();
				t.id = "0";
				t.name = "全部";
				t.parent_id = "-1";
				t.sort = "0";
				t.SetIndex(1);
				list.Insert(0, t);
			}
			_isRefreshAgin = false;
			StartCoroutine(_Inst(list));
		}, id, _isRefreshAgin);
	}

	private IEnumerator _Inst(List<GoodsCategoryItem> list) {
		int dataCount = list.Count;
		int childCount = _parent.childCount;

		// Rows are reused by child index, so every child of _parent must have been created by
		// _Inst() and be in _cacheItem. Example: 5 rows and 3 items update and show rows 0-2 and
		// hide rows 3-4; 3 rows and 5 items reuse rows 0-2 and instantiate two more.
		if(childCount > dataCount) {
			for(int i = 0;i < dataCount;i++) {
				var item = _cacheItem[_parent.GetChild(i)];
				item.InfoSet(list[i]);
				item.Show();
			}

			for(int i = dataCount;i < childCount;i++) {
				var item = _cacheItem[_parent.GetChild(i)];
				item.Hide();
			}
		}
		else {
			for(int i = 0;i < dataCount;i++) {
				if(i < childCount) {
					var item = _cacheItem[_parent.GetChild(i)];
					item.InfoSet(list[i]);
					item.Show();
				}
				else {
					this._Inst().InfoSet(list[i]);
				}
			}
		}

		var grid = _parent.GetComponent<UIGrid>();
		grid.Reposition();
		var scroll = _parent.parent.GetComponent<UIScrollView>();
		scroll.ResetPosition();

		// Layout runs twice: once now and again 0.2 s later, when the clip offset and panel
		// position are also zeroed so the list scrolls back to its origin.
		yield return new WaitForSeconds(0.2f);

		grid.Reposition();
		_parent.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		_parent.parent.localPosition = Vector3.zero;
		scroll.ResetPosition();
	}

	private SceneProdCategory _Inst() {
		var t = GameObject.Instantiate<SceneProdCategory>(_prefab);
		var rt = t.transform;
		// Setting parent keeps the world transform, so localScale is reset to one afterwards.
		rt.parent = _parent;
		rt.localScale = Vector3.one;
		t.clickEvent = this._Click;
		_cacheItem.Add(rt, t);
		return t;
	}

	public void RefreshAgin() {
		_isRefreshAgin = true;
	}

	private void _Click(string id, string name, bool hasChild) {
		// Assigning categoryId makes ProductPanel fetch products for this id on every click,
		// whether or not the row has children.
		ProductPanel.instance.categoryId = id;
		if(hasChild) {
			_InstCategory(id);
			// Example: from the root, a click on a parent row makes the index 1 and stores its
			// name and id; a click on one of its parent children makes it 2. Deeper clicks still
			// load sub-lists but change no title.
			_categoryIndex++;
			if(_categoryIndex == 1) {
				_first.InfoSet(name);
				_firstCategoryId = id;
				_title.SetActive(false);
			}
			else if(_categoryIndex == 2) {
				_second.InfoSet(name);
			}
		}
	}

	private void _AddEvent() {
		_first.clickEvent = _OnFirstClose;
		_second.clickEvent = this._OnSecondClose;
	}

	private void _OnFirstClose() {
		_categoryIndex = 0;
		_title.SetActive(true);
		_InstCategory("0");
	}

	/// <summary>
	/// Goes back one level by reloading the children of the first breadcrumb's id.
	/// </summary>
	private void _OnSecondClose() {
		_categoryIndex = 1;
		_InstCategory(_firstCategoryId);
	}
}
