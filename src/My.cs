/*
 * Runs the "My" page, which switches its layout between a guest state and a logged-in member
 * state, fills the member header with store data and sends its buttons to other views. Awake sizes
 * the width-dependent widgets and publishes instance, and Start wires the clicks and records the
 * default logo. SetUIVsInfo calls _SetUI, which picks the layout once unless forced, and then
 * _SetInfo, which fetches store info. One second after a successful fetch, _SetLogoVsQr loads the
 * logo and sets the info-panel tween range. OnUnfold and _TweenFinish then use that range to
 * expand and collapse the description.
 */
using UnityEngine;
using System.Collections.Generic;
using AOT;
using com.sytelor;

public class My : BaseMonoBehaviour
{
    /// <summary>
    /// Static handle to the live page. It is set in Awake and cleared in OnDestroy, so it is null
    /// while no page exists.
    /// </summary>
    public static My instance;

    [SerializeField] private GameObject _found;

    [SerializeField] private GameObject _downScene;

    [SerializeField] private GameObject _calculator;

    [SerializeField] private GameObject _help;

    [SerializeField] private GameObject _setting;

    [SerializeField] private GameObject _abount;

    [Header("控制UI界面，会员、游客"), SerializeField] private Members _menber;

    [SerializeField] private UIWidget _general;

    [SerializeField] private Tourists _tourists;

    [SerializeField] private UITable _table;

    [SerializeField] private UIPanel _panel;

    [Header("记录位置"), SerializeField] private Transform _pos1;

    [SerializeField] private Transform _pos2;

    [Header("设置账号的信息（名字、Logo、拨打电话）")]
    [SerializeField] private UILabel _name;

    [SerializeField] private UIWidget _nameSize;

    [SerializeField] private UITexture _logo;

    [SerializeField] private UILabel _address;

    [SerializeField] private UILabel _describe;

    [SerializeField] private GameObject _call;

    [SerializeField] private UITexture _Qr;

    [SerializeField] private GameObject _unfold;

    [SerializeField] private UIScrollView _scroll;

    [Header("开关详情面板"), SerializeField] private UISprite _infoBg;

    [SerializeField] private TweenHeight _infoBgTween;

    [SerializeField] private TweenScale _describeTween;

    /// <summary>
    /// Stays true until the first _SetUI(bool) call, so the layout is built once and later calls
    /// need forceUpdateUI to rebuild it.
    /// </summary>
    private bool _startUpdate = true;

    private int _mInfoBgHeight;

    private bool _startGetBgHeight = true;

    /// <summary>
    /// Reads the background height on first access and returns that cached value from then on. Once
    /// the tween has grown the background, the tween start therefore still uses the collapsed
    /// height.
    /// </summary>
    private int _infoBgHeight
    {
        get
        {
            if (_startGetBgHeight)
            {
                _mInfoBgHeight = _infoBg.height;
            }
            _startGetBgHeight = false;
            return _mInfoBgHeight;
        }
    }

    private Texture _defauleLogo;

    /// <summary>
    /// Holds the store data from the last successful fetch. It is null until then and after
    /// RestInfo, which makes _OnCall fetch again.
    /// </summary>
    private StoreInfoResponseModel _storeInfo;

    private bool _isOpenDiscribe = false;

    /// <summary>
    /// Set when the store has a description or an address; OnUnfold makes the description visible
    /// only when this is true.
    /// </summary>
    private bool _hasDiscribe = false;

    private void Awake()
    {
        var itThisWidth = transform.GetComponent<UIPanel>().width;

        Debug.Log(UIManager.ScreenWidth + "  ======  " + itThisWidth);
        instance = this;

        // Stretches the guest, general and member widgets to the screen width, with the float
        // width truncated to int.
        _tourists.SetWidth((int) UIManager.ScreenWidth);

        _general.width = (int) UIManager.ScreenWidth;

        _menber.SetWidth((int) UIManager.ScreenWidth);
    }

    private void OnDestroy()
    {
        instance = null;
    }

