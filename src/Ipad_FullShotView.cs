/*
 * Drives the full-shot panorama screen's menu: a back button, a toggled button group, and detail,
 * WeChat, QQ and QR-code buttons. Open stores the local panorama model and the material list, and
 * _BtnSwitch shows the detail button and sizes the group's background from the count of visible
 * buttons. Sharing uses UIManager.CurrentPanorama directly when no local model is set; otherwise
 * _SubmitLocalPano first finds or uploads the panorama, sets CurrentPanorama and reports success.
 * The static instance lets the material list and QR-code panel reach this view.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using com.sytelor;

public class Ipad_FullShotView : MonoBehaviour
{

    #region 界面初始化
    #region 参数变量

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; other panels read the material list and call ShowMenu
    /// through it.
    /// </summary>
    public static Ipad_FullShotView instance;

    [SerializeField]
    GameObject _back;
    [SerializeField]
    UISprite _openMenu;
    [SerializeField] TweenScale _btnGroup;

    public Action backDel;


    /// <summary>
    /// When null, share actions use UIManager.CurrentPanorama as it is; when set, they go through
    /// _SubmitLocalPano first.
    /// </summary>
    LocalPanoramaModel _localModel;
    bool _isPreview;

    bool _isOpenMenu;

    #endregion

    #region 初始化函数

    /// <summary>
    /// OnEnable runs before Start on first activation, so this flag makes _BtnsShow set up the
    /// share buttons only once.
    /// </summary>
    bool _isStart = true;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_openMenu.gameObject).onClick += _OnOpenMenu;
        _AddStartEvent();

        // 设置按钮组的中心点为右上角
        _btnGroup.transform.GetComponent<UISprite>().ResetAnchors();
    }


    // 显隐
    void OnEnable()
    {
        if (_isStart)
        {
            _BtnsShow();
            _isStart = false;
        }

        // 设置按钮组的中心点为右上角
        _btnGroup.transform.GetComponent<UISprite>().ResetAnchors();
    }

    // 返回按钮被按下
    void _OnBack(GameObject g)
    {
        // Leaving the screen is handed entirely to whoever set backDel.
        if (null != backDel)
        {
            backDel();
        }
        else
        {
            Debug.LogError("返回事件空了");
        }
    }

    // 打开菜单按钮
    void _OnOpenMenu(GameObject g)
    {
        _OnSwitchMenu();
    }

    // 收回/放出菜单
    void _OnSwitchMenu()
    {
        // Flips the state, plays the group's scale tween forward to open or in reverse to close,
        // then swaps the icon to match.
        _isOpenMenu = !_isOpenMenu;
        _btnGroup.Play(_isOpenMenu);

        if (_isOpenMenu)
        {
            _SetToCloseIcon();
        }
        else
        {
            _SetToOpenIcon();
        }
    }

    void _OnOpenMenu()
    {
        // Guarded so a repeat call doesn't replay the tween; _OnCloseMenu mirrors this.
        if (_isOpenMenu)
        {
            return;
        }
        _isOpenMenu = true;
        _btnGroup.Play(true);
        _SetToCloseIcon();
    }

    void _OnCloseMenu()
    {
        if (!_isOpenMenu)
        {
            return;
        }
        _isOpenMenu = false;
        _btnGroup.Play(false);
        _SetToOpenIcon();
    }

    // 设置打开菜单图标
    void _SetToOpenIcon()
    {
        _openMenu.spriteName = "Icon_OpenMenu";
    }

    // 设置关闭菜单图标
    void _SetToCloseIcon()
    {
        _openMenu.spriteName = "Icon_X_45";
    }
    #endregion

    #endregion

    #region 分享按钮

    #region 参数变量

    /// <summary>
    /// Counts the visible share buttons: 2 for WeChat and QQ on Android or iOS, else 0. It is set
    /// only by _BtnsShow and feeds the background height.
    /// </summary>
    int _isPossibleShare;
    List<GoodsListItem> _productList = new List<GoodsListItem>();

    /// <summary>
    /// Returns the same list object that Open received, not a copy.
    /// </summary>
    public List<GoodsListItem> _materialData { get { return _productList; } }

    bool _isShowMenuGroup = true;

    [Header("分享按钮")]
    [SerializeField]
    GameObject _details;
    [SerializeField]
    GameObject _wechat;
    [SerializeField]
    GameObject _qq;
    [SerializeField]
    GameObject _QRCode;
    [SerializeField]
    GameObject _VR;

    [SerializeField]
    GameObject _menuGroup;

    [SerializeField]
    Ipad_FullShotMaterialList _materialListPanel;

    #endregion

    #region 动态处理

    void _AddStartEvent()
    {
        UIEventListener.Get(_details).onClick += _OnDetails;
        UIEventListener.Get(_wechat).onClick += _ShareToWechat;
        UIEventListener.Get(_qq).onClick += _ShareToQQ;
        UIEventListener.Get(_QRCode).onClick += _ShareQRCode;
    }

    // 外部调用接口
    public void Open(List<GoodsListItem> list, LocalPanoramaModel localModel, bool isPreview = false)
    {
        _localModel = localModel;
        _isPreview = isPreview;
        _BtnSwitch(list);
    }

    UISprite _btnGroupBg
    {
        get
        {
            return _btnGroup.GetComponent<UISprite>();
        }
    }


    // 设置界面是否显示分享按钮
    void _BtnsShow()
    {
        // android或是iOS平台
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _wechat.SetActive(true);
            _qq.SetActive(true);
            _isPossibleShare = 2;
        }
        else
        {
            _wechat.SetActive(false);
            _qq.SetActive(false);
            _isPossibleShare = 0;
        }

    }

    // 处理显示按钮
    UIGrid _btnGroupGrid {
        get {
            return _QRCode.transform.parent.GetComponent<UIGrid>();
        }
    }
    void _BtnSwitch(List<GoodsListItem> list)
    {



        int isVRPav = 0;

        #region 设置界面是否可以预览VR
        _VR.SetActive(false);

        #endregion

        _productList = list;

        // 是否显示详情按钮
        int isDetailPav;
        // The detail button shows only when the list has at least one item, so the detail path
        // opens the material list only with items.
        if (null == list || list.Count < 1)
        {
            isDetailPav = 0;
            _details.SetActive(false);
        }
        else
        {
            isDetailPav = 1;
            _details.SetActive(true);
        }

        // Example on a phone with materials: 2 + 1 + 0 = 3 buttons.
        _SetBtnGroupBg(_isPossibleShare + isDetailPav + isVRPav);

        // The grid is relaid after the buttons are toggled, so its layout reflects them.
        _btnGroupGrid.Reposition();
    }

    #endregion

    #region 直接调用接口
    #region 产品列表弹出框

    void _OnDetails(GameObject g)
    {
        _materialListPanel.Open(g.transform);
    }

    #endregion

    #region 分享到微信
    void _ShareToWechat(GameObject g)
    {
        if (null == _localModel)
        {
            UIManager.CurrentPanorama.ShareToWeChat();
        }
        else
        {
            // The share runs only after _SubmitLocalPano has set CurrentPanorama to the located or
            // uploaded panorama.
            _SubmitLocalPano(delegate (bool b){
                if (b)
                {
                    UIManager.CurrentPanorama.ShareToWeChat();
                }
                else
                {
                    PopupManager.ShowTitleBtn("全景数据出错了，请检查您的网络，或联系官方看看。", "知道了");
                }
            });
        }
    }

    void _ShareToQQ(GameObject g)
    {
        if (null == _localModel)
        {
            UIManager.CurrentPanorama.ShareToQQ();
        }
        else
        {
            _SubmitLocalPano(delegate (bool b) {
                if (b)
                {
                    UIManager.CurrentPanorama.ShareToQQ();
                }
                else
                {
                    PopupManager.ShowTitleBtn("全景数据出错了，请检查您的网络，或联系官方看看。", "知道了");
                }
            });
        }
    }

    void _SubmitLocalPano(Action<bool> callback)
    {
        Debug.Log("是否已上传： " + _localModel.isUploaded);
        // The loading popup stays up until one of the Loading.Close calls in the lookup or upload
        // callbacks runs.
        PopupManager.ShowLoading("正在上传全景，请稍后……", false, -15, 1);

        if (_localModel.isUploaded)
        {
            // Looks for the uploaded panorama by cloudId, sets CurrentPanorama and calls back once;
            // if it is gone from the list, the model is uploaded again.
            ModelManager.OnGetPanoramaList(delegate (List<PanoramaListItem> list)
            {
                PanoramaListItem info = list.Find(delegate (PanoramaListItem item)
                {
                    return item.id.Equals(_localModel.cloudId);
                });

                if (info != null)
                {
                    Loading.Close();
                    UIManager.CurrentPanorama = info;
                    if (null != callback)
                    {
                        // info is non-null on this branch, so this reports true.
                        callback(null != info);
                    }
                }
                else
                {
                    // Uploads again; success is reported as a non-null new panorama.
                    _localModel.OnUpload(delegate (PanoramaListItem newPano)
                    {
                        Loading.Close();
                        UIManager.CurrentPanorama = newPano;

                        if (null != callback)
                        {
                            callback(null != newPano);
                        }
                    });
                }
            }, "1", "1");
        }
        else
        {
            // A model not yet uploaded is uploaded now, and the result becomes CurrentPanorama
            // before the callback runs.
            _localModel.OnUpload(delegate (PanoramaListItem pano)
            {
                Loading.Close();
                UIManager.CurrentPanorama = pano;

                if (null != callback)
                {
                    callback(null != pano);
                }
            });
        }
    }

    #endregion

    #region 分享到二维码

    void _ShareQRCode(GameObject g)
    {
        Debug.Log("打开二维码 "+(null == _localModel));
        if (null == _localModel)
        {
            // The main menu is hidden while the QR code shows; the QR panel calls ShowMenu when
            // its foreground is tapped or printing returns.
            Ipad_FullShotView_ShowQRCode.instance.Show();
            HideMenu();
        }
        else
        {
            _SubmitLocalPano(delegate(bool b)
            {
                if (b)
                {
                    Ipad_FullShotView_ShowQRCode.instance.Show();
                    HideMenu();
                }
                else
                {
                    PopupManager.ShowTitleBtn("全景数据出错了，请检查您的网络，或联系官方看看。", "知道了");
                }
            });
        }
    }

    #endregion

    // 预览VR
    void _OnVR(GameObject g)
    {
    }

    #endregion

    #region 整体界面是否显示

    // 显示和关闭菜单
    public void ShowMenu()
    {
        // The early returns keep SetActive and the flag in step, so repeated calls do nothing.
        if (_isShowMenuGroup)
            return;
        _menuGroup.SetActive(true);
        _isShowMenuGroup = true;
    }

    public void HideMenu()
    {
        if (!_isShowMenuGroup)
            return;
        _menuGroup.SetActive(false);
        _isShowMenuGroup = false;
    }


    #endregion
    #endregion
    #region 按钮列表是否显示

    [Header("按钮背景两头距离")]
    [SerializeField]
    int _headWidth = 25;

    void _SetBtnGroupBg(int num)
    {
        if (null == _btnGroupBg)
        {
            Debug.LogError("组件丢失了！！");
            return;
        }

        // Height is _headWidth plus 135 per slot, counting one slot beyond num: with the default
        // 25 and num 3 it is 25 + 135 × 4 = 565, and with num 0 it is 160.
        _btnGroupBg.height = _headWidth + 135 * (num + 1);
    }

    #endregion
}
