/*
 * Product list screen. InstProduct loads the goods of one category id and passes them to
 * _InstProduct, which keeps the data and lets MatrixList fill and cache its items through
 * callbacks. _curId holds the current category and is reused by search, favourites-back,
 * UpdateDataList and pull-down refresh. The top buttons switch into favourites mode, open search
 * (installing search and cancel callbacks on SearchPanel), open categories or go to adding a
 * product. Refresh syncs goods first, then reloads the matching category or falls back to category
 * "0" and the first tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using com.sytelor;
using SA.Common.Animation;
using System;

public class Ipad_ProductPanel : BaseMonoBehaviour {
    public static Ipad_ProductPanel instance;

    /// <summary>
    /// Start loads "0", and _InstAllProduct falls back to it.
    /// </summary>
    private string _curId = "0";

    #region 产品列表
    [SerializeField] private MatrixList _list;
    [SerializeField] private GameObject _noProdPrompt;
    /// <summary>
    /// Data behind the list; _SetProductInfo indexes it by the item index MatrixList passes.
    /// </summary>
    private List<GoodsListItem> productDataList = new List<GoodsListItem>();
    /// <summary>
    /// Filled by _CacherItemCompoment; _SetProductInfo expects every item it receives to be in here
    /// already, since the indexer throws for unknown keys.
    /// </summary>
    private Dictionary<GameObject, Ipad_Product> _productItemList = new Dictionary<GameObject, Ipad_Product>(); //产品对象
    #endregion

    #region 顶部按钮
    [Header("顶部按钮")]
    [SerializeField] private GameObject _add;
    [SerializeField] private GameObject _favorite;
    [SerializeField] private GameObject _category;
    [SerializeField] private GameObject _search;
    [SerializeField] private UILabel _title;
    [SerializeField] private GameObject _back;
    /// <summary>
    /// Created once, so the same delegate instance is handed to SearchPanel on each search.
    /// </summary>
    private Action<string, Action<bool>> _searchEvent;
    #endregion

    [Header("打开菜单")]
    [SerializeField] private GameObject _openMenu;

    [SerializeField] private DropDownRefresh _refresh;
    [SerializeField] private RefreshPrompt _refreshPrompt;

    private void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Runs on each enable, so the favourites button follows the current login state.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
        if (AppConfig.IsLogined) {
            _FavoriteBtnShow();
        } else {
            _FavoriteBtnHide();
        }
    }

    void Start() {
        // Pull-down refresh calls _RefreshProduct when released.
        _refresh.refreshFinish = _RefreshProduct;
        _AddEvent();
        InstProduct("0");
        StartCoroutine(_ShowHint());
    }

    /// <summary>
    /// Shows the add-product hint 0.12 s after start, only for a logged-in user who has not hidden
    /// the products guide.
    /// </summary>
    private IEnumerator _ShowHint() { //首次进入显示设置提示
        if (LoginInfo.Read().IsHiddenProductsGuide) {
            StopCoroutine("_ShowHint");
            yield return null;
        } else if (!AppConfig.IsLogined) {
            StopCoroutine("_ShowHint");
            yield return null;
        } else {
            yield return new WaitForSeconds(0.12f);
            Ipad_ViewManager.ShowHint(Ipad_ViewName.Prompt_AddProd);
            StopCoroutine("_ShowHint");
        }
    }

    /// <summary>
    /// Remembers id as the current category; the empty-list prompt differs between "0" and any
    /// other id.
    /// </summary>
    public void InstProduct(string id) {
        _curId = id;
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list) => {
            _InstProduct(list, (b) => {
                if (id == "0") {
                    _SetPrompt(b, "您的账号还没有产品哦，点击右上角“+”开始新增吧！");
                } else {
                    _SetPrompt(b, "当前筛选项没有产品，换个筛选项试试吧！");
                }
            });
        }, string.Empty, id);
    }

    /// <summary>
    /// Reloads the current category with no search text; used as the search-cancel action and when
    /// leaving favourites.
    /// </summary>
    private void _InstProduct() {
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list) => {
            _InstProduct(list, (b) => {
                _SetPrompt(b, "当前搜索条件没有产品，换个条件试试吧！");
            });
        }, string.Empty, _curId);
    }

    /// <summary>
    /// Reloads the goods of _curId with an extra true flag; the returned list is not shown here,
    /// only the callback runs, before the loading popup closes.
    /// </summary>
    public void UpdateDataList(Action callback) {
        PopupManager.ShowLoading("正在更新数据");
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list) => {
            if (null != callback) {
                callback();
            }
            PopupManager.CloseLoading("数据更新完成", 0.6f);
        }, string.Empty, _curId, true);
    }

    /// <summary>
    /// Tells SearchPanel whether the search found anything, then shows the results or the empty
    /// prompt.
    /// </summary>
    void _GetSearchProduct(string s, Action<bool> callBack) {
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list) => {
            if (null == list || list.Count < 1) {
                callBack(false);
            } else {
                callBack(true);
            }

            _InstProduct(list, (b) => {
                _SetPrompt(b, "当前搜索条件没有产品，换个条件试试吧！");
            });
        }, s, _curId);
    }

    /// <summary>
    /// hasProd gets true when there is nothing to show, so callers pass it straight to _SetPrompt
    /// as the show flag. Every caller here passes one.
    /// </summary>
    private void _InstProduct(List<GoodsListItem> list, Action<bool> hasProd = null) { //实例化产品
        if (null == list || list.Count < 1) {
            hasProd(true);
        } else {
            hasProd(false);
        }
        productDataList = list;
        // MatrixList gets the item count plus the fill and cache callbacks, then its positions and
        // scroll view are reset to the top.
        _list.SetItemInfo(list.Count, _SetProductInfo, _CacherItemCompoment);
        _list.RestItemPos();
        _list.RestScrollView();
    }

    private void _SetPrompt(bool b, string text) {
        _noProdPrompt.SetActive(b);
        if (b) {
            _noProdPrompt.GetComponent<UILabel>().text = text;
        }
    }

    //产品数据填充
    private void _SetProductInfo(Transform t, int index) {
        //获取组件代理
        Ipad_Product con = _productItemList[t.gameObject];
        // Covers a cached item that had no Ipad_Product component.
        if (null == con) {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        con.InfoSet(productDataList[index]);
    }

    //缓存
    private void _CacherItemCompoment(GameObject g) {
        // Dictionary.Add throws on a duplicate key, so each item GameObject may be cached only
        // once.
        _productItemList.Add(g, g.GetComponent<Ipad_Product>());
    }

    //事件
    private void _AddEvent() {
        // Adding products needs a login, so the button is hidden otherwise.
        if (!AppConfig.IsLogined) {
            _add.SetActive(false);
        } else {
            _add.SetActive(true);
        }
        UIEventListener.Get(_openMenu).onClick += _OnOpenMenu;
        UIEventListener.Get(_add).onClick += _OnAdd;
        UIEventListener.Get(_favorite).onClick += _OnFavorite;
        UIEventListener.Get(_back).onClick += _FavoriteBack;
        UIEventListener.Get(_category).onClick += _OnCategory;
        UIEventListener.Get(_search).onClick += _OnSearch;
    }

    private void _OnAdd(GameObject g) {
        // Checks run in order: not logged in, trial account, child account; only a remaining
        // account type opens AddProduct.
        if (!AppConfig.IsLogined) {
            PopupManager.ShowTitleBtns("注册并购买VIP套餐才可以上传产品哦~", "马上注册", "下次吧", () => {
                Ipad_MainMenuPanel.instance.OnMy();
            });
            return;
        }

        if(ModelManager.OnGetAccountType() == AccountType.Tryout) {
            // Confirming goes to the My view and opens the buy-service page there, hiding this
            // view.
            PopupManager.ShowTitleBtns("购买VIP套餐才可以上传产品哦~", "马上购买", "哦，不了", () => {
                Ipad_ViewManager.Show(Ipad_ViewName.My);
                Ipad_MainMenuPanel.instance.OnMyUI();
                Ipad_MyView.instance.SetUI();
                Ipad_ViewManager.Hide(Ipad_ViewName.ProductView);
                Ipad_MyView.instance.OnBuyService();
                Ipad_MyView.instance.buyService.ClickUI();
            });
            return;
        }

        if(ModelManager.OnGetAccountType() == AccountType.Child) {
            PopupManager.ShowTitleBtn("主账号用户才能上传产品哦！", "知道了");
            return;
        }

        Ipad_ViewManager.Show(Ipad_ViewName.AddProduct);
        Ipad_ViewManager.Hide(Ipad_ViewName.ProductView);
    }

    private void _OnCategory(GameObject g) {
        Ipad_ProdCategoryPanel.instance.Open();
    }

    private void _OnSearch(GameObject g) {
        Ipad_ViewManager.Show(Ipad_ViewName.SearchPanel);
        SearchPanel.instance.Open(SearchHistoryState.Product, "搜索产品", SearchType.Ipad);
        _AddSearchEvent();
        Debug.Log("搜索");
    }

    /// <summary>
    /// Reassigned on each open because SearchPanel holds one search and one cancel action at a
    /// time.
    /// </summary>
    private void _AddSearchEvent() {
        if (null != SearchPanel.instance) {
            if(_searchEvent == null) {
                _searchEvent = _GetSearchProduct;
            }
            SearchPanel.instance.searchEvent = _searchEvent;
            SearchPanel.instance.cancelEvent = _InstProduct;
        }
    }

    private void _OnFavorite(GameObject g) { //收藏
        _OpenFavorite();
        // The title first reads without a count and then gets one when the list arrives, e.g.
        // three favourites gives "收藏夹（3）".
        ModelManager.OnGetGoodsFavourite((list) => { //拿到收藏列表
            _InstProduct(list, (b) => {
                _SetPrompt(b, "您还没有收藏到产品哦，点击产品进入详情点击星号收藏");
            });
            _title.text = "收藏夹（" + list.Count + "）";
        }, false);
    }

    private void _OpenFavorite() {
        _title.text = "收藏夹";
        _FavoriteSwitchState(true);
    }
    //关闭收藏
    private void _FavoriteBack(GameObject g) {
        _title.text = "产品";
        _FavoriteSwitchState(false);
        // Goes back to the category that was shown before favourites.
        _InstProduct();
    }

    /// <summary>
    /// In favourites mode only the back button shows; leaving restores the others, including the
    /// add button.
    /// </summary>
    private void _FavoriteSwitchState(bool isFavorite) { //收藏状态切换
        _back.SetActive(isFavorite);
        _openMenu.SetActive(!isFavorite);
        _favorite.SetActive(!isFavorite);
        _category.SetActive(!isFavorite);
        _search.SetActive(!isFavorite);
        _add.SetActive(!isFavorite);
    }

    private void _FavoriteBtnShow() {
        _favorite.SetActive(true);
    }

    private void _FavoriteBtnHide() {
        _favorite.SetActive(false);
    }

    //打开主菜单
    private void _OnOpenMenu(GameObject g) {
        Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel);
        Ipad_MainMenuPanel.instance.Show();
    }

    /// <summary>
    /// callback receives an action that hides the prompt. Some branches hide it directly and also
    /// pass callback on to _InstAllProduct.
    /// </summary>
    private void _RefreshProduct(Action<Action> callback) {
        _refreshPrompt.Show("正在刷新，请稍后……");
        ModelManager.OnSyncGoods(() => {
            Debug.Log("_curId " + _curId);
            ModelInfo.GetGoodsCategory(AppConfig.IsLogined, (kv) => {
                 if (kv.Key) {
                    List<GoodsCategoryItem> list = kv.Value.list;
                    // The fallback to all products happens on the last item when no id matched,
                    // or before the loop when the category list is empty.
                    if (list.Count < 1) {
                        _InstAllProduct(callback);
                    }
                    for (int i = 0, length = list.Count; i < length; i++) {
                        // The category is matched with Ipad_ProdCategory.curId, but goods are then
                        // requested with _curId.
                        if (list[i].id == Ipad_ProdCategory.curId) {
                            Debug.Log("last " + Ipad_ProdCategory.curId);
                            ModelManager.OnGetGoodsList(AppConfig.IsLogined, (goodList) => {
                                Debug.Log(_curId + "  22 = " + goodList.Count);
                                // A matched category with no goods falls back to all products and
                                // the first tab.
                                if (null != goodList && goodList.Count > 0) {
                                    _InstProduct(goodList, (b) => { //实例化产品
                                        _SetPrompt(b, "还是没有产品哦，换个条件试试~\n或到“设置”里面同步数据再看看。");
                                    });
                                    Ipad_ProdCategoryPanel.instance.RefreshCurIdCategory(); //刷新数量
                                    _refreshPrompt.SetText = "刷新完成！";
                                    if (null != callback) {
                                        callback(() => {
                                            _refreshPrompt.Hide();
                                        });
                                    }
                                } else {
                                    _InstAllProduct(callback);
                                    _refreshPrompt.SetText = "刷新完成！";
                                    _refreshPrompt.Hide();
                                }
                            }, string.Empty, _curId);
                            break;
                        }
                        else if (i == length - 1) {
                            Debug.Log("all");
                            _InstAllProduct(callback);
                            _refreshPrompt.SetText = "刷新完成！";
                            _refreshPrompt.Hide();
                        }
                    }
                 } else {
                    // On failure the error text is set inside the action, so it shows only when
                    // the refresh control calls it.
                    if (null != callback) {
                        callback(() => {
                            _refreshPrompt.SetText = "刷新失败，请检查您的网络！";
                            _refreshPrompt.Hide();
                        });
                    }
                 }
            }, false);
        });
    }

    /// <summary>
    /// Same sync and category matching as _RefreshProduct, without the refresh prompt; fallbacks
    /// use InstProduct("0"), and a failed category load shows errmsg in a popup.
    /// </summary>
    public void RefreshList() {
        ModelManager.OnSyncGoods(() => {
            Debug.Log("_curId " + _curId);
            ModelInfo.GetGoodsCategory(AppConfig.IsLogined, (kv) => {
                if (kv.Key) {
                    List<GoodsCategoryItem> list = kv.Value.list;
                    if (list.Count < 1) {
                        InstProduct("0");
                    }
                    for (int i = 0, length = list.Count; i < length; i++) {
                        if (list[i].id == Ipad_ProdCategory.curId) {
                            Debug.Log("last " + Ipad_ProdCategory.curId);
                            ModelManager.OnGetGoodsList(AppConfig.IsLogined, (goodList) => {
                                Debug.Log(_curId + "  22 = " + goodList.Count);
                                if (null != goodList && goodList.Count > 0) {
                                    _InstProduct(goodList, (b) => { //实例化产品
                                        _SetPrompt(b, "当前搜索条件没有产品，换个条件试试吧！");
                                    });
                                    Ipad_ProdCategoryPanel.instance.RefreshCurIdCategory(); //刷新数量
                                } else {
                                    InstProduct("0");
                                }
                            }, string.Empty, _curId);
                            break;
                        } else if (i == length - 1) {
                            Debug.Log("all");
                            InstProduct("0");
                        }
                    }
                } else {
                    PopupManager.Prompt(kv.Value.errmsg);
                }
            }, false);
        });
    }

    /// <summary>
    /// Loads category "0" and resets the tabs to the first one, so an empty category does not leave
    /// the user on a blank tab. _curId is reset to "0" here.
    /// </summary>
    private void _InstAllProduct(Action<Action> callback) { //防使用分类后，分类没数据立马返回“全部”选项卡
        Debug.Log("刷新全部产品");
        _curId = "0";
        // The category tabs are reset before the request, so the first tab is active when the
        // goods arrive.
        Ipad_ProdCategoryPanel.instance.FirstCategoryState();

        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (all) => {
            _InstProduct(all, (b) => { //实例化产品
                _SetPrompt(b, "还是没有产品哦，到设置里同步数据或联系官方人员看看！");
            });
            _refreshPrompt.SetText = "刷新完成！";
            if (null != callback) {
                callback(() => {
                    _refreshPrompt.Hide();
                });
            }
        }, string.Empty, "0");
    }
}
