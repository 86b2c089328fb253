/*
 * Runs the product list screen. It fetches goods through ModelManager (all products, one category,
 * a search, or the favorites) and hands every result to _InstProduct(list). That method stores the
 * data, fills the recycled list items and, two seconds later, stacks the item borders from the top
 * of the clip region. The top buttons switch between the normal view and the favorites view. Doing
 * so swaps _searchEvent and _cancelEvent, which are then given to SearchPanel when a search opens.
 * Pull-down refresh syncs the goods first, then reloads the favorites, the current category or all
 * products. AddToOrderCar flies a copy of a product image across the screen with tweens.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class Test_ProductView : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the live view or is null.
    /// </summary>
    public static Test_ProductView instance;

    [Header ("顶部按钮")]
    [SerializeField]
    private GameObject _addProduct;

    [SerializeField]
    private GameObject _filtrate;

    [SerializeField]
    private GameObject _search;

    [SerializeField]
    private GameObject _favorite;

    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private GameObject _back;

    // 下拉刷新
    [SerializeField]
    private DropDownRefresh _refresh;

    // 产品 ---------------------------------------

    // 设置产品信息列表
    [SerializeField]
    private UnequalSingleList _productList;

    // 产品提醒标签
    [SerializeField]
    private GameObject _reminder;

    /// <summary>
    /// Category id that later list and search requests use; "0" is used for all products.
    /// </summary>
    private string _curId = "0";

    // 设置产品搜索条件
    private string _searchValue = string.Empty;

    // 产品列表数据源
    private List <GoodsListItem> productDataList = new List <GoodsListItem> ();

    /// <summary>
    /// Maps each recycled list item to its Test_Product component so fill-ins need no GetComponent;
    /// items are added once through _CacherItemCompoment.
    /// </summary>
    private Dictionary <GameObject, Test_Product> _productItemList = new Dictionary <GameObject, Test_Product> ();

    private float _itemDistance = 70f;                                          // 相邻Item间距离

    #region // 产品搜索/收藏--------------------------------------

    // 搜索事件
    private Action <string, Action <bool>> _searchEvent;

    // 取消搜索事件
    private Action _cancelEvent;

    // 是否显示收藏夹界面
    private bool _isOpenFavourite;

    // 是否显示收藏夹界面
    private bool _isFavorite;

    #endregion

    #region // 加入订购车，图片移动--------------------------------------

    [Header ("加入订购车，图片移动效果")]
    [SerializeField]
    private UITexture _moveImage;

    [SerializeField]
    private TweenPosition _tweenPos;

    [SerializeField]
    private TweenScale _tweenSca;

    [SerializeField]
    private GameObject _mMoveImagePanel;

    /// <summary>
    /// Lazily cached transform of _moveImage, read through _moveImageTrans.
    /// </summary>
    private Transform _mMoveImageTrans;

    private Transform _moveImageTrans {
        get {
            if (null == _mMoveImageTrans) {
                _mMoveImageTrans = _moveImage.transform;
            }
            return _mMoveImageTrans;
        }
    }

    /// <summary>
    /// True from AddToOrderCar until the position tween finishes, so _CloseMoveImage only hides the
    /// panel after an add.
    /// </summary>
    private bool _isAddToOrderCar;

    #endregion

    #region // 下拉刷新--------------------------------------

    [SerializeField]
    private RefreshPrompt _refreshPrompt;

    [SerializeField]
    private GameObject _hint;

    [Header ("提示文字")]
    [SerializeField]
    private UILabel _hintText;

    [SerializeField]
    private UILabel _leftTag;

    [SerializeField]
    private UILabel _rightTag;

    #endregion

    private void Awake () {
        instance = this;
    }

    private void OnDestroy () {
        instance = null;
    }

    protected void OnEnable () {
        // Hides the favorites button when logged out or while the favorites view is open, and
        // shows it otherwise.
        if (!AppConfig.IsLogined || AppConfig.IsLogined && _isOpenFavourite) {
            _favorite.SetActive (false);
        } else {
            _favorite.SetActive (true);
        }
        UIManager.SetFPS (60);
    }

    private void Start () {
        // Pushes the list panel's bottom anchor up by the screen's bottom space.
        _productList.Panel.bottomAnchor.absolute += ( int ) UIManager.BottomSpace;

        // 图片移动动画
        EventDelegate.Add (_tweenPos.onFinished, _CloseMoveImage);

        // 添加顶部按钮事件
        UIEventListener.Get (_addProduct).onClick += _OnAddProduct;
        UIEventListener.Get (_filtrate).onClick += _OnFiltrate;
        UIEventListener.Get (_search).onClick += _OnSearch;

        // 添加产品刷新监听
        _productList.ScrollView.onStoppedMoving += _RefreshProductListImage;

        // 添加下拉刷新
        _refresh.refreshFinish = _RefreshProduct;

        // 获取所有产品
        _GetAllProduct ();

        // 添加收藏夹事件
        _AddFavoriteEvent ();

        // 添加切换订购车事件
        _AddSwitchOrderCarEvent ();

        // Normal view defaults; _OpenFavorite and _CloseFavorite swap these later.
        _searchEvent = _GetSearchProduct;
        _cancelEvent = _InstProduct;
    }

    public UnequalSingleList prodList {
        get {
            return _productList;
        }
    }

    // 刷新指定类型产品
    public void InstProduct (string id) {
        // Keeps the chosen category so later reloads and searches use it.
        _curId = id;
        ModelManager.OnGetGoodsList (AppConfig.IsLogined, list => {
            _InstProduct (list);
        }, string.Empty, id, false);
    }

    public void InstProduct (bool update = false) {
        // Reloads only while a search value is set; the reload then clears it.
        if (!String.IsNullOrEmpty (_searchValue)) {
            _InstProduct (update);
        }
    }

    public void RefreshProduct () {
        _InstProduct (true);
    }

    private void _RefreshProductListImage () {
        Product.RefreshImage ();
    }

    #region 产品获取并实例化

    // 产品列表实例化
    private void _InstProduct () {
        _InstProduct (false);
    }

    // 产品列表实例化
    private void _InstProduct (bool update = false) {
        // Fetches the goods of _curId, where update is passed on to ModelManager, and then clears
        // the search value.
        ModelManager.OnGetGoodsList (AppConfig.IsLogined, list => {
            _InstProduct (list);
            // 刷新搜索信息
            _searchValue = string.Empty;
        }, string.Empty, _curId, update);
    }

    // 获取所有产品
    private void _GetAllProduct () {
        // Resets the category to all products and prompts the user when the account has none.
        _curId = "0";
        ModelManager.OnGetGoodsList (AppConfig.IsLogined, list => {
            _InstProduct (list);
            // 没有产品的状态
            if (list == null || list.Count < 1) {
                PopupManager.ShowTitleBtn ("您的账号还没有产品哦，点击按钮“+”开始上传你的产品分类吧", "好的");
            }
        }, string.Empty, "0", false);
    }

    // 获取搜索产品
    private void _GetSearchProduct (string s, Action <bool> callBack) {
        // Stored so InstProduct(bool) can tell that a search is active.
        _searchValue = s;
        ModelManager.OnGetGoodsList (AppConfig.IsLogined, list => {
            if (list == null || list.Count < 1) {
                // Tells SearchPanel whether anything matched; the list is shown either way, even
                // when it is empty.
                callBack.Invoke (false);
            } else {
                callBack.Invoke (true);
            }
            _InstProduct (list);
        }, s, _curId);
    }

    #endregion

    private void _InstProduct (List <GoodsListItem> list) {
        // Replaces the data source that _SetProductInfo indexes, so it must be set before
        // SetItemInfo asks for item contents.
        productDataList = list;
        // 提示标签
        _reminder.SetActive (list.Count < 1);
        // The list creates or reuses list.Count items, calls _CacherItemCompoment for new objects
        // and _SetProductInfo to fill each one by index.
        _productList.SetItemInfo (list.Count, _SetProductInfo, _CacherItemCompoment);

        Debug.Log ("---------------------");
        // Invoke calls the method by its name string after two seconds, which leaves the list time
        // to build its items; renaming _InitSort breaks this call silently.
        Invoke ("_InitSort", 2f);
    }

    // 设置产品信息
    private void _SetProductInfo (Transform t, int index) {
        // The item must already have been cached by _CacherItemCompoment, because the dictionary
        // indexer throws for a missing key.
        Test_Product p = _productItemList[t.gameObject];
        if (p == null) {
            Debug.LogError ("没有添加 ItemInfo 组件");
            return;
        }
        p.InfoSet (productDataList[index], index);
    }

    // 缓存 ItemComponent
    private void _CacherItemCompoment (GameObject g) {
        // Dictionary.Add throws on a duplicate key, so each item object may be registered only
        // once.
        _productItemList.Add (g, g.GetComponent <Test_Product> ());
    }

    #region 生成后重排序

    // 初始化顺序
    private void _InitSort () {
        Transform item = _productList.trans;
        UIPanel parent = _productList.ScrollView.panel;
        // Top edge of the panel's clip region in panel space: its offset plus its centre plus half
        // its height (w). With clipOffset.y 0, centre y 0 and height 1000, this gives 500.
        float screenHalfHeight = parent.clipOffset.y + parent.baseClipRegion.y + parent.baseClipRegion.w * 0.5f;
        // The list root's height in panel space. Subtracting it moves the top edge into the list's
        // local space: with the root at y 100, the first item is placed from 400.
        float verticalOffset = parent.transform.InverseTransformPoint (item.position).y;

        Test_ItemBorder lastBorder = null;

        for (int i = 0; i < item.childCount; i++) {

            if (i == 0) {
                lastBorder = item.GetChild (0).GetComponent <Test_ItemBorder> ();
                // The first child starts at the top edge, and each later child starts at the
                // previous child's borderBottom, with _itemDistance passed each time; this relies
                // on every child having a Test_ItemBorder.
                lastBorder.SetPos_FormTop (screenHalfHeight - verticalOffset, _itemDistance);
            } else {
                Test_ItemBorder curBorder = item.GetChild (i).GetComponent <Test_ItemBorder> ();

                Debug.Log ("last: " + lastBorder.name + "  " + lastBorder.borderBottom);
                curBorder.SetPos_FormTop (lastBorder.borderBottom, _itemDistance);
                lastBorder = curBorder;
            }
        }
    }

    #endregion

    #region 添加产品

    /// <summary>
    /// 添加产品
    /// </summary>
    /// <param name="g">G.</param>
    private void _OnAddProduct (GameObject g) {
        // Upload is gated. Guests are offered registration, trial accounts are offered a package,
        // and child accounts are refused; only other accounts reach the add screen.
        if (!AppConfig.IsLogined) {
            PopupManager.ShowTitleBtns ("注册并购买VIP套餐才可以上传产品哦~", "马上注册", "下次吧", () => {
                ViewExchangeView.instance.my.Click ();
            });
            return;
        }
        if (ModelManager.OnGetAccountType () == AccountType.Tryout) {
            PopupManager.ShowTitleBtns ("购买VIP套餐才可以上传产品哦~", "马上购买", "哦，不了", () => {
                ViewManager.ShowVertical (ViewName.My_BuyPackage, UIManager.ScreenWidthRadio);
                ViewManager.Hide (ViewName.ProductView);
                // When the package screen goes back, the product view is shown again.
                BuyPackage.instance.backEvent = () => {
                    ViewManager.ShowVertical (ViewName.ProductView);
                };
            });
            return;
        }
        if (ModelManager.OnGetAccountType () == AccountType.Child) {
            PopupManager.ShowTitleBtn ("主账号用户才能上传产品哦！", "知道了");
            return;
        }
        ViewManager.ShowVertical (ViewName.AddProduct);
        ViewManager.Hide (ViewName.ProductView);
        ViewManager.Hide (ViewName.ViewExchange);
    }

    #endregion

    #region 筛选按钮事件

    /// <summary>
    /// 筛选
    /// </summary>
    /// <param name="g">G.</param>
    private void _OnFiltrate (GameObject g) {
        ProductFiltratePanel.instance.Open ();
    }

    #endregion

    #region 搜索按钮事件

    /// <summary>
    /// 搜索
    /// </summary>
    /// <param name="g">G.</param>
    private void _OnSearch (GameObject g) {
        ViewManager.ShowVertical (ViewName.SearchPanel, UIManager.ScreenWidthRadio);
        SearchPanel.instance.Open (SearchHistoryState.Product, "搜索产品", SearchType.Phone);
        _AddSearchEvent ();
        Debug.Log ("搜索");
    }

    /// <summary>
    /// 添加搜索回调事件
    /// </summary>
    private void _AddSearchEvent () {
        // Only runs when SearchPanel exists. Null handlers are restored to the normal view
        // defaults, then the current pair is handed over so the search acts on the active view.
        if (null != SearchPanel.instance) {
            if (_searchEvent == null) {
                _searchEvent = _GetSearchProduct;
            }
            if (_cancelEvent == null) {
                _cancelEvent = _InstProduct;
            }
            SearchPanel.instance.searchEvent = _searchEvent;
            SearchPanel.instance.cancelEvent = _cancelEvent;
        }
    }

    #endregion

    #region 收藏夹

    /// <summary>
    /// 添加收藏夹按钮事件
    /// </summary>
    private void _AddFavoriteEvent () {
        UIEventListener.Get (_favorite).onClick += _OnFavorite;
        UIEventListener.Get (_back).onClick += _OnBack;
    }

    /// <summary>
    /// Enters the favorites view, then loads the favorites and shows their count in the title.
    /// </summary>
    private void _OnFavorite (GameObject g) {
        _OpenFavorite ();
        _isFavorite = true;
        ModelManager.OnGetGoodsFavourite (list => {
            _InstProduct (list);
            _title.text = "收藏夹（" + list.Count + "）";
        }, false);
    }

    private void _OnBack (GameObject g) {
        _CloseFavorite ();
        // _isFavorite makes pull-down refresh reload the favorites instead of the products.
        _isFavorite = false;
    }

    /// <summary>
    /// 打开收藏夹界面状态
    /// </summary>
    private void _OpenFavorite () {
        _isOpenFavourite = true;
        _back.SetActive (true);
        _addProduct.SetActive (false);
        _favorite.SetActive (false);
        _filtrate.SetActive (false);
        _title.text = "收藏夹";

        // In favorites mode a search filters the favorites by name, and cancelling reloads all
        // favorites with their count.
        _searchEvent = _GetFavoriteSearchProd;
        _cancelEvent = () => {
            ModelManager.OnGetGoodsFavourite (list => {
                _InstProduct (list);
                _title.text = "收藏夹（" + list.Count + "）";
            }, false);
        };
    }

    /// <summary>
    /// 关闭收藏夹界面状态
    /// </summary>
    private void _CloseFavorite () {
        _isOpenFavourite = false;
        _back.SetActive (false);
        _addProduct.SetActive (true);
        _favorite.SetActive (true);
        _filtrate.SetActive (true);
        _title.text = "产品";

        // Restores the product search handlers and reloads the current category.
        _searchEvent = _GetSearchProduct;
        _cancelEvent = _InstProduct;
        _InstProduct ();
    }

    /// <summary>
    /// 获取收藏夹搜索产品
    /// </summary>
    private void _GetFavoriteSearchProd (string s, Action <bool> callBack) {
        ModelManager.OnGetGoodsFavourite (list => {
            // Keeps favorites whose name contains s; the match is a case-sensitive ordinal
            // Contains.
            list = list.FindAll (item => { return item.name.Contains (s); });
            if (list == null || list.Count < 1) {
                callBack.Invoke (false);
            } else {
                callBack.Invoke (true);
            }
            _title.text = "收藏夹（" + list.Count + "）";
            _InstProduct (list);
        }, false);
    }

    #endregion

    #region 加入订购车图片移动

    public void AddToOrderCar (Texture tex, Transform prod, int width, int height) {

        // Marks an add in progress so the tween finish callback hides the panel.
        _isAddToOrderCar = true;
        // 显示面板
        _mMoveImagePanel.SetActive (true);

        // 设置漂浮图片属性
        _moveImage.mainTexture = tex;
        _moveImage.width = width;
        _moveImage.height = height;

        // 设置播放动画前的属性
        _moveImageTrans.localScale = Vector3.one;
        _tweenSca.ResetToBeginning ();
        _tweenSca.Play (true);

        // 播放动画
        _tweenPos.ResetToBeginning ();

        // Moves the product's world position into the panel's local space, so the flight starts
        // over the product and ends at a fixed local point.
        Vector3 res = _mMoveImagePanel.transform.InverseTransformPoint (prod.position);
        _moveImageTrans.localPosition = res;
        _tweenPos.from = res;
        _tweenPos.to = new Vector3 (216f, -907f, 0f);
        _tweenPos.Play (true);
    }

    /// <summary>
    /// 图片移动后回收
    /// </summary>
    private void _CloseMoveImage () {
        // The position tween's onFinished calls this; it does nothing unless an add is in
        // progress.
        if (_isAddToOrderCar) {
            _mMoveImagePanel.SetActive (false);
            _isAddToOrderCar = false;
        }
    }

    #endregion

    #region 下拉刷新

    /// <summary>
    /// The caller gets a completion action through callback and runs it when its pull animation
    /// ends; that action hides the prompt and shows the hint again. The goods are synced before
    /// anything reloads.
    /// </summary>
    private void _RefreshProduct (Action <Action> callback) {
        _refreshPrompt.Show ("正在刷新，请稍后……");
        _hint.SetActive (false);
        ModelManager.OnSyncGoods (() => {
            if (_isFavorite) {
                ModelManager.OnGetGoodsFavourite (list => {
                    _InstProduct (list);
                    _refreshPrompt.SetText = "刷新完成！";
                    if (callback != null) {
                        callback.Invoke (() => {
                            _refreshPrompt.Hide ();
                            _hint.SetActive (true);
                        });
                    }
                }, false);
            } else {
                ModelInfo.GetGoodsCategory (AppConfig.IsLogined, kv => {
                    // kv.Key reports whether the category request worked. With no categories the
                    // prompt just closes.
                    if (kv.Key) {
                        List <GoodsCategoryItem> l = kv.Value.list;
                        if (l == null || l.Count < 1) {
                            _refreshPrompt.Hide ();
                            _hint.SetActive (true);
                            return;
                        }
                        for (int i = 0, c = l.Count; i < c; i++) {
                            // If the last used category still exists, its goods are reloaded by
                            // _curId. When that category turns out empty, all products load and
                            // the empty reminder shows. If the loop reaches the last category
                            // without a match, all products load.
                            if (l[i].id == Category.lastId) {
                                ModelManager.OnGetGoodsList (AppConfig.IsLogined, list => {
                                    if (list != null && list.Count > 0) {
                                        _InstProduct (list);
                                        ProductFiltratePanel.instance.RefreshCurIdCategory ();
                                        _refreshPrompt.SetText = "刷新完成！";
                                        if (callback != null) {
                                            callback.Invoke (() => {
                                                _refreshPrompt.Hide ();
                                                _hint.SetActive (true);
                                            });
                                        } else {
                                            _refreshPrompt.Hide ();
                                            _hint.SetActive (true);
                                        }
                                    } else {
                                        _InstAllProduct (callback);
                                        _refreshPrompt.Hide ();
                                        _hint.SetActive (true);
                                        _reminder.SetActive (true);
                                    }
                                }, string.Empty, _curId, false);
                                break;
                            } else if (i == c - 1) {
                                _InstAllProduct (callback);
                            }
                            _refreshPrompt.Hide ();
                            _hint.SetActive (true);
                        }
                    } else if (callback != null) {
                        callback.Invoke (() => {
                            _refreshPrompt.SetText = "刷新失败，请检查您的网络！";
                            _refreshPrompt.Hide ();
                            _hint.SetActive (true);
                        });
                    } else {
                        _refreshPrompt.SetText = "刷新失败，请检查您的网络！";
                        _refreshPrompt.Hide ();
                        _hint.SetActive (true);
                    }
                }, false);
            }
        });
    }

    private void _InstAllProduct (Action <Action> callback) {
        // Puts the filter panel back on its first category, then reloads all products with update
        // set.
        ProductFiltratePanel.instance.FirstCategoryState ();
        ModelManager.OnGetGoodsList (AppConfig.IsLogined, all => {
            _InstProduct (all);
            _refreshPrompt.SetText = "刷新完成！";
            if (callback != null) {
                callback.Invoke (() => {
                    _refreshPrompt.Hide ();
                    _hint.SetActive (true);
                });
            }
        }, string.Empty, "0", true);
    }

    #endregion

    #region 切换订购车

    /// <summary>
    /// 根据产品拖动位置切换订购车
    /// </summary>
    private void _AddSwitchOrderCarEvent () {
    }

    private void _HideOrder (UIPanel p) {
        // Current scroll movement on y. Beyond ±15 the order car hides and within ±2.5 it shows;
        // between these it stays as it is, so v = 8 changes nothing.
        float v = _productList.ScrollView.moveValue.y;
        if (v >= 15 || v <= -15) {

            Product.HideOrderCar ();
        } else if (v >= -2.5f && v <= 2.5f) {
            Product.ShowOrderCar ();
        }
    }

    private void _ShowOrder () {
        Product.ShowOrderCar ();
    }

    #endregion

    // 提示语
    public string SetHintText {
        // The left and right tags re-resolve their anchors after the text changes.
        set {
            _hintText.text = value;
            _leftTag.ResetAnchors ();
            _rightTag.ResetAnchors ();
        }
    }
}