    //初始化调用
    private void Start()
    {
        // Adds the bottom space to the panel's bottom anchor instead of assigning it, so this
        // relies on Start running once per page.
        _panel.bottomAnchor.absolute += (int)UIManager.BottomSpace;

        UIEventListener.Get(_found).onClick += _OnFound;
        UIEventListener.Get(_downScene).onClick += _OnDownloadScene;
        UIEventListener.Get(_calculator).onClick += _OnCalculator;
        UIEventListener.Get(_setting).onClick += _OnSet;
        UIEventListener.Get(_abount).onClick += _OnAbount;
        UIEventListener.Get(_help).onClick += _OnHelp;

        _AddEvent();

        // The description starts hidden, and OnUnfold reveals it when there is content.
        _describe.alpha = 0;

        //记录logo的默认资源
        _defauleLogo = _logo.mainTexture;
    }

    /// <summary>
    /// 强制刷新
    /// </summary>
    public void SetUIVsInfo(bool updateUI = false, bool isUpdateData = false)
    {
        // _SetUI rebuilds only on the first call or when updateUI is true, and isUpdateData is
        // passed through to the store-info fetch.
        _SetUI(updateUI);

        _SetInfo(isUpdateData);
    }

    #region 发现、场景下载按钮
    /// <summary>
    /// Every navigation handler below shows its target with the screen width ratio and then hides
    /// this page rather than deleting it.
    /// </summary>
    private void _OnFound(GameObject g)
    {
        //显示发现界面
        ViewManager.ShowVertical(ViewName.Found, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
    }

    private void _OnDownloadScene(GameObject g)
    {
        //显示场景下载界面
        ViewManager.ShowVertical(ViewName.SceneDownload, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
    }

    private void _OnCalculator(GameObject g)
    {
        //显示计算器界面
        ViewManager.ShowVertical(ViewName.Calculator, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
    }

    private void _OnSet(GameObject g)
    {
        //显示设置界面
        ViewManager.ShowVertical(ViewName.Set, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
    }

    private void _OnAbount(GameObject g)
    {
        //显示关于我们界面
        ViewManager.ShowVertical(ViewName.About, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
    }

    private void _OnHelp(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.help, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
    }
    #endregion


    #region 页面验证显示
    /// <summary>
    /// 控制 会员 登录 与 游客 两种UI显示切换
    /// </summary>
    /// <param name="forceUpdateUI"></param>
    private void _SetUI(bool forceUpdateUI = false)
    {
        if (_startUpdate || forceUpdateUI)
        {
            // The flag is cleared before the rebuild, so even a forced call ends the first-time
            // state.
            _startUpdate = false;
            _SetUI();
        }
    }

    private void _SetUI()
    {
        // In the guest branch the member block is closed and the tourist block opened, scrolling
        // is turned off and clipping is set so content is not clipped. The table gets insets of
        // 177 at the top and 179 at the bottom and moves to _pos1's height.
        if (!AppConfig.IsLogined)
        {
            //UI界面
            _menber.Close();
            _tourists.Open();
            //UIScrollView 赋值，关闭拖动
            _panel.transform.GetComponent<UIScrollView>().enabled = false;
            _panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
            //UITable，顶部和底部距离
            var resetUITable = _table.GetComponent<UIWidget>();
            resetUITable.topAnchor.absolute = 177;
            resetUITable.bottomAnchor.absolute = 179;
            resetUITable.ResetAnchors();
            //调整位置 完成我的界面的切换
            _table.transform.localPosition = new Vector3(_table.transform.localPosition.x, _pos1.localPosition.y, 0);
        }
        else
        {
            //UI界面
            _menber.Open();
            _tourists.Close();
            //UIScrollView 开启拖动，还原位置
            UIScrollView uiScrl = _panel.transform.GetComponent<UIScrollView>();
            uiScrl.enabled = true;
            // The scroll view is reset now and again after 0.6 s through Invoke, which finds
            // _InvokeRestPanel by its name string, so renaming that method stops the second reset.
            uiScrl.ResetPosition();
            Invoke("_InvokeRestPanel", 0.6f);
            _panel.clipping = UIDrawCall.Clipping.SoftClip;
            //UITable，顶部和底部距离
            var resetUITable =_table.GetComponent<UIWidget>();
            // The member layout uses insets of -1 and 13 and moves to _pos2's height; _pos1 is
            // hidden only in this branch.
            resetUITable.topAnchor.absolute = -1;
            resetUITable.bottomAnchor.absolute = 13;
            resetUITable.ResetAnchors();
            //调整位置 完成我的界面的切换
            _table.transform.localPosition = new Vector3(_table.transform.localPosition.x, _pos2.localPosition.y, 0);
            _pos1.gameObject.SetActive(false);
            //设置用户名
            Members.instance.SetUserName();
        }
        // Both branches move and re-anchor the table, so it is repositioned afterwards.
        _table.Reposition();
    }

    private void _InvokeRestPanel()
    {
        _panel.transform.GetComponent<UIScrollView>().ResetPosition();
    }

    #endregion

    #region 账号信息界面展示、LOGO、联系方式、按钮、电话
    /// <summary>
    /// 组件化 事件
    /// </summary>
    private void _AddEvent()
    {
        UIEventListener.Get(_call).onClick += _OnCall;
        UIEventListener.Get(_unfold).onClick += _OnUnfold;
        // The description tween's finish runs _TweenFinish after both opening and closing plays.
        EventDelegate.Add(_describeTween.onFinished, _TweenFinish);
    }

    /// <summary>
    /// Public refresh that always passes update=true to the store-info fetch.
    /// </summary>
    public void SetInfo()
    {
        _SetInfo(true);
    }

    /// <summary>
    /// 设置界面展示，Logo、联系方式、按钮、电话
    /// </summary>
    private void _SetInfo(bool update = false)
    {
        // Guests have no store, so nothing is fetched for them.
        if (!AppConfig.IsLogined) return;
        // The update flag goes to GetStoreInfo. The callback gets success in Key and the response
        // in Value, which carries errmsg on failure.
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, delegate(KeyValuePair<bool, StoreInfoResponseModel> kv)
        {
            if (kv.Key)
            {
                StoreInfoResponseModel storeInfo = kv.Value;
                _storeInfo = storeInfo;
                _name.alpha = 1;
                _SetNameSize();
                _name.text = storeInfo.name;
                _call.gameObject.SetActive(true);
                _address.gameObject.SetActive(true);
                _address.text = storeInfo.address;
                // The description block is filled and its parent widget shown when either the
                // description or the address has text. Example: contact "C", address "A" and an
                // empty description give five spaces then C. With description "D" the text becomes
                // five spaces, C, a line break, a line holding one space, a line break, then D.
                if (!string.IsNullOrEmpty(storeInfo.description.Trim()) || !string.IsNullOrEmpty(storeInfo.address.Trim()))
                {
                    _hasDiscribe = true;
                    _describe.text = "     " + storeInfo.contact_info;
                    if (!string.IsNullOrEmpty(storeInfo.description.Trim()))
                    {
                        _describe.text += "\n \n" + storeInfo.description;
                    }
                    _describe.transform.parent.GetComponent<UIWidget>().alpha = 1;
                }
                _logo.alpha = 1;
                // Delayed by one second; _SetLogoVsQr reads _describe.height, which this callback
                // has just changed through the label text.
                Invoke("_SetLogoVsQr", 1);
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg, 2, 1);
            }
        }, update);
    }

    /// <summary>
    /// 判断LOGO的情况下，赋值给LOGO、二维码操作。如果为null赋值默认LOGO
    /// </summary>
    private void _SetLogoVsQr()
    {
        // The tween range is set before the null check, so it updates even without store info.
        // Example: a collapsed height of 300 and a description height of 200 give a range of 300
        // to 560.
        _infoBgTween.from = _infoBgHeight;
        _infoBgTween.to = _infoBgHeight + _describe.height + 60;

        if (_storeInfo == null) return;

        // A loaded texture is shown untinted and resized at 0.3 s and 1 s. Without one, the
        // recorded default logo is shown with a light gray tint and resized at 1 s and 2 s. With
        // neither, the logo is left as it is.
        _storeInfo.GetLogo((Texture2D tex) =>
        {
            if(null != tex)
            {
                _logo.mainTexture = tex;
                _logo.color = Color.white;
                Invoke("_InvokeSetLogoSize", 1);
                Invoke("_InvokeSetLogoSize", 0.3f);
            }
            else if(null != _defauleLogo)
            {
                _logo.mainTexture = _defauleLogo;
                _logo.color = new Color32(238,238,238, 255);
                Invoke("_InvokeSetLogoSize", 1);
                Invoke("_InvokeSetLogoSize", 2);
            }
        });
    }

    /// <summary>
    /// 调整名字的显示大小
    /// </summary>
    private void _SetNameSize()
    {
    }

    /// <summary>
    /// 调整LOGO的显示大小
    /// </summary>
    private void _InvokeSetLogoSize()
    {
        // Sizes the logo to 210 times the screen width ratio, truncated, so a ratio of 1.5 gives
        // 315. The cast requires the current texture to be a Texture2D.
        _logo.SetImage((Texture2D)_logo.mainTexture, (int)(210 * UIManager.ScreenWidthRadio));

        _SetNameSize();
    }

    /// <summary>
    /// 为防止还没获取数据，点击电话进行判断
    /// </summary>
    /// <param name="g"></param>
    private void _OnCall(GameObject g)
    {
        // With cached store data the call goes straight out. Otherwise the data is fetched without
        // forcing an update, and a fixed prompt is shown if that fetch fails.
        if (_storeInfo != null) _storeInfo.CallPhone();
        else
        {
            ModelInfo.GetStoreInfo(AppConfig.IsLogined, delegate(KeyValuePair<bool, StoreInfoResponseModel> kv)
            {
                if (kv.Key)
                {
                    kv.Value.CallPhone();
                }
                else
                {
                    PopupManager.Prompt("买砖宝官方电话：000-00000000", 2, 1);
                }
            }, false);
        }
    }

    /// <summary>
    /// Read-only view of the expand state that OnUnfold toggles.
    /// </summary>
    public bool isOpenDiscribe { get { return _isOpenDiscribe; } }

    private void _OnUnfold(GameObject g)
    {
        OnUnfold();
    }

    /// <summary>
    /// 手动调用
    /// </summary>
    public void OnUnfold()
    {
        // The description is made visible only when the store has content, but the panel still
        // expands or collapses either way.
        if (_hasDiscribe)
        {
            _describe.alpha = 1;
        }

        _isOpenDiscribe = !_isOpenDiscribe;

        // Both tweens play forward when opening and in reverse when closing, so their state
        // follows _isOpenDiscribe.
        _infoBgTween.Play(_isOpenDiscribe);
        _describeTween.Play(_isOpenDiscribe);
    }

    /// <summary>
    /// 开关 My 界面 多余的详情
    /// </summary>
    private void _TweenFinish()
    {
        // After collapsing, the description is hidden, the arrow is set back and the scroll view
        // is reset. After expanding, only the arrow is rotated.
        if (!_isOpenDiscribe)
        {
            _describe.alpha = 0;
            _unfold.transform.localRotation = new Quaternion(0, 1, 0, 0);
            _scroll.ResetPosition();
        }
        else
        {
            _unfold.transform.localRotation = new Quaternion(180, 1, 0, 0);
        }
    }
    #endregion

    /// <summary>
    /// Clears the member header: name and description are emptied, the logo is set to the shared
    /// gray texture, and the store data is dropped so the next call fetches it again.
    /// </summary>
    public void RestInfo()
    {
        _name.text = string.Empty;
        _logo.mainTexture = UIManager.defauleGray;
        _describe.text = string.Empty;
        _storeInfo = null;
    }

}
