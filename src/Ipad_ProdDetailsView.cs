/*
 * Shows the details of one product. InfoSet fills the labels and shows the passed texture at once.
 * Later callbacks replace it with the 1024 picture and fill in the type and category names. Start
 * wires the back, image, bottom-bar and share handlers, so _model must already be set by InfoSet
 * when Start runs, because _OrderCarState reads it without a null check. Adding to the order car
 * or favouriting sets _isBackUpdate, which makes the back button reload the product list before it
 * switches views. The share panel opens with two tweens; closing plays them in reverse, and the
 * alpha tween's finish hides the panel.
 */
using com.sytelor;
using UnityEngine;

public class Ipad_ProdDetailsView : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no details view exists.
    /// </summary>
    public static Ipad_ProdDetailsView instance;

    [SerializeField] private GameObject _back;

    [SerializeField] private UITexture _image;
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _type;
    [SerializeField] private UILabel _size;
    [SerializeField] private UILabel _category;
    [SerializeField] private UILabel _price;

    /// <summary>
    /// The product shown, set by InfoSet; every button handler and the delayed _SetEffect read it.
    /// </summary>
    private GoodsListItem _model;

    /// <summary>
    /// Becomes true once the order car or favourites change, so _OnBack reloads the list data
    /// before returning to the product view.
    /// </summary>
    private bool _isBackUpdate;

    #region 底部按钮
    [SerializeField] private GameObject _download;
    [SerializeField] private GameObject _addOrderCar;
    [SerializeField] private GameObject _favorite;
    [SerializeField] private GameObject _share;
    [SerializeField] private UIGrid _grid;
    #endregion

    /// <summary>
    /// Filled by _GetFavoriteState, then flipped by each tap in _OnFavorite before its request is
    /// sent.
    /// </summary>
    private bool _isFavorite;

    #region 分享面板
    [Header("分享面板")]
    [SerializeField] private GameObject _panel;
    [SerializeField] private TweenPosition _tweenPos;
    [SerializeField] private TweenAlpha _tweenA;

    [SerializeField] private GameObject _wechat;
    [SerializeField] private GameObject _qq;
    [SerializeField] private GameObject _bg;

    [SerializeField] private GameObject _cancelShare;

    /// <summary>
    /// _CloseSharePanel runs on every finish of the alpha tween, including the opening one, so this
    /// flag stops it from hiding the panel that was just opened.
    /// </summary>
    private bool _isOpenShare;
    #endregion

    /// <summary>
    /// Effect slots: _SetEffect fills the first count slots with case images and closes the rest.
    /// </summary>
    [SerializeField] private Ipad_ProdEffectImage[] _effectList;

    private void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

    void Start() {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_image.gameObject).onClick += _OnImage;
        _AddEvent();
        // Effect images are loaded 0.2 s later through Invoke, not in this frame.
        _GetEffectImage();
    }

    private void _OnBack(GameObject g) {
        Debug.Log("_isBackUpdate: " + _isBackUpdate);
        // With changes made, the view switch waits until UpdateDataList has reloaded the list, and
        // then the last product item is refreshed.
        if (_isBackUpdate) {
            Ipad_ProductPanel.instance.UpdateDataList(() => {
                Ipad_ViewManager.Show(Ipad_ViewName.ProductView);
                Ipad_ViewManager.Delete(Ipad_ViewName.ProdDetailsView);
                Ipad_Product.last.Refresh();
            });
        } else {
            Ipad_ViewManager.Show(Ipad_ViewName.ProductView);
            Ipad_ViewManager.Delete(Ipad_ViewName.ProdDetailsView);
        }  

        // The search panel is shown again in both branches if one exists, so returning from a
        // search result lands back in the search.
        if(null != SearchPanel.instance) {
            SearchPanel.instance.Show();
        }
    }

    public void InfoSet(GoodsListItem model, Texture tex2D) { //数据填充
        _model = model;

        // The passed texture is shown at once at width 634, while the sharper picture loads.
        _image.mainTexture = tex2D;
        _image.SetSize(634);

        _name.text = model.name;
        _size.text = model.size;
        _price.text = model.price;

        model.GetGoodsUseName(use => { //加载类型名称
            _type.text = use;
        });

        model.GetGoodsTypeName(AppConfig.IsLogined, str => { //加载分类名称
            _category.text = str;
        });

        // The 1024 picture replaces it only if it loads; on null the first texture stays. _image
        // is checked because the view may be gone when the callback runs.
        model.GetPicture_1024((tex) => {
            if (null == tex) {
                return;
            }
            if (null != _image) {
                _image.mainTexture = tex;
                _image.SetSize(634);
            }
        });
    }

    void _OnImage(GameObject g) {
        Ipad_ViewManager.Show(Ipad_ViewName.BigPicturePreview);
        // The preview starts with the texture already on screen, then gets the best picture found.
        BigPicturePreviewPanel._instance.InitPicture(_image, true);
        // Fallback chain: original, then 1024, then 512, and a prompt only when all three come
        // back null.
        _model.GetPicture_Original((tex) => { //原图
           if (null != tex) {
               if(null != BigPicturePreviewPanel._instance) {
                    BigPicturePreviewPanel._instance.LoadBigPicture(tex);
               }
           } else { //高质量图片
               _model.GetPicture_1024((tex1024) => {
                   if (null != tex1024) {
                       if(null != BigPicturePreviewPanel._instance) {
                            BigPicturePreviewPanel._instance.LoadBigPicture(tex1024);
                       }
                   } else { //缩略图
                       _model.GetPicture_512(tex512 => {
                           if (null != tex512) {
                               if(null != BigPicturePreviewPanel._instance) {
                                    BigPicturePreviewPanel._instance.LoadBigPicture(tex512);
                               }
                           } else { //没有图片
                               PopupManager.Prompt("这个产品没有大图");
                           } 
                       });
                   }
               });
           }
        });
    }

    private void _AddEvent() {
        // The order-car and favourite buttons exist only for logged-in users, so their state is
        // only queried then.
        _ButtomBtnState();
        if (AppConfig.IsLogined) {
            _OrderCarState();
            _GetFavoriteState();
        }
        UIEventListener.Get(_download).onClick += _OnDownload;
        UIEventListener.Get(_addOrderCar).onClick += _OnAddOrderCar;
        UIEventListener.Get(_favorite).onClick += _OnFavorite;
        UIEventListener.Get(_share).onClick += _OnShare;
        _AddEvent1();
    }

    private void _ButtomBtnState() {
        _addOrderCar.SetActive(AppConfig.IsLogined);
        _favorite.SetActive(AppConfig.IsLogined);
        // Reposition closes the gaps left by the hidden buttons.
        _grid.Reposition();
    }

    private void _OnDownload(GameObject g) {
        _model.SavePictureToGallery(() => {
            PopupManager.Prompt("产品保存成功！");
            // A tinted download button marks that the picture has been saved.
            _download.GetComponent<UISprite>().color = UIManager.Select;
            Debug.Log("保存回调");
        });
    }

    private void _OrderCarState() {
        
        if (_model.CheckSelectInOrderCar()) {
            _SetAddOrderCar();
        } 
    }

    private void _OnAddOrderCar(GameObject g) {
        // Once the product is in the order car, further taps do nothing; _isBackUpdate is set
        // before the request is sent.
        if (_model.CheckSelectInOrderCar()) {
            return;
        }

        _isBackUpdate = true;
        _model.AddToOrderCar(true, () => {
            _SetAddOrderCar();
            PopupManager.Prompt("已加入订购车");
        });
    }

    private void _SetAddOrderCar() {
        _addOrderCar.GetComponent<UISprite>().color = UIManager.Select;
    }

    private void _GetFavoriteState() {
        if(_model == null) {
            return;
        }
         // Matches this product by id in the favourites list and tints the star to suit.
         ModelManager.OnGetGoodsFavourite((list) => {
            var _info = list.Find(item => {
                return item.id == _model.id;
            });
            if (_info != null) {
                _HadFavorite();
                _isFavorite = true;
            } else {
                _NoFavorite();
                _isFavorite = false;
            }
        }, false);
    }

    private void _OnFavorite(GameObject g) {
        if(_model == null) {
            return;
        }
        _isBackUpdate = true;
        // The flipped value chooses the request: true adds to favourites, false removes.
        _isFavorite = !_isFavorite;
        if (_isFavorite) {
            PopupManager.ShowLoading("正在添加到收藏夹……");
            ModelManager.OnAddGoodsFavourite((list) => {
                PopupManager.CloseLoading("已收藏");
                _HadFavorite();
            }, _model.id);
        } else {
            PopupManager.ShowLoading("正在取消收藏……");
            ModelManager.OnDeleteGoodsFavourite((list) => {
                PopupManager.CloseLoading("已取消收藏");
                _NoFavorite();
            }, _model.id);
        }
      
    }

    private void _HadFavorite() {
        // The favourite GameObject and its sprite are both checked before tinting.
        if(null != _favorite && null != _favorite.GetComponent<UISprite>()) {
            _favorite.GetComponent<UISprite>().color = UIManager.Select;
        }
    }

    private void _NoFavorite() {
        if(null != _favorite && null != _favorite.GetComponent<UISprite>()) {
            _favorite.GetComponent<UISprite>().color = UIManager.Color47;
        }
    }

    private void _OnShare(GameObject g) {
        _OpenSharePanel();
        
    }
    
    /// <summary>
    /// 分享面板
    /// </summary>
    private void _AddEvent1() {

        UIEventListener.Get(_bg).onClick += _CloseShare;
        UIEventListener.Get(_cancelShare).onClick += _CloseShare;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_qq).onClick += _OnQQ;

        // Hooks panel hiding to the end of the alpha tween, so the panel stays active while it
        // fades out.
        EventDelegate.Add(_tweenA.onFinished, _CloseSharePanel);
        
    }

    public void _OpenSharePanel() {
        Debug.Log("打开分享");
        _isOpenShare = true;
        _panel.SetActive(true);
        // Playing forward fades and slides the panel in; _CloseShare plays the same tweens in
        // reverse.
        _tweenA.Play(true);
        _tweenPos.Play(true);
    }

    private void _CloseShare(GameObject g) {
        _isOpenShare = false;
        _tweenA.Play(false);
        _tweenPos.Play(false);
    }

    private void _CloseSharePanel() {
        if (_isOpenShare) {
            return;
        }
        _panel.SetActive(false);
    }

    private void _OnWechat(GameObject g) {
        // The share URL arrives asynchronously and is passed straight to the share call.
        _model.GetOriginalURL((str) => {
            Singleton<ShareManager>.Instance.ShareUrlImageToWeChatFriend(str);
        });
        Debug.Log("微信");
    }

    private void _OnQQ(GameObject g) {
        _model.GetOriginalURL((str) => {
            Singleton<ShareManager>.Instance.ShareUrlImageToQQ(str);
            Debug.Log("url : " + str);
        });
        Debug.Log("QQ");
    }

    private void _GetEffectImage() {
        // Invoke calls by method name, so renaming _SetEffect breaks this call without a compile
        // error.
        Invoke("_SetEffect", 0.2f);
    }

    private void _SetEffect() {
        // For example, count 2 with four slots fills slots 0 and 1 and closes 2 and 3; a count
        // below 1 closes all of them.
        _model.GetCaseImagesCount((count) => {
            if (count < 1) {
                for (int i = 0, length = _effectList.Length; i < length; i++) {
                    _effectList[i].Close();
                }
            } else {
                for (int i = 0, length = _effectList.Length; i < length; i++) {
                    if(i < count) {
                        _effectList[i].InfoSet(_model, i);
                    } else {
                        _effectList[i].Close();
                    }
                }
            }
        });
    }
}
