/*
 * Fills and drives the product details view for one GoodsListItem: picture, name, type, size,
 * category and price, plus download, order car, favorite, share and a full-size preview. A Product
 * item calls InfoSet through the static instance after showing this view. InfoSet stores the model
 * that every button handler and the delayed effect-image setup then read. The order-car and
 * favorite buttons are wired only if the user is logged in when Start runs; otherwise they are
 * hidden and download takes their place. Share panel visibility depends on two tweens and the
 * _isOpenShare flag, and the panel is deactivated only after the closing tween finishes.
 */
using UnityEngine;
using com.sytelor;

public class ProductDetails : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; Product.OnClick reaches the current view through it.
    /// </summary>
    public static ProductDetails instance;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _share;
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _tyle;
    [SerializeField]
    private UISprite _download;
    [SerializeField]
    private UISprite _addOrderCar;
    [SerializeField]
    private UISprite _favorite;
    [SerializeField]
    private UILabel _size;
    [SerializeField]
    private UILabel _category;
    [SerializeField]
    private UILabel _price;

    private GoodsListItem _model;
    public GoodsListItem Model { get { return _model; } }

    [SerializeField]
    private UISprite _imageBg;
    [SerializeField]
    private UISprite _imageBg2;

    /// <summary>
    /// Local favorite state: _GetFavoriteState fills it from the server list and _OnFavorite flips
    /// it.
    /// </summary>
    private bool _isFavorite;

    #region 分享面板
    [Header("分享面板")]
    [SerializeField]
    private GameObject _panel;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private TweenAlpha _tweenA;
    [SerializeField]
    private GameObject _wechat;
    [SerializeField]
    private GameObject _qq;
    [SerializeField]
    private GameObject _bg;
    [SerializeField]
    private GameObject _cancelShare;

    /// <summary>
    /// True from opening until a close click; _CloseSharePanel reads it when the alpha tween
    /// finishes.
    /// </summary>
    private bool _isOpenShare;

    #endregion

    /// <summary>
    /// Slots for case images; _SetEffect fills the first N slots and closes the rest.
    /// </summary>
    [SerializeField]
    private ProdEffectImage[] _effectList;


    private void Awake()
    {
        instance = this;

    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Start ()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_image.gameObject).onClick += _OnOpenBigImage;

        UIEventListener.Get(_share).onClick += _OnShare;
        UIEventListener.Get(_download.gameObject).onClick += _OnDownload;
        
        // Login state is read only here, so the button wiring stays as set for as long as this
        // view exists.
        if(AppConfig.IsLogined)
        {
            UIEventListener.Get(_addOrderCar.gameObject).onClick += _OnAddOrderCar;
            UIEventListener.Get(_favorite.gameObject).onClick += _OnFavorite;
        }
        else
        {
            // Download takes the order-car slot, then _SetDownloadPos moves it to x = 0 one second
            // later while keeping its y.
            _download.transform.localPosition = _addOrderCar.transform.localPosition;
            
            _addOrderCar.gameObject.SetActive(false);
            _favorite.gameObject.SetActive(false);

            Invoke("_SetDownloadPos", 1.0f);
        }

        _AddEvent();

        _GetEffectImage();
        // Runs 0.1 s after Start to make both backgrounds square and re-anchor the widgets that
        // depend on them.
        Invoke("_SetAnchor", 0.1f);
    }

    public void InfoSet(GoodsListItem model ,Texture image)
    {
        // The passed texture shows at 800 right away. When the 1024 picture arrives it replaces it
        // at size 810; a null result keeps the first image.
        _image.SetImage(image,800);

        _model = model;

        _name.text = model.name;

        model.GetGoodsUseName((str) =>
        {
            _tyle.text = str;
        });

        _size.text = model.size;
        _price.text = model.price;

        model.GetGoodsTypeName(AppConfig.IsLogined, (str) =>
        {
            _category.text = str;
            
        });

        model.GetPicture_1024((tex) =>
        {
            if(null == tex)
            {
                return;
            }
            _image.mainTexture = tex;
            _image.SetSize(810);          
        });

        // Order-car and favorite state are looked up only for logged-in users, matching the
        // buttons that Start hides otherwise.
        if(!AppConfig.IsLogined)
        {
            return;
        }

        _OrderCarState();

        _GetFavoriteState();
    }

    private void _SetAnchor()
    {
        // Copying width into height makes the background square, and re-anchoring lets the
        // dependent widgets follow the new size.
        _imageBg.height = _imageBg.width;
        _image.ResetAnchors();

        _imageBg2.height = _imageBg2.width;
        _imageBg2.ResetAnchors();

        _name.ResetAnchors();
        _tyle.ResetAnchors();
        _download.ResetAnchors();
        _addOrderCar.ResetAnchors();
        _favorite.ResetAnchors();
    }

    private void _SetDownloadPos()
    {
        _download.transform.localPosition = new Vector3(0, _download.transform.localPosition.y, 0);
    }
    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.ProductView, 1.0f);
        ViewManager.Delete(ViewName.ProductDetails);
    }

    private void _OnOpenBigImage(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.BigPicturePreview, UIManager.ScreenWidthRadio);

        BigPicturePreviewPanel._instance.InitPicture(_image, true);

        // The preview opens with the current texture, then tries the original, 1024 and 512
        // pictures in that order and shows the first one that is not null. If all three are null,
        // a prompt says there is no large picture. The preview instance is checked again in each
        // callback before use.
        _model.GetPicture_Original((tex) =>
        {
            if(null != tex)
            {
                if(null != BigPicturePreviewPanel._instance)
                {
                    BigPicturePreviewPanel._instance.LoadBigPicture(tex);
                }
            }
            else
            {
                 _model.GetPicture_1024((tex1024) =>
                {
                    if(null != tex1024)
                    {
                        if(null != BigPicturePreviewPanel._instance)
                        {
                            BigPicturePreviewPanel._instance.LoadBigPicture(tex1024);
                        }
                    }
                    else
                    {
                        _model.GetPicture_512((tex512) =>
                        {
                            if(tex512 !=null)
                            {
                                if(null != BigPicturePreviewPanel._instance)
                                {
                                    BigPicturePreviewPanel._instance.LoadBigPicture(tex512);
                                }
                            }
                            else
                            {
                                PopupManager.Prompt("这个产品没有大图",2.0f);
                            }
                        });
                    }
                },0);
            }
        });
    }

    private void _OnShare(GameObject g)
    {
        _OpenSharePanel();
    }

    private void _OnDownload(GameObject g)
    {
        // The button takes the Select color as soon as saving starts; the success callback only
        // shows a prompt.
        _download.color = UIManager.Select;
        _model.SavePictureToGallery(() => 
        {
            PopupManager.Prompt("产品已下载到本地相册",2.0f);
        });
    }
    private void _RestDownload()
    {
        _download.color = UIManager.Color47;
    }

    /// <summary>
    /// Only the in-car case changes the button; a model not in the car leaves the button as it was.
    /// </summary>
    private void _OrderCarState()
    {
        if(_model.CheckSelectInOrderCar())
        {
            _SetAddOrderCar();
        }
    }

    private void _OnAddOrderCar(GameObject g)
    {
        if(!AppConfig.IsLogined)
        {
            // On login success this view is deleted and the prompt and exchange views are shown;
            // backing out of login shows this view again.
            PopupManager.ShowTitleBtns("您还没登录！", "登录", "取消", () =>
            {
                 ViewManager.ShowVertical(ViewName.My_Login, UIManager.ScreenWidthRadio);
                ViewManager.Hide(ViewName.ProductDetails);
                My_Login.loginSuccessBackView = ViewName.ProductDetails;
                My_Login.backAction = () =>
                {
                    ViewManager.ShowVertical(ViewName.ProductDetails, 1.0f);
                    ViewManager.Delete(ViewName.My_Login);
                };
                My_Login.loginSuccessAction = () =>
                {
                    ViewManager.Delete(ViewName.ProductDetails);
                    ViewManager.ShowVertical(ViewName.PromptView, UIManager.ScreenWidthRadio);
                    ViewManager.ShowVertical(ViewName.ViewExchange, UIManager.ScreenWidthRadio);
                };
            });
            return;
        }

        // The collider is disabled and the button recolored before the request is sent, so the
        // button cannot be pressed again in this view.
        _SetAddOrderCar();
        _model.AddToOrderCar(true, () =>
        {
            PopupManager.Prompt("产品已加入订购车", 2);
            // Relies on Product.curItem being the product that opened this view; Product.OnClick
            // sets it and Product.OnDestroy sets it to null.
            Product.curItem.SetOrderColor();
        });
    }

    private void _SetAddOrderCar()
    {
        _addOrderCar.transform.GetComponent<BoxCollider>().enabled = false;
        _addOrderCar.color = UIManager.Select;
    }

    private void _GetFavoriteState()
    {
        if(_model == null)
        {
            return;
        }

        // Fetches the whole favorites list and searches it for this model's id to set the icon and
        // _isFavorite.
        ModelManager.OnGetGoodsFavourite((list) => 
        {
            GoodsListItem item = list.Find((item2) =>
            {
                return item2.id == _model.id;
            });

            if(item != null)
            {
                _HadFavorite();
                _isFavorite = true;
            }
            else
            {
                _NoFavorite();
                _isFavorite = false;
            }
        },false);
    }

    private void _OnFavorite(GameObject g)
    {
        if(_model == null)
        {
            PopupManager.Prompt("该产品不能搜藏",2);
            return;
        }
        // The flag and icon flip before the request returns; the loading popup closes with a
        // result message in the callback.
        _isFavorite = !_isFavorite;

        if(_isFavorite)
        {
            _HadFavorite();
            PopupManager.ShowLoading("正在加载数据",false);
            ModelManager.OnAddGoodsFavourite((list) => 
            {
                PopupManager.CloseLoading("产品收藏成功！");
            },_model.id);
        }
        else
        {
            _NoFavorite();
            PopupManager.ShowLoading("正在移除数据",false);
            ModelManager.OnDeleteGoodsFavourite((list) => 
            {
                PopupManager.CloseLoading("产品已移出收藏夹");
            },_model.id);
        }
    }

    private void _HadFavorite()
    {
         _favorite.color = UIManager.Select;

    }

    private void _NoFavorite()
    {
        _favorite.color = UIManager.Color47;
    }

    #region 分享面板

    private void _AddEvent()
    {
        UIEventListener.Get(_bg).onClick += _CloseShare;
        UIEventListener.Get(_cancelShare).onClick += _CloseShare;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_qq).onClick += _OnQQ;

        // The alpha tween's finish fires after opening as well as after closing, which is why
        // _CloseSharePanel checks _isOpenShare.
        EventDelegate.Add(_tweenA.onFinished, _CloseSharePanel);
    }

    public void _OpenSharePanel()
    {
        _isOpenShare = true;
        _panel.SetActive(true);

        _tweenA.Play(true);
        _tweenPos.Play(true);
    }

     private void _CloseShare(GameObject g)
    {
       
        _isOpenShare = false;

        _tweenA.Play(false);
        _tweenPos.Play(false);
    }

    private void _CloseSharePanel()
    {
        // Ignores the finish of the opening tween; only a finish that follows _CloseShare
        // deactivates the panel.
        if(_isOpenShare)
        {
            return;
        }
        _panel.SetActive(false); 
    }

    private void _OnWechat(GameObject g)
    {
        // Sharing waits for the original picture URL, and the share call runs inside that
        // callback.
        _model.GetOriginalURL((str) => 
        {
            Singleton<ShareManager>.Instance.ShareUrlImageToWeChatFriend(str);
        });
        Debug.Log("微信");
    }

    private void _OnQQ(GameObject g)
    {
        _model.GetOriginalURL((str) => 
        {
            Singleton<ShareManager>.Instance.ShareUrlImageToQQ(str);
            Debug.Log("url : " + str);
        });

        Debug.Log("QQ");
    }
    #endregion

    #region 效果图
    private void _GetEffectImage()
    {
        // Effect slots are filled one second after Start and need _model to have been set by
        // InfoSet before then.
        Invoke("_SetEffect",1.0f);
    }

    private void _SetEffect()
    {
        _model.GetCaseImagesCount((count) => 
        {
            // With count 3 and five slots, slots 0 to 2 get InfoSet with their index and slots 3
            // and 4 are closed. A count below 1 closes every slot.
            if(count < 1)
            {
                for (int i = 0,len = _effectList.Length; i < len; i++)
                {
                    _effectList[i].Close();
                }
            }
            else
            {
                for (int i = 0,len = _effectList.Length; i < len; i++)
                {
                    if(i < count)
                    {
                        _effectList[i].InfoSet(_model,i);
                    }
                    else
                    {
                        _effectList[i].Close();
                    }
                }
            }

            
        });
    }
    #endregion
}
