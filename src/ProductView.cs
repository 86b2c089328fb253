/*
 * Runs the product list screen. It loads goods through ModelManager for the current category id
 * and an optional search term, and fills the MatrixList through cached Product components. A
 * favourites mode swaps the buttons, the title and the search and cancel delegates that are handed
 * to SearchPanel. Pull-to-refresh syncs goods, then reloads favourites or the current category,
 * falling back to category "0". Adding to the order car plays a fly-to animation overlay. _curId,
 * _searchValue and productDataList are shared by all the loaders, so a fetch always uses whatever
 * those fields hold when it is made.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;
using System;

public class ProductView : BaseMonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no view is alive.
    /// </summary>
    public static ProductView instance;
    /// <summary>
    /// Every list reload and server search uses this category id. InstProduct(string) replaces it,
    /// and _GetAllProduct and _InstAllProduct reset it to "0".
    /// </summary>
    private string _curId = "0";

    [Header("顶部按钮")]
    [SerializeField]
    GameObject                                      _addProduct;
    [SerializeField]
    GameObject                                      _filtrate;
    [SerializeField]
    GameObject                                      _search;
    [SerializeField]
    GameObject                                      _favorite;
    [SerializeField]
    UILabel                                         _title;
    [SerializeField]
    GameObject                                      _back;
    [SerializeField]
    DropDownRefresh                                 _refresh;
    [SerializeField]
    MatrixList                                      _productList;
    [SerializeField]
    GameObject                                      _reminder;
    /// <summary>
    /// 需要搜索的 Event
    /// </summary>
    Action<string,Action<bool>>                           _searchEvent;
    /// <summary>
    /// 取消搜索 自动刷新当前的页数
    /// </summary>
    Action                                          _cancelEvent;
    /// <summary>
    /// True while favourites mode is shown; OnEnable reads it to keep the favourite button hidden.
    /// </summary>
    bool                                            _isOpenFavourite;
    /// <summary>
    /// Set by the favourite and back buttons; _RefreshProduct uses it to choose between reloading
    /// favourites and reloading categories.
    /// </summary>
    bool                                            _isFavorite;

    [Header("加入订购车，图片移动效果")]
    [SerializeField]
    UITexture                                       _moveImage;
    [SerializeField]
    TweenPosition                                   _tweenPos;
    [SerializeField]
    TweenScale                                      _tweenSca;
    [SerializeField]
    GameObject                                      _mMoveImagePanel;
    Transform                                       _mMoveImageTrans;
    /// <summary>
    /// Lets _CloseMoveImage act only after an animation that AddToOrderCar started.
    /// </summary>
    bool                                            _isAddToOrderCar;
    [SerializeField]
    RefreshPrompt   _refreshPrompt;
    [SerializeField]
    GameObject      _hint;
    [Header("提示文字")]
    [SerializeField]
    UILabel         _hintText;
    [SerializeField]
    UILabel         _leftTag;
    [SerializeField]
    UILabel         _rightTag;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The condition reduces to logged in and not in favourites mode; only then is the
        // favourite button shown.
        if (AppConfig.IsLogined && !(AppConfig.IsLogined && _isOpenFavourite))
        {
            _favorite.SetActive(true);
        }
        else
        {
            _favorite.SetActive(false);
        }
        UIManager.SetFPS(60);
    }

    void Start()
    {
        // Offsets the list panel's bottom anchor by UIManager.BottomSpace, cast to int. It runs
        // once in Start, so re-enabling the view does not add the offset again.
        _productList.Panel.bottomAnchor.absolute += (int)UIManager.BottomSpace;
        // When the position tween ends, _CloseMoveImage hides the overlay.
        EventDelegate.Add(_tweenPos.onFinished,_CloseMoveImage);
        UIEventListener.Get(_addProduct).onClick += _OnAddProduct;
        UIEventListener.Get(_filtrate).onClick += _OnFiltrate;
        UIEventListener.Get(_search).onClick   += _OnSearch;
        // Product images are refreshed only once scrolling stops.
        _productList.ScrollView.onStoppedMoving += _RefreshProductListImage;
        _refresh.refreshFinish = _RefreshProduct;
        _GetAllProduct();
        _AddFavoriteEvent();
        _AddSwitchOrderCarEvent();
        // Default delegates for normal mode. The favourites methods swap them, and _AddSearchEvent
        // gives the current pair to SearchPanel.
        _searchEvent = _GetSearchProduct;
        _cancelEvent = _InstProduct;
    }

    public MatrixList prodList { get { return _productList; } }

    /// <summary>
    /// Stores the id first, so later searches and reloads stay in this category. It then fetches
    /// that category with an empty search term and update false.
    /// </summary>
    public void InstProduct(string id)
    {
        _curId = id;
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list) =>
        {
            _InstProduct(list);
        }, "", id,false);
    }

    /// <summary>
    /// Reloads only while a search term is set. The reload clears the term, so a second call with
    /// no search in between does nothing.
    /// </summary>
    public void InstProduct(bool update = false)
    {
        if (!string.IsNullOrEmpty(_searchValue))
        {
            _InstProduct(update);
        }
    }

    /// <summary>
    /// Always fetches with update true, whatever the search state.
    /// </summary>
    public void RefreshProduct()
    {
        _InstProduct(true);
    }

    void _RefreshProductListImage()
    {
        Product.RefreshImage();
    }

    /// <summary>
    /// Parameterless form, so it can be assigned to the Action _cancelEvent.
    /// </summary>
    void _InstProduct()
    {
        _InstProduct(false);
    }

    /// <summary>
    /// Fetches _curId with no search term, and clears _searchValue after the list is shown, which
    /// marks the search as ended.
    /// </summary>
    void _InstProduct(bool update = false)
    {
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, list =>
        {
            _InstProduct(list);
            _searchValue = "";
        }, "", _curId,update);
    }

    /// <summary>
    /// Shows category "0" and, when the result is null or empty, pops up a prompt to start
    /// uploading.
    /// </summary>
    void _GetAllProduct()
    {
        _curId = "0";
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, list =>
        {
            _InstProduct(list);
            if (list == null || list.Count < 1)
            {
                PopupManager.ShowTitleBtn(
                    "您的账号还没有产品哦，点击按钮“+”开始上传你的产品分类吧"
                    , "好的", null);
            }
        }, "", "0");
    }

    /// <summary>
    /// Written by _GetSearchProduct and cleared by _InstProduct(bool); InstProduct(bool) uses it as
    /// its guard.
    /// </summary>
    string _searchValue = string.Empty;

    /// <summary>
    /// Server-side search inside _curId. callBack gets false for a null or empty result and true
    /// otherwise, before the list is drawn.
    /// </summary>
    void _GetSearchProduct(string s, Action<bool> callBack)
    {
        _searchValue = s;
        ModelManager.OnGetGoodsList(AppConfig.IsLogined,(list) =>
        {
            if (list == null || list.Count < 1)
            {
                callBack(false);
            }
            else
            {
                callBack(true);
            }
            _InstProduct(list);
        },s,_curId);
    }

    /// <summary>
    /// The data is replaced before SetItemInfo because the fill callback indexes productDataList.
    /// The reminder shows when there are zero items. Item positions, the list transform and the
    /// scroll view are then reset in that order.
    /// </summary>
    void _InstProduct(List<GoodsListItem> list)
    {
        productDataList = list;
        _reminder.SetActive(list.Count < 1);
        _productList.SetItemInfo(list.Count, _SetProductInfo, _CacherItemCompoment);
        _productList.RestItemPos();
        _productList.RestListTrans();
        _productList.RestScrollView();
    }
    List<GoodsListItem> productDataList = new List<GoodsListItem>();
    public string SetHintText
    {
        set
        {
            // After the text changes, both tag labels re-anchor to the label's new size.
            _hintText.text = value;
            _leftTag .ResetAnchors();
            _rightTag .ResetAnchors();
        }
    }
    /// <summary>
    /// Maps each list item GameObject to its Product component, filled by _CacherItemCompoment so
    /// that fills skip GetComponent.
    /// </summary>
    Dictionary<GameObject, Product> _productItemList = new Dictionary<GameObject, Product>();

    /// <summary>
    /// MatrixList fill callback: it fills the cached Product with the item at index. If the cached
    /// component is null it logs an error and returns.
    /// </summary>
    void _SetProductInfo(Transform t, int index)
    {
        Product itemInfo = _productItemList[t.gameObject];
        if (itemInfo == null)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        itemInfo.InfoSet(productDataList[index]);
    }

    void _CacherItemCompoment(GameObject g)
    {
        // Dictionary.Add throws on a duplicate key, so each item GameObject may be cached once
        // only.
        _productItemList.Add(g, g.GetComponent<Product>());
    }

    void _OnAddProduct(GameObject g)
    {
        // Gates uploading by account. A visitor who is not logged in is sent to register through
        // the exchange view's my button. A trial account is offered a package, with this view
        // hidden and reopened by the package view's back event. A child account only gets a
        // notice. Any other account opens AddProduct and hides this view and the exchange view.
        if (!AppConfig.IsLogined)
        {
            PopupManager.ShowTitleBtns("注册并购买VIP套餐才可以上传产品哦~", "马上注册", "下次吧", () =>
            {
                ViewExchangeView.instance.my.Click();
            });
        }
        else if(ModelManager.OnGetAccountType() == AccountType.Tryout)
        {
            PopupManager.ShowTitleBtns("购买VIP套餐才可以上传产品哦~", "马上购买", "哦，不了", () =>
            {
                ViewManager.ShowVertical(ViewName.My_BuyPackage, UIManager.ScreenWidthRadio);
                ViewManager.Hide(ViewName.ProductView);
                BuyPackage.instance.backEvent = () =>
                {
                    ViewManager.ShowVertical(ViewName.ProductView, 1f);
                };
            });
        }
        else if (AccountType.Child == ModelManager.OnGetAccountType())//子账号不可以上传
        {
            PopupManager.ShowTitleBtn("主账号用户才能上传产品哦！", "知道了", null);
        }
        else
        {
            ViewManager.ShowVertical(ViewName.AddProduct);
            ViewManager.Hide(ViewName.ProductView);
            ViewManager.Hide(ViewName.ViewExchange);
        }
    }

    void _OnFiltrate(GameObject g)
    {
        ProductFiltratePanel.instance.Open();
    }

    void _OnSearch(GameObject g)
    {
        // The delegates are bound after Open on every click, so a mode switched since the last
        // search takes effect.
        ViewManager.ShowVertical(ViewName.SearchPanel, UIManager.ScreenWidthRadio);
        SearchPanel.instance.Open(SearchHistoryState.Product, "搜索产品", SearchType.Phone);
        _AddSearchEvent();
        Debug.Log("搜索");
    }

    void _AddSearchEvent()
    {
        // Null delegates fall back to the normal-mode pair. Nothing is bound when no SearchPanel
        // instance exists.
        if (null != SearchPanel.instance)
        {
            if (_searchEvent == null)
            {
                _searchEvent = _GetSearchProduct;
            }
            if (_cancelEvent == null)
            {
                _cancelEvent = _InstProduct;
            }
            SearchPanel.instance.searchEvent = _searchEvent;
            SearchPanel.instance.cancelEvent = _cancelEvent;
        }
    }

    //产品收藏

    void _AddFavoriteEvent()
    {
        UIEventListener.Get(_favorite).onClick += _OnFavorite;
        UIEventListener.Get(_back).onClick += _OnBack;
    }
    void _OnFavorite(GameObject g)
    {
        // Enters favourites mode, then loads the favourites and puts the count in the title, e.g.
        // 3 items gives "收藏夹（3）".
        _OpenFavorite();
        _isFavorite = true;
        ModelManager.OnGetGoodsFavourite(list =>
        {
            _InstProduct(list);
            _title.text = "收藏夹（" + list.Count + "）";
        },false);
    }

    void _OnBack(GameObject g)
    {
        // _CloseFavorite also reloads the current category.
        _CloseFavorite();
        _isFavorite = false;
    }

    void _OpenFavorite()
    {
        // Hides the add, favourite and filter buttons and shows back. Search becomes a local
        // filter over favourites, and cancel reloads all favourites with a fresh count.
        _isOpenFavourite = true;
        _back.SetActive(true);
        _addProduct.SetActive(false);
        _favorite.SetActive(false);
        _filtrate.SetActive(false);
        _title.text = "收藏夹";
        _searchEvent = _GetFavoriteSearchProd;
        _cancelEvent = () =>
        {
            ModelManager.OnGetGoodsFavourite(list =>
            {
                _InstProduct(list);
                _title.text = "收藏夹（" + list.Count + "）";
            },false);
        };
    }

    void _CloseFavorite()
    {
        // Undoes _OpenFavorite, restores the normal delegates and reloads _curId.
        _isOpenFavourite = false;
        _back.SetActive(false);
        _addProduct.SetActive(true);
        _favorite.SetActive(true);
        _filtrate.SetActive(true);
        _title.text = "产品";
        _searchEvent = _GetSearchProduct;
        _cancelEvent = _InstProduct;
        _InstProduct();
    }

    void _GetFavoriteSearchProd(string s,Action<bool> callBack)
    {
        // Favourites are filtered on the client: only items whose name contains s are kept, using
        // case-sensitive String.Contains. callBack reports whether any matched, then the title
        // count and the list update.
        ModelManager.OnGetGoodsFavourite(list =>
        {
            list = list.FindAll(item => item.name.Contains(s));
            if(list == null || list.Count < 1)
            {
                callBack(false);
            }
            else
            {
                callBack(true);
            }
            _title.text = "收藏夹（" + list.Count + "）";
            _InstProduct(list);
        },false);
    }

    

    // 添加到订购车 动画

    Transform _moveImageTrans
    {
        get
        {
            // The image transform is cached on first use.
            if (null == _mMoveImageTrans)
            {
                _mMoveImageTrans = _moveImage.transform;
            }
            return _mMoveImageTrans;
        }
    }

    public void AddToOrderCar(Texture tex, Transform prod, int width, int height)
    {
        // Shows the overlay with the given texture and size, restarts the scale tween at scale
        // one, and tweens the position from the product's spot to the fixed point (216, -907). The
        // handler added in Start closes the overlay when the position tween finishes.
        _isAddToOrderCar = true;
        _mMoveImagePanel.SetActive(true);
        _moveImage.mainTexture = tex;
        _moveImage.width = width;
        _moveImage.height = height;
        _moveImageTrans.localScale = Vector3.one;
        _tweenSca.ResetToBeginning();
        _tweenSca.Play(true);
        _tweenPos.ResetToBeginning();
        // Converting the product's world position into the overlay's local space makes the image
        // start over the product wherever that product sits in the hierarchy.
        Vector3 formTrans = _mMoveImagePanel.transform.InverseTransformPoint(prod.position);
        _moveImageTrans.localPosition = formTrans;
        _tweenPos.from = formTrans;
        _tweenPos.to = new Vector3(216, -907f, 0);
        _tweenPos.Play(true);
    }

    void _CloseMoveImage()
    {
        if (_isAddToOrderCar)
        {
            _mMoveImagePanel.SetActive(false);
            _isAddToOrderCar = false;
        }
    }

    /// <summary>
    /// 刷新按钮事件
    /// </summary>
    void _RefreshProduct(Action<Action> callback)
    {
        // Shows the prompt and hides the hint, then syncs goods. callback, when given, receives an
        // action that hides the prompt and restores the hint, so the refresh widget decides when
        // that runs.
        _refreshPrompt.Show("正在刷新，请稍后……");
        _hint.SetActive(false);
        ModelManager.OnSyncGoods(() =>
        {
            if (_isFavorite)
            {
                ModelManager.OnGetGoodsFavourite(list =>
                {
                    _InstProduct(list);
                    _refreshPrompt.SetText = "刷新完成！";
                    if (callback != null)
                    {
                        callback(() =>
                        {
                            _refreshPrompt.Hide();
                            _hint.SetActive(true);
                        });
                    }
                    
                }, false);
            }
            else
            {
                ModelInfo.GetGoodsCategory(AppConfig.IsLogined, (kv) =>
                {
                    // A failed request shows a failure text. An empty category list just hides the
                    // prompt. Otherwise the loop below looks for Category.lastId.
                    if (kv.Key)//判断是否请求成功
                    {
                        List<GoodsCategoryItem> curinfo = kv.Value.list;//获取到得目录信息
                        if (null == curinfo || curinfo.Count < 1)//判断上传到服务器的目录信息是否为0
                        {
                            _refreshPrompt.Hide();
                            _hint.SetActive(true);
                            return;
                        }
                        int _maxCount = curinfo.Count;
                        for (int i = 0; i < _maxCount; i++)
                        {
                            // On a match, _curId is reloaded and the loop breaks. If that list
                            // comes back empty, _InstAllProduct runs and the reminder shows. With
                            // 3 categories and no match, the fallback runs at i == 2.
                            if (curinfo[i].id == Category.lastId)//判断当前所在的目录id是否存在上传到服务器数据中
                            {
                                ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list) =>
                                {
                                    if (null != list && list.Count > 0)
                                    {
                                        _InstProduct(list);
                                        ProductFiltratePanel.instance.RefreshCurIdCategory();
                                        _refreshPrompt.SetText = "刷新完成！";
                                        if (callback != null)
                                        {
                                            callback(() =>
                                            {
                                                _refreshPrompt.Hide();
                                                _hint.SetActive(true);
                                            });
                                        }
                                        else
                                        {
                                            _refreshPrompt.Hide();
                                            _hint.SetActive(true);
                                        }
                                    }
                                    else
                                    {
                                        _InstAllProduct(callback);
                                        _refreshPrompt.Hide();
                                        _hint.SetActive(true);
                                        _reminder.SetActive(true);
                                    }
                                }, "", _curId,false);
                                break;
                            }
                            else if (i == _maxCount - 1)//如果上传到服务器的产品中没有当前目录的id
                            {
                                _InstAllProduct(callback);
                            }
                            _refreshPrompt.Hide();
                            _hint.SetActive(true);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback(() =>
                            {
                                _refreshPrompt.SetText = "刷新失败，请检查您的网络！";
                                _refreshPrompt.Hide();
                                _hint.SetActive(true);
                            });
                        }
                        else
                        {
                            _refreshPrompt.SetText = "刷新失败，请检查您的网络！";
                            _refreshPrompt.Hide();
                            _hint.SetActive(true);
                        }
                    }
                }, false);
            }
        });
    }
    void _InstAllProduct(Action<Action> callback)
    {
        _curId = "0";
        ProductFiltratePanel.instance.FirstCategoryState();
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (all) =>
        {
            _InstProduct(all);
            _refreshPrompt.SetText = "刷新完成！";
            if (callback != null)
            {
                callback(() =>
                {
                    _refreshPrompt.Hide();
                    _hint.SetActive(true);
                });
            }
        }, "", "0",true);
    }

    void _AddSwitchOrderCarEvent()
    {
    }

    void _HideOrder(UIPanel p)
    {
        float move = _productList.ScrollView.moveValue.y;

        if (move >= 15 || move <= -15)
        {
            Product.HideOrderCar();
        }
        else if (move >= -2.5f && move <= 2.5f)
        {
            Product.ShowOrderCar();
        }
    }

    void _ShowOrder()
    {
        Product.ShowOrderCar();
    }
}
