/*
 * Login view: fills the account and password from saved login info when "remember password" was
 * on. It checks that both fields are filled and calls `ModelManager.OnLogin`. On success it
 * deletes the cached main views; trial accounts first go through `_SetTryout`, which reads the
 * store experience list and may ask the user to accept an invitation. Every path of `_SetTryout`
 * calls back into `_LoginFinishSyncData`, possibly with a follow-up action. That method syncs
 * goods, shows the success popup, opens `loginSuccessBackView`, and then runs `loginSuccessAction`
 * and the follow-up. Static fields set by other views are reset in `OnDestroy`.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.sytelor;

//登录
public class My_Login : MonoBehaviour
{
    /// <summary>
    /// View opened after a successful login; callers may change it before this view is used, and
    /// `OnDestroy` resets it to My.
    /// </summary>
    public static ViewName loginSuccessBackView = ViewName.My;

    public static System.Action backAction;
    /// <summary>
    /// Optional hooks set by callers; both are cleared in `OnDestroy` so they apply to one use of
    /// the view only.
    /// </summary>
    public static System.Action loginSuccessAction;

    [SerializeField] private GameObject _back; //返回按钮
    [SerializeField] private UIInput _account; //账号输入框
    [SerializeField] private UIInput _password; //密码输入框
    [SerializeField] private GameObject _rembPasw; //记住密码开关
    [SerializeField] private GameObject _login; //登录按钮
    [SerializeField] private GameObject _forgot; //忘记密码按钮
    [SerializeField] private GameObject _register; //注册按钮
    [SerializeField] private GameObject _agreed; //注册协议同意开关
    [SerializeField] private GameObject _openTerms; //打开注册协议按钮

    UISprite _agressSp; //是否同意注册协议的精灵
    UISprite _mRembPaswSp; //记住密码的精灵
    bool _isRembPasw; //是否记住密码
    /// <summary>
    /// Fetched on first use and cached in `_mRembPaswSp`.
    /// </summary>
    UISprite _rembPaswSp
    {
        get
        {
            if (null == _mRembPaswSp)
            {
                _mRembPaswSp = _rembPasw.GetComponent<UISprite>();
            }
            return _mRembPaswSp;
        }
    }
    /// <summary>
    /// Starts as agreed, so registration is allowed until the switch is turned off.
    /// </summary>
    bool _isAgreed = true; //是否同意协议


    void Start()
    {
        _agressSp = _agreed.GetComponent<UISprite>();

        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_rembPasw).onClick += _OnRembPasw;
        UIEventListener.Get(_login).onClick += _OnLogin;
        UIEventListener.Get(_forgot).onClick += _OnForgot;
        UIEventListener.Get(_register).onClick += _OnRegister;
        UIEventListener.Get(_agreed).onClick += _OnAgreed;
        UIEventListener.Get(_openTerms).onClick += _OnOpenTerms;

        _InitAccoPasw();
    }

    void OnDestroy()
    {
        backAction = null;

        loginSuccessAction = null;

        loginSuccessBackView = ViewName.My;
    }

    void _OnBack(GameObject g)
    {
        if (null != backAction)
        {
            backAction();
        }
        ViewManager.Delete(ViewName.My_Login);
    }

    //初始化账号名和密码
    void _InitAccoPasw()
    {
        // The saved remember flag sets the switch; the account and password are only restored when
        // it is on.
        _isRembPasw = LoginInfo.Read().KeepPassword;
        _SetRembPaswState(_isRembPasw);
        if (_isRembPasw)
        {
            _account.value = LoginInfo.Read().Account;
            _password.value = LoginInfo.Read().Password;
        }
        else
        {
            _account.value = string.Empty;
            _password.value = string.Empty;
        }
    }

    //设置是否记住密码
    void _OnRembPasw(GameObject g)
    {
        // Only the flag and sprite change here; the choice is passed to `ModelManager.OnLogin` on
        // the next login.
        _isRembPasw = !_isRembPasw;

        _SetRembPaswState(_isRembPasw);
    }

    //设置记住密码状态
    void _SetRembPaswState(bool isRembPasw)
    {
        _rembPaswSp.spriteName = isRembPasw ? "RembPasw1" : "RembPasw2";
    }


    //登录按钮点击，获取登录信息，发送登录请求
    void _OnLogin(GameObject g)
    {
        string account = _account.value;
        string password = _password.value;

        if (string.IsNullOrEmpty(account))
        {
            Debug.Log("账号不能为空");
            PopupManager.Prompt("请输入您的账号名或注册的手机号码");
            return;
        }

        if (string.IsNullOrEmpty(password))
        {
            Debug.Log("密码不能为空");
            PopupManager.Prompt("请输入您的密码");
            return;
        }

        PopupManager.ShowLoading("正在登录，请稍后……");
        ModelManager.OnLogin(account, password, _isRembPasw, (KeyValuePair<bool, TokenResponseModel> kv) =>
        {
            if (kv.Key)//如果请求成功
            {
                ViewManager.Delete(ViewName.MainView);
                ViewManager.Delete(ViewName.ProductView);
                ViewManager.Delete(ViewName.Design);
                ViewManager.Delete(ViewName.MyDesign);
                // `_LoginFinishSyncData` fits `Action<Action>`, so `_SetTryout` can pass it a
                // follow-up action; other account types call it with no follow-up.
                if (ModelManager.OnGetAccountType() == AccountType.Tryout)
                {
                    _SetTryout(_LoginFinishSyncData);
                }
                else
                {
                    _LoginFinishSyncData();
                }

            }
            else
            {
                // On success the loading popup stays open until `_LoginFinishSyncData` closes it.
                Loading.Close();
                PopupManager.ShowTitleBtn(kv.Value.errmsg, "我知道了");
            }
        });

        
    }

    /// <summary>
    /// `callback` is handed an optional action (or null) to run after the login sync finishes.
    /// Every path below calls it when it is non-null, some only after the user answers a dialog.
    /// </summary>
    void _SetTryout(System.Action<System.Action> callback)
    {
        ModelInfo.GetStoreExperienceList((list_kv) => 
        {
            if (list_kv.Key)
            {
                List<StoreExperienceListItem> list = list_kv.Value.list;

                if (null != list && list.Count > 0)
                {
                    // A single entry triggers a prompt only when its status is invite; any other
                    // status goes straight on.
                    if (list.Count == 1)
                    {
                        if (list[0].GetStatus() == StoreStatus.invite)
                        {
                            // Loading is hidden while the dialog waits and switched back on before
                            // the flow continues.
                            PopupManager.SwitchLoading(false);

                            string title = "是否接受" + list[0].store_name + "对您发出的邀请体验?";
                            string content = "确认邀请后将直接进入该店铺进行体验，您也可以在“我的”->“体验店铺”中手动选择接受更多体验邀请";

                            PopupManager.ShowTitleIconContentBtns(title, content, "确认", "取消", () => 
                            {
                                PopupManager.SwitchLoading(true);
                                // Accepting sends the store id. The callback runs whether or not
                                // the request succeeded; success is only logged.
                                ModelInfo.GetExperienceStoreLogin((toExp_kv) =>
                                {
                                    if (toExp_kv.Key)
                                    {
                                        Debug.Log("单一店铺邀请，切换自动关联体验店铺成功");
                                    }

                                    if (null != callback)
                                    {
                                        callback(null);
                                    }
                                }, list[0].id);
                            }, ()=> {
                                PopupManager.SwitchLoading(true);
                                if (null != callback)
                                {
                                    callback(null);
                                }
                            });
                        }
                        else if (null != callback)
                        {
                            callback(null);
                        }
                    }
                    else //两个及以上邀请
                    {
                        // `nameList` collects every invited store and `nameList1` every invited
                        // store after the first. For example, invites A, B and C give "A、B、C" and
                        // "B、C".
                        string nameList = string.Empty; //邀请列表，使用"、"分开
                        string nameList1 = string.Empty;
                        bool isExp = false; //判断列表中有没有已体验的
                        StoreExperienceListItem firstInvate = null; //判断列表中有没有待接受的，第一个待接受的对象

                        for (int i = 0; i < list.Count; i++)
                        {
                            StoreStatus status = list[i].GetStatus();

                            if (status == StoreStatus.invite) //所有待接受的
                            {
                                if (null == firstInvate)
                                {
                                    firstInvate = list[i];
                                    nameList = list[i].store_name;
                                }
                                else
                                {
                                    nameList = nameList + "、" + list[i].store_name;

                                    if (string.IsNullOrEmpty(nameList1))
                                    {
                                        nameList1 += list[i].store_name;
                                    }
                                    else
                                    {
                                        nameList1 = nameList1 + "、" + list[i].store_name;
                                    }
                                }
                            }
                            else if (status == StoreStatus.experience)
                            {
                                isExp = true;
                            }
                        }

                        // A store already in experience takes priority: no accept dialog appears,
                        // and after login a reminder lists all pending invitations if there are
                        // any.
                        if (isExp)//如果有已经体验的店铺，直接进入首页，并弹框提示还有体验邀请
                        {
                            if (null != callback)
                            {
                                callback(() => 
                                {
                                    if (!string.IsNullOrEmpty(nameList))
                                    {
                                        PopupManager.ShowTitleBtn("[F08129FF]" + nameList + "[-][474747FF]对您发出体验邀请，您可以在当前页面点击“[b]体验店铺[/b]”按钮，前往切换体验[-]", "知道了"
                                            , null, 1f, null, true, true);
                                    }
                                });
                            }
                        }
                        else if (null != firstInvate) //如果没有体验的店铺，但有被邀请的店铺
                        {
                            // With no active experience, the user is asked about the first
                            // invitation only.
                            PopupManager.SwitchLoading(false);

                            string title = "是否接受" + firstInvate.store_name + "对您发出的邀请体验?";
                            string content = "确认邀请后将直接进入该店铺进行体验，您也可以在[b]“我的”>“体验店铺”[/b]中手动选择接受更多体验邀请";

                            PopupManager.ShowTitleIconContentBtns(title, content, "确认", "取消", () =>
                            {
                                PopupManager.SwitchLoading(true);
                                ModelInfo.GetExperienceStoreLogin((toExp_kv) =>
                                {
                                    if (null != callback)
                                    {
                                        callback(() =>
                                        {
                                            // If accepting worked, the reminder lists only the
                                            // other invitations (`nameList1`); if it failed, all
                                            // of them (`nameList`).
                                            if (toExp_kv.Key)
                                            {
                                                if (!string.IsNullOrEmpty(nameList1))
                                                {
                                                    PopupManager.ShowTitleBtn("[F08129FF]" + nameList1 + "[-][474747FF]对您发出体验邀请，您可以在当前页面点击“[b]体验店铺[/b]”按钮，前往切换体验[-]", "知道了"
                                                    , null, 1f, null, true, true);
                                                }
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(nameList))
                                                {
                                                    PopupManager.ShowTitleBtn("[F08129FF]" + nameList + "[-][474747FF]对您发出体验邀请，您可以在当前页面点击“[b]体验店铺[/b]”按钮，前往切换体验[-]", "知道了"
                                                    , null, 1f, null, true, true);
                                                }
                                            }
                                        });
                                    }
                                }, firstInvate.id);

                            }, () =>
                            {
                                PopupManager.SwitchLoading(true);

                                if (null != callback)
                                {
                                    callback(null);
                                }
                            });
                        }
                        else if (null != callback) //所有店铺都体验过了
                        {
                            // Reached when two or more entries exist but none is invite or
                            // experience status.
                            callback(() =>
                            {
                                PopupManager.ShowTitleBtn("您的体验店铺都过期了，点击当前页面“体验店铺”查看详情", "好的"
                                    , null, 1f, null, true);
                            });
                        }
                    }
                }
                else if (null != callback) //没有邀请，没有体验，直接获取
                {
                    // A null or empty list means there is nothing to ask, so login continues at
                    // once.
                    callback(null);
                }
            }
            else
            {
                Debug.Log("3333333333333333");
                // A failed list request does not stop login.
                if (null != callback)
                {
                    callback(null);
                }
            }
        });
        
    }

    //登录后数据下载
    void _LoginFinishSyncData(System.Action finisn = null)
    {
        // Everything after login happens only once goods sync completes; the room scene sync below
        // is started too, but nothing waits on it.
        ModelManager.OnSyncGoods(() =>
        {
            PopupManager.CloseLoading("登录成功！", 1f, () =>
            {
                ViewManager.ShowVertical(loginSuccessBackView, 1f);
                ViewManager.Delete(ViewName.My_Login);

                //如果 登录成功后返回的界面是 我的， 跳转回
                if (loginSuccessBackView == ViewName.My)
                {
                    if (null != My.instance)
                    {
                        My.instance.SetUIVsInfo(true, true);
                    }

                    if (null != Members.instance)
                    {
                        Members.instance.SetUserName();
                    }
                }

                if (null != loginSuccessAction)
                {
                    loginSuccessAction();
                }

                if (null != Members.instance)
                {
                    Members.instance.UpdateOrderCarNum();
                }

                // The follow-up runs last, after the target view is shown, so reminders from
                // `_SetTryout` appear over it.
                if (null != finisn)
                {
                    finisn();
                }
            });
        });

        ModelManager.OnSyncRoomScene(() =>
        {

        });
    }

    //忘记密码，打开验证码，
    void _OnForgot(GameObject g)
    {
        Debug.Log("忘记密码");
        ViewManager.ShowVertical(ViewName.GetVerificationCode, UIManager.ScreenWidthRadio);
        // Runs right after `ShowVertical`, relying on `GetVerificationCode.instance` being set by
        // then.
        GetVerificationCode.instance.Forgot();
        ViewManager.Hide(ViewName.My_Login);
        GetVerificationCode.instance.backView = ViewName.My_Login;
        // The revise check type marks this code request as a password change rather than a
        // registration.
        GetVerificationCode.instance.phoneCheckType = MobilephoneCheckType.revise;
    }

    //进入填写手机号界面
    void _OnRegister(GameObject g)
    {
        // Without agreement the click only logs; the user sees no prompt.
        if (!_isAgreed)
        {
            Debug.Log("请同意买砖宝服务条款");
            return;
        }
        ViewManager.ShowVertical(ViewName.GetVerificationCode, 1f);
        ViewManager.Hide(ViewName.My_Login);
        GetVerificationCode.instance.backView = ViewName.My_Login;
        GetVerificationCode.instance.phoneCheckType = MobilephoneCheckType.register;
    }

    //注册协议是否同意
    void _OnAgreed(GameObject g)
    {
        _isAgreed = !_isAgreed;
        // The switch colour shows the state: select colour when agreed, `A1` otherwise.
        _agressSp.color = _isAgreed ? UIManager.Select : UIManager.A1;
    }

    //查看条款，打开协议界面
    void _OnOpenTerms(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.GALNENEX_Terms, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_Login);
        // Overwrites the static `backEvent` so leaving the terms view brings this login view back.
        GALNENEX_Terms.backEvent = () =>
        {
            ViewManager.ShowVertical(ViewName.My_Login, 1f);
        };

        Debug.Log("打开条款");
    }

}
