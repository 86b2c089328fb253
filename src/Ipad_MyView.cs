/*
 * Runs the iPad personal-center screen: a menu column of Ipad_MyViewBtn entries whose visibility
 * depends on login state and account type, a store name and logo, and one content view shown
 * beside the menu at a time. SetUI picks the visible entries from AppConfig, repositions the
 * table, starts a one-time guide hint for that account kind, then loads store info. Menu clicks
 * call _SwitchView, which deletes the previous content view, shows the new one and records it in
 * _lastView, then deletes every child view registered through AddChildView. Other panels reach
 * this screen through the static instance, for example to unregister a child view when they close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.sytelor;

public class Ipad_MyView : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it is null once this object is destroyed.
    /// </summary>
    public static Ipad_MyView instance;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    public MobilephoneCheckType phoneCheckType { get; set; }
    #region 按钮部分
    /// <summary>
    /// Set to myViewRegistered when the register button opens registration.
    /// </summary>
    public GetCodeType getCodeType;

    [Header("顶部的”打开菜单“、退出按钮"), SerializeField]
    GameObject _openMenu;
    [SerializeField]
    GameObject _quit;

    [Header("注册、登录"), SerializeField]
    GameObject _loginRegister;
    [SerializeField]
    GameObject _register;
    [SerializeField]
    GameObject _login;

    [Header("账号信息"), SerializeField]
    Ipad_MyViewBtn _accountInfo;//店铺资料
    [SerializeField]
    UITexture _logo;
    [SerializeField]
    UILabel _name;

    [Header("我的客户"), SerializeField]
    Ipad_MyViewBtn _guest;
    [Header("体验店铺"), SerializeField]
    Ipad_MyViewBtn _experienceShop;
    [Header("我的设计（我的全景）"), SerializeField]
    Ipad_MyViewBtn _myDesgin;
    [Header("购买服务"), SerializeField]
    Ipad_MyViewBtn _buyService;
    public Ipad_MyViewBtn buyService { get { return _buyService; } }
    [Header("店铺设置"), SerializeField]
    Ipad_MyViewBtn _shopSet;

    [Header("发现"), SerializeField]
    Ipad_MyViewBtn _fount;
    [Header("已下载场景"), SerializeField]
    Ipad_MyViewBtn _downloadedScene;
    [Header("计算器"), SerializeField]
    Ipad_MyViewBtn _calculator;
    [Header("新手教程"), SerializeField]
    Ipad_MyViewBtn _help;

    [Header("设置"), SerializeField]
    Ipad_MyViewBtn _set;
    [Header("关于"), SerializeField]
    Ipad_MyViewBtn _about;

    [SerializeField]
    UITable _table;
    #endregion

    void Start()
    {
        UIEventListener.Get(_openMenu).onClick += _OnOpenMain;
        UIEventListener.Get(_quit).onClick += _OnPersonalCenter;
        UIEventListener.Get(_login).onClick += _OnLogin;
        UIEventListener.Get(_register).onClick += _OnRegister;

        // Menu entries use clickEvent instead of UIEventListener; Ipad_MyViewBtn invokes it after
        // updating its highlight.
        _accountInfo.clickEvent = _OnStopInfo;
        _guest.clickEvent = _OnMyGuest;
        _experienceShop.clickEvent = _OnExperienceStop;
        _myDesgin.clickEvent = _OnMyDesgin;
        _buyService.clickEvent = _OnBuyService;
        _shopSet.clickEvent = _OnShopSet;

        _fount.clickEvent = _OnFount;
        _downloadedScene.clickEvent = _OnDownloadScene;
        _calculator.clickEvent = _OnCalcuator;
        _help.clickEvent = _OnHelp;

        _set.clickEvent = _OnSet;
        _about.clickEvent = _OnAbout;
    }

    /// <summary>
    /// Per-instance flags so each guide hint is started at most once while this object lives, even
    /// if SetUI runs again.
    /// </summary>
    bool _isShowTourist;
    bool _isGeneral;
    bool _isSubaccount;
    bool _isMainAccount;
    /// <summary>
    /// 执行显示界面
    /// </summary>
    public void SetUI()
    {
        // 未登录状态
        if (!AppConfig.IsLogined)
        {
            // Not logged in: only login and register show, account-bound entries are hidden, and
            // the method returns before _SetShopInfo, so no store request is made.
            _loginRegister.SetActive(true);
            _quit.SetActive(false);
            _accountInfo.Hide();

            _guest.Hide();
            _experienceShop.Hide();
            _myDesgin.Hide();
            _buyService.Hide();
            _shopSet.Hide();

            // Reposition lets the remaining entries close up after the Show and Hide calls above.
            _table.Reposition();
            StartCoroutine(_ShowHint_Tourist());
            return;
        }
        // 是主账号（已经登录）
        else if (AppConfig.AccountType == "0")
        {
            // Account type "0" is the main account, the only kind that sees the shop-settings
            // entry.
            _loginRegister.SetActive(false);
            _quit.SetActive(true);
            _accountInfo.Show();
            _guest.Show();
            _experienceShop.Hide();
            _myDesgin.Show();
            _buyService.Show();
            _shopSet.Show();
            _table.Reposition();
            StartCoroutine(_ShowHint_MainAccount());
        }
        // 是子账号（已经登录）
        else if (AppConfig.AccountType == "1")
        {
            // Type "1" gets the main account's entries except shop settings.
            _loginRegister.SetActive(false);
            _quit.SetActive(true);
            _accountInfo.Show();
            _guest.Show();
            _experienceShop.Hide();
            _myDesgin.Show();
            _buyService.Show();
            _shopSet.Hide();
            _table.Reposition();
            StartCoroutine(_ShowHint_Subaccount());
        }
        // 是个人（已经登录）
        else
        {
            // Any other type: experience shop replaces my guests, and shop settings stay hidden.
            _loginRegister.SetActive(false);
            _quit.SetActive(true);
            _accountInfo.Show();
            _guest.Hide();
            _experienceShop.Show();
            _myDesgin.Show();
            _buyService.Show();
            _shopSet.Hide();

            _table.Reposition();
            StartCoroutine(_ShowHint_General());
        }
        _SetShopInfo();
    }

    IEnumerator _ShowHint_Tourist()
    {
        // Skipped when stored login info hides this guide or it was already started; the flag is
        // set before the 0.12 s wait so a second SetUI during the wait cannot queue it again.
        if (LoginInfo.Read().IsHiddenTryGuide || _isShowTourist)
        {
            StopCoroutine("_ShowHint_Tourist");
            yield return null;
        }
        else
        {
            _isShowTourist = true;

            yield return new WaitForSeconds(0.12f);

            {
                Ipad_ViewManager.ShowHint(Ipad_ViewName.Prompt_Tourist);
            }

            StopCoroutine("_ShowHint_Tourist");
        }
    }
    IEnumerator _ShowHint_General()
    {
        if (LoginInfo.Read().IsHiddenLoginGuide || _isGeneral)
        {
            StopCoroutine("_ShowHint_General");
            yield return null;
        }
        else
        {
            _isGeneral = true;
            yield return new WaitForSeconds(0.12f);

            Ipad_ViewManager.ShowHint(Ipad_ViewName.Prompt_General);

            StopCoroutine("_ShowHint_General");
        }
    }
    IEnumerator _ShowHint_Subaccount()
    {
        if (LoginInfo.Read().IsHiddenSubGuide || _isSubaccount)
        {
            StopCoroutine("_ShowHint_Subaccount");
            yield return null;
        }
        else
        {
            _isSubaccount = true;
            yield return new WaitForSeconds(0.12f);

            Ipad_ViewManager.ShowHint(Ipad_ViewName.Prompt_Subaccount);

            StopCoroutine("_ShowHint_Subaccount");
        }
    }
    IEnumerator _ShowHint_MainAccount()
    {
        if (LoginInfo.Read().IsHiddenMainGuide || _isMainAccount)
        {
            StopCoroutine("_ShowHint_MainAccount");
            yield return null;
        }
        else
        {
            _isMainAccount = true;
            yield return new WaitForSeconds(0.12f);

            Ipad_ViewManager.ShowHint(Ipad_ViewName.Prompt_MainAccount);

            StopCoroutine("_ShowHint_MainAccount");
        }
    }

    void _OnOpenMain(GameObject g)
    {
        Ipad_MainMenuPanel.instance.Show();
    }

    void _OnPersonalCenter(GameObject g)
    {
        _SwitchView(Ipad_ViewName.PersonalCenterView);
        Ipad_MyViewBtn.RestLast();
    }

    /// <summary>
    /// Public entry to reload store info; update is passed through to GetStoreInfo, and callback
    /// runs first inside the response whether or not it succeeded.
    /// </summary>
    public void RefreshShopInfo( bool update , System.Action callback )
    {
        _SetShopInfo(update, callback);
    }

    void _SetShopInfo( bool update = false , System.Action callback = null)
    {
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, delegate (KeyValuePair<bool, StoreInfoResponseModel> kv)
        {
            if (null != callback)
            {
                callback();
            }

            if (kv.Key)
            {
                StoreInfoResponseModel model = kv.Value;
                _name.text = model.name;

                model.GetLogo(delegate (Texture2D tex)
                {
                    if (null != tex)
                    {
                        // Falls back to the shared gray texture when no logo is returned.
                        _logo.mainTexture = tex;
                    }
                    else
                    {
                        _logo.mainTexture = UIManager.defauleGray;
                    }
                });
            }
            else
            {
                // On failure the server's error message is shown as a prompt.
                PopupManager.Prompt(kv.Value.errmsg);
            }
        },update);//主要用于写入个体信息
    }

    void _OnLogin(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
        Ipad_LoginView.instance.OnOpen();
    }

    void _OnRegister(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.RegisteredPanel);

        Ipad_ViewManager.Show(Ipad_ViewName.HalfBgPanel);
        HalfBgPanel.instance.Show();

        getCodeType = GetCodeType.myViewRegistered;
    }

    void _OnStopInfo()
    {
        _SwitchView(Ipad_ViewName.ShopInfoView);//查看店铺
    }
    void _OnExperienceStop()
    {
        _SwitchView(Ipad_ViewName.ExperienceStoreView);
    }

    void _OnMyGuest()
    {
        _SwitchView(Ipad_ViewName.MyGuestView);//我的场景
    }

    void _OnMyDesgin()//我的全景
    {
        _SwitchView(Ipad_ViewName.MyDesignView);
    }

    public void OnBuyService()
    {
        _OnBuyService();
    }
    void _OnBuyService()
    {
        _SwitchView(Ipad_ViewName.BuyServiceView);
    }

    void _OnShopSet()
    {
        _SwitchView(Ipad_ViewName.StoreSetView);
    }

    /// <summary>
    /// Clears the current highlight, switches to the discover view and highlights its entry without
    /// firing that entry's click event.
    /// </summary>
    public void SelectFount()
    {
        Ipad_MyViewBtn.RestLast();
        _OnFount();
        _fount.Select();
    }
    void _OnFount()
    {
        _SwitchView(Ipad_ViewName.FindView);
    }
    void _OnDownloadScene()
    {
        _SwitchView(Ipad_ViewName.DownloadedSceneView);
    }
    void _OnCalcuator()
    {
        _SwitchView(Ipad_ViewName.CalculatorView);
    }
    void _OnHelp()
    {
        _SwitchView(Ipad_ViewName.HelpView);
    }

    void _OnSet()
    {
        _SwitchView(Ipad_ViewName.SetView);
    }

    void _OnAbout()
    {
        _SwitchView(Ipad_ViewName.AboutView);
    }

    /// <summary>
    /// Content view currently shown beside the menu; None until the first switch.
    /// </summary>
    Ipad_ViewName _lastView = Ipad_ViewName.None;
    /// <summary>
    /// Pairs with HideLastView; before any view has been switched to, it only logs.
    /// </summary>
    public void ShowLastView()
    {
        if (_lastView == Ipad_ViewName.None)
        {
            Debug.Log("没有新页面，应该出错的");
            return;
        }

        Ipad_ViewManager.Show(_lastView);
    }

    public void HideLastView()
    {
        if (_lastView == Ipad_ViewName.None)
        {
            Debug.Log("没有新页面，应该出错的");
            return;
        }

        Ipad_ViewManager.Hide(_lastView);
    }

    void _SwitchView(Ipad_ViewName view)
    {
        // An open search panel is deleted first, even when the requested view is already current.
        if (null != SearchPanel.instance)
        {
            Ipad_ViewManager.Delete(Ipad_ViewName.SearchPanel_Ipad);
        }

        // Choosing the current view again stops here, so its child views are kept.
        if (view == _lastView)
        {
            return;
        }

        if (_lastView != Ipad_ViewName.None)
        {
            Ipad_ViewManager.Delete(_lastView);
        }
        Ipad_ViewManager.Show(view);
        _lastView = view;

        // Child views belong to the previous content view, so they are deleted after each real
        // switch.
        ClearChildView();
    }

    /// <summary>
    /// Views opened on top of the current content view; AddChildView appends, RemoveChildView drops
    /// one, ClearChildView deletes all.
    /// </summary>
    List<Ipad_ViewName> _myChildView = new List<Ipad_ViewName>();

    public void ClearChildView()
    {
        if (_myChildView.Count > 0)
        {
            for (int i = 0; i < _myChildView.Count; i++)
            {
                Ipad_ViewManager.Delete(_myChildView[i]);
            }
            _myChildView.Clear();

            // Unused assets are unloaded and a collection forced only when something was actually
            // deleted.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    public void AddChildView(Ipad_ViewName name)
    {
        _myChildView.Add(name);
    }
    /// <summary>
    /// Drops the name from the list without deleting the view; the purchase panel deletes its view
    /// before calling this. With duplicate names only the first entry is removed.
    /// </summary>
    public void RemoveChildView(Ipad_ViewName name)
    {
        if (_myChildView.Contains(name))
        {
            _myChildView.Remove(name);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
}
