/*
 * Shows one goods item in a product grid: its name, a 512 picture and an order-car tag, and
 * clicking it opens the details view. Every live item registers in a shared static list, so static
 * methods can recolor, show, hide or re-request images for all items at once. InfoSet fills an
 * item from a GoodsListItem model. Its asynchronous picture callbacks compare the model they
 * started with against the current _model and drop results for a model the item no longer shows.
 * Static _last and _lastId keep a single selection marker across items, and OnClick sets curItem,
 * which ProductDetails later recolors.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class Product : MonoBehaviour
{   
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private GameObject _select;
    [SerializeField]
    private UISprite _tag;

    /// <summary>
    /// Cached GameObject of _tag, filled on first use by the _tagObj getter.
    /// </summary>
    private GameObject _mTagObj;
    private GameObject _tagObj
    {
        get
        {
            if(null == _mTagObj)
            {
                _mTagObj = _tag.gameObject;
            }

            return _mTagObj;
        }
    }

    /// <summary>
    /// Item whose selection marker is on; _Select turns that marker off before marking a new item.
    /// </summary>
    private static Product _last;

    private GoodsListItem _model;

    /// <summary>
    /// Every Product that has run Start; the static loops walk it in insertion order.
    /// </summary>
    private static List<Product> _productList = new List<Product>();

    /// <summary>
    /// Id of the last clicked model; InfoSet compares against it to turn the marker back on for
    /// whichever item is given that model again.
    /// </summary>
    private static string _lastId = string.Empty;

    /// <summary>
    /// True once a real picture was set for the current model; RefreshImage skips items where it is
    /// true.
    /// </summary>
    private bool _isLoadedImage;

    public static Product curItem = null;

    /// <summary>
    /// Tracks tag visibility for ShowOrderCar and HideOrderCar, so each one only toggles items that
    /// are in the other state.
    /// </summary>
    private bool _isShowOrderCar = true;

    private void Start()
    {
        _productList.Add(this);

        UIEventListener.Get(_tagObj).onClick += _AddToOrderCar;
    }

    private void OnDestroy()
    {
        // Destroying any one item clears the whole shared list and the selection state, not just
        // this item's entry.
        _productList.Clear();
        _last = null;
        _lastId = string.Empty;
        curItem = null;
    }

    private void OnClick ()
    {
        curItem = this;
        _lastId = _model.id;

        _Select();

        ViewManager.ShowVertical(ViewName.ProductDetails, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.ProductView);

        ProductDetails.instance.InfoSet(_model, _image.mainTexture);
    }

    public void InfoSet(GoodsListItem model)
    {
        _model = model;

        // The marker follows the model id, not the item: an item given the last clicked id becomes
        // _last again, and any other item has its marker cleared.
        if(model != null && model.id == _lastId)
        {
            _select.SetActive(true);
            _last = this;
        }   
        else
        {
            _Rest();
        }


        // A null model shows the gray placeholder at 420 by 420 with an empty name and skips all
        // picture loading.
        if(model == null)
        {
            _image.mainTexture = UIManager.defauleGray;
            _image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            _image.width = 420;
            _image.height = 420;
            _SetName(string.Empty);
            _SetTag();
            return;
        }

        _SetTag();

        _SetName(model.name);

        // Reset so that RefreshImage keeps retrying this item until a picture for the new model
        // has been set.
        _isLoadedImage = false;

        model.IfCached((isCache) =>
        {
            if (isCache)
            {
                model.GetLocalPicture((tex) => 
                {
                    // The item may have received another model while loading; a result for the old
                    // model is dropped here.
                    if (_model != model)
                    {
                        return;
                    }

                    if (null != tex)
                    {
                       _SetImage(tex);
                        _isLoadedImage = true;
                    }
                    else
                    {
                       _isLoadedImage = false;
                    }
                });

            }
            else
            {
                // While the scroll view has moved more than 50 either way, no download starts and
                // the placeholder is shown. For example, y = 80 shows gray and y = 30 fetches the
                // 512 picture. Because _isLoadedImage stays false, RefreshImage can fetch the
                // picture later.
                if(ProductView.instance.prodList.ScrollView.moveValue.y > 50 || ProductView.instance.prodList.ScrollView.moveValue.y < -50)
                {
                    _image.mainTexture = UIManager.defauleGray;
                    _image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                    _image.width = 420;
                    _image.height = 420;
                    _isLoadedImage = false;
                    return;
                }
                model.GetPicture_512((tex) =>
                {
                    if (_model != model)
                    {
                        return;
                    }
                    _isLoadedImage = true;
                    _SetImage(tex);
                });
            }
        });
    }
    public static void RefreshImage() {
        // Stops at the first item without a model, so items after it in the list are not
        // refreshed.
        for (int i = 0, len = _productList.Count; i < len; i++)
        {
            if(null == _productList[i]._model)
            {
                break;
            }
            _productList[i]._SetImage();
        }
    }
    /// <summary>
    /// Fetches the 512 picture only for an item that has a model and no loaded picture yet.
    /// </summary>
    private void _SetImage()
    {

        if(_model == null)
        {
            return;
        }
        if(_isLoadedImage)
        {
            return;
        }
        GoodsListItem model = _model;
        model.GetPicture_512((tex) =>
        {
            if (_model != model)
            {
                return;
            }
            _isLoadedImage = true;
            _SetImage(tex);
        });
    }

    private void _SetImage(Texture2D tex)
    {

        // A missing texture, or one exactly 8 pixels wide, gets the gray placeholder and leaves
        // the widget size as it was.
        if(null == tex || tex.width == 8)
        {
            _image.mainTexture = UIManager.defauleGray;
            return;
        }
        _image.mainTexture = tex;

        _image.SetSize(420);
    }

    private void _SetName(string s)
    {
        _name.text = s;
    }

    private void _Select()
    {
        if(_last != null)
        {
            _last._Rest();
        }

        _select.SetActive(true);
        _last = this;
    }

    private void _Rest()
    {
        _select.SetActive(false);
    }

    #region 订购车

    /// <summary>
    /// The tag takes the Select color when the model is already in the order car and Color47
    /// otherwise; a null model gives Color47.
    /// </summary>
    private void _SetTag()
    {
        if(_model != null && _model.CheckSelectInOrderCar())
        {
            _tag.color = UIManager.Select;
        }
        else {
            _tag.color = UIManager.Color47;
        }
    }

    /// <summary>
    /// 登录切换订购车
    /// </summary>
    public static void SwitchOederCar()
    {
        // Sets tag visibility from the login state but leaves _isShowOrderCar unchanged.
        for (int i = 0,len = _productList.Count; i < len; i++)
        {
            if(AppConfig.IsLogined)
            {
                _productList[i]._tagObj.SetActive(true);
            }
            else
            {
                _productList[i]._tagObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示订购车标签
    /// </summary>
    public static void ShowOrderCar()
    {
        for (int i = 0,len = _productList.Count; i < len; i++)
        {
            if(_productList[i]._isShowOrderCar)
            {
                continue;
            }
            _productList[i]._tagObj.SetActive(true);
            _productList[i]._isShowOrderCar = true;
        }
    }

    /// <summary>
    /// 隐藏订购车标签
    /// </summary>
    public static void HideOrderCar()
    {
        for (int i = 0,len = _productList.Count; i < len; i++)
        {
            if(!_productList[i]._isShowOrderCar)
            {
                continue;
            }
            _productList[i]._tagObj.SetActive(false);
            _productList[i]._isShowOrderCar = false;
        }
    }

    private void _AddToOrderCar(GameObject g)
    {
        // A logged-out user gets a login prompt. Its confirm action hides the product and exchange
        // views, and the back and success callbacks set on My_Login decide which views come back.
        if(!AppConfig.IsLogined)
        {
            PopupManager.ShowTitleBtns("请登录账号，如果没有账号\n还可以免费申请哦！", "确定", "取消", () =>
            {
                ViewManager.ShowVertical(ViewName.My_Login, UIManager.ScreenWidthRadio);
                
                ViewManager.Hide(ViewName.ProductView);
                ViewManager.Hide(ViewName.ViewExchange);
                My_Login.backAction = () =>
                {
                    ViewManager.ShowVertical(ViewName.ProductView, 1.0f);
                    ViewManager.ShowVertical(ViewName.ViewExchange, 1.0f);
                    ViewManager.Delete(ViewName.My_Login);
                };
                My_Login.loginSuccessBackView = ViewName.My;
                My_Login.loginSuccessAction = () =>
                {
                    ViewManager.ShowVertical(ViewName.My, 1.0f);
                    ViewManager.ShowVertical(ViewName.ViewExchange, 1.0f);
                    ViewManager.Delete(ViewName.My_Login);
                    My.instance.SetUIVsInfo(true, false);
                    ViewExchangeView.instance.my.Click();
                };

            });
            return;
        }
        // Nothing happens for a model that is already in the order car.
        if(_model.CheckSelectInOrderCar())
        {
            return;
        }
        // The tag is colored before the add request is sent; the completion callback is empty.
        _tag.color = UIManager.Select;
        _model.AddToOrderCar(true, () => 
        {

        });
    }

    /// <summary>
    /// Needs a non-null _model, unlike RefreshOrderColor, which skips items that have none.
    /// </summary>
    public void SetOrderColor() {
        if (_model.CheckSelectInOrderCar())
        {
            _tag.color = UIManager.Select;
        }
        else
        {
            _tag.color = UIManager.Color47;
        }
    }

    public static void RefreshOrderColor() {
        for (int i = 0; i < _productList.Count; i++)
        {
            if(_productList[i]._model != null) {
                if (_productList[i]._model.CheckSelectInOrderCar()) {
                    _productList[i]._tag.color = UIManager.Select;
                } else {
                    _productList[i]._tag.color = UIManager.Color47;
                }
            }
        }
    }
    #endregion
}
