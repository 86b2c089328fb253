/*
 * Runs the left product panel. Product data comes from ModelManager, either by category and search
 * text or as favorites, and is handed to a SingleListView. The list view creates item objects
 * through _CacheCompoment and binds them by index through _SetItemInfo. Setting categoryId or
 * searchValue refetches at once. The top bar switches between category mode and search/favorite
 * mode, and the search and favorite buttons are tinted while active. Show and anchor changes put
 * _parent back at the position captured on the first Show, repeating the restore over the
 * following second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductPanel : MonoBehaviour {
	public static ProductPanel instance;

	[SerializeField] private UIWidget _leftAnchor;
	[SerializeField] private Transform _parent;
	/// <summary>
	/// Local position of _parent recorded on the first Show; later shows and anchor changes put it
	/// back.
	/// </summary>
	private Vector3 _parentPos;

	[Header("显示隐藏左侧面板")]
	[SerializeField] private ShowHideTween _showHide;
	private bool _isOpen;

	[Header("实例化产品")]
	[SerializeField] private SingleListView _singleList;
	
	[Header("搜索")]
	[SerializeField] private GameObject _search;
	private bool _isSearch;

	[Header("收藏")]
	[SerializeField] private GameObject _favorite;
	private bool _isFavorite;
	[SerializeField] private BoxCollider _bgBox;

	[Header("顶部按钮（产品分类、返回）")]
	[SerializeField] private GameObject _openCategory;
	[SerializeField] private GameObject _backCategory;
	private bool _isSearchFavorite;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	void Start() {
		UIEventListener.Get(_favorite).onClick += this._OnFavorite;
		UIEventListener.Get(_search).onClick += this._OnSearch;

		UIEventListener.Get(_openCategory).onClick += this._OnOpenCategory;
		UIEventListener.Get(_backCategory).onClick += this._OnBackCategory;

		// While the panel is open, any anchor change restores the list position at once and again
		// at 0.2, 0.5 and 1 s.
		_leftAnchor.onChange += ()=>{
			if(!_isOpen) {
				return;
			}

			this._InvokeRestPos();
			this.Invoke("_InvokeRestPos", 0.2f);
			this.Invoke("_InvokeRestPos", 0.5f);
			this.Invoke("_InvokeRestPos", 1f);
		};
	}

	// 由于分类重新更改了排布，会导致列表会错乱
	private void _InvokeRestProdPanel() {
		_singleList.RestItemPos();
		_singleList.RestListTrans();
		_singleList.RestScrollView();
	}

	private void _InvokeRestPos() {
		_parent.localPosition = _parentPos;
	}

	[NonSerialized] private bool _isStart = true;
	public bool isOpen { get { return _isOpen; } }
	public void Show() {
		_showHide.Show();
		_isOpen = true;
		// The first Show records the position instead of restoring it.
		if(_isStart) {
			_isStart = false;
			_parentPos = _parent.localPosition;
		}
		else {
			this._InvokeRestPos();
			this.Invoke("_InvokeRestPos", 0.2f);
			this.Invoke("_InvokeRestPos", 0.5f);
			this.Invoke("_InvokeRestPos", 1f);
		}
	}

	public void Hide() {
		_isOpen = false;
		_showHide.Hide(null);
	}

	public void OpenRoot() {
		_showHide.root.SetActive(true);
	}

	public SingleListView scrollList { get { return _singleList; } }

	// 产品分类
	private string _mCategoryId = "0";
	public string categoryId { 
		get { return _mCategoryId; }
		// Every assignment, even of the same id, starts a new fetch with the current search text.
		set {
			_mCategoryId = value;
			_InitProduct();
		}
	}

	// 搜索的值
	private string _mSearchValue = string.Empty;
	public string searchValue {
		get { return _mSearchValue; }
		set {
			_mSearchValue = value;
			_InitProduct();
		}
	}

	/// <summary>
	/// Fetches with the current filters, resets the scroll view now and reruns the full list reset
	/// at 1 s and 1.2 s.
	/// </summary>
	public void InitProduct(){
		this._InitProduct();
		_singleList.RestScrollView();
		this.Invoke("_InvokeRest", 1);
		this.Invoke("_InvokeRest", 1.2f);
	}

	private void _InvokeRest(){
		_singleList.RestItemPos();
		_singleList.RestListTrans();
		_singleList.RestScrollView();
	}

	// 刷新产品
	private void _InitProduct() {
		com.sytelor.ModelManager.OnGetGoodsList(
			com.sytelor.AppConfig.IsLogined,
			(list) => {
				this._InitProduct(list);
			}, 
			_mSearchValue,
			_mCategoryId,
			false
		);
	}

	// 初始化产品
	[NonSerialized] private List<com.sytelor.GoodsListItem> _dataList = new List<com.sytelor.GoodsListItem>();
	[NonSerialized] private Dictionary<GameObject, ProductForExperience> _itemDic = new Dictionary<GameObject, ProductForExperience>();
	/// <summary>
	/// _dataList is replaced before SetItemInfo so the index callbacks read the new list; the list
	/// count sets how many entries the view holds.
	/// </summary>
	private void _InitProduct(List<com.sytelor.GoodsListItem> list) {
		_dataList = list;
		_singleList.SetItemInfo(list.Count, _SetItemInfo, this._CacheCompoment);
		_singleList.RestItemPos();
		_singleList.RestListTrans();
		_singleList.RestScrollView();
	}

	private void _SetItemInfo(Transform t, int index) {
		// Looks up the component cached by _CacheCompoment; an object not passed through that
		// callback would throw here.
		var item = _itemDic[t.gameObject];
		item.InfoSet(_dataList[index]);
	}

	private void _CacheCompoment(GameObject g) {
		// Dictionary.Add throws if the same object is registered twice.
		_itemDic.Add(g, g.GetComponent<ProductForExperience>());
	}

	// 搜索
	private void _OnSearch(GameObject g) {
		_ToSearchFavorite();
		this._SearchSelect();
		this._FavoriteRest();

		SearchPanel1.instance.OnOpen();
	}

	// 搜索已选择
	private void _SearchSelect() {
		if(_isSearch) {
			return;
		}
		_isSearch = true;
		_search.GetComponent<UISprite>().color = UIManager.Select;
	}

	// 搜索已重选
	private void _SearchRest() {
		if(!_isSearch) {
			return;
		}
		
		// Clears the field directly rather than through searchValue, so no fetch starts here.
		_mSearchValue = string.Empty;
		
		_isSearch = false;
		_search.GetComponent<UISprite>().color = Color.white;
	}

	private void _OnFavorite(GameObject g) {
		_ToSearchFavorite();

		this._FavoriteSelect();
		this._SearchRest();

		// Favorites use a separate request; the result replaces the list, but categoryId and the
		// search text stay unchanged.
		com.sytelor.ModelManager.OnGetGoodsFavourite((list)=>{
			this._InitProduct(list);
		}, false);
	}

	private void _FavoriteSelect() {
		if(_isFavorite) {
			return;
		}
		_isFavorite = true;
		_favorite.GetComponent<UISprite>().color = UIManager.Select;
	}

	private void _FavoriteRest() {
		if(!_isFavorite) {
			return;
		}

		_isFavorite = false;
		_favorite.GetComponent<UISprite>().color = Color.white;
	}

	[NonSerialized] private bool _startSetBox = true;
	public void SetBgBox() {
		if(!_startSetBox) {
			return;
		}
		if(null == _bgBox) {
			// If not assigned, the collider is looked up at a fixed child path four levels down.
			_bgBox = this.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<BoxCollider>();
		}
		if(null == _bgBox) {
			return;
		}
		
		// Widens the collider by 100 and moves its center left by 50, so all the extra area lies
		// on the left. Example: a sprite width of 300 gives size 400 centered at -50, spanning
		// -250 to 150.
		_bgBox.size = new Vector3(_bgBox.transform.GetComponent<UISprite>().width + 100, _bgBox.size.y, 0);
		_bgBox.center = new Vector3(-50, 0, 0);

		// Set only after a collider is found, so calls that find none try again later.
		_startSetBox = false;
	}

	private void _OnOpenCategory(GameObject g) {
		ProdCategoryForScene.instance.Open();
	}

	/// <summary>
	/// Leaves search/favorite mode, clears both states (including the search text if search was
	/// active) and refetches with the current category.
	/// </summary>
	private void _OnBackCategory(GameObject g) {
		this._ToCategory();
		this._SearchRest();
		this._FavoriteRest();
		this._InitProduct();
	}

	private void _ToCategory() {
		if(!_isSearchFavorite) {
			return;
		}
		_isSearchFavorite = false;
		_openCategory.SetActive(true);
		_backCategory.SetActive(false);
	}

	private void _ToSearchFavorite() {
		if(_isSearchFavorite) {
			return;
		}
		_isSearchFavorite = true;
		_openCategory.SetActive(false);
		_backCategory.SetActive(true);
	}
}
