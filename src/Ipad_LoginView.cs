/*
 * Login panel that opens and closes with alpha, scale and position tweens over a half background.
 * It restores a saved account and password when remember-password is on, and signs in through
 * ModelManager.OnLogin. On success it deletes the login and content views, closes any open room
 * scene and syncs data. For a tryout account it first checks store experience invitations and may
 * ask the user to accept one. The forgot-password and register buttons set Ipad_MyView flags that
 * the verification and registration panels read later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class Ipad_LoginView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is non-null only while the login view exists.
    /// </summary>
    public static Ipad_LoginView instance;

    [Header("显示隐藏登录框"), SerializeField]
    private TweenAlpha _tweenA;

    [SerializeField]
    private TweenScale _tweens;

    [SerializeField]
    private TweenPosition _tweenPos;

    [SerializeField]
    private GameObject _close;

    [SerializeField]
    private GameObject _rembPasw;

    private UISprite _mRembPaswSp;

    /// <summary>
    /// Guards OnOpen and _OnClose against repeated calls, and tells _OnDelete whether the tween
    /// that just finished was the closing one.
    /// </summary>
    private bool _isOpen;

    /// <summary>
    /// Current remember-password state: it is read from LoginInfo on start, flipped by the button
    /// and passed to OnLogin.
    /// </summary>
    private bool _isRembPasw;

    [Header("输入登录"), SerializeField]
    private UIInput _account;

    [SerializeField]
    private UIInput _password;

    [SerializeField]
    private GameObject _login;

    [Header("找密码、注册"), SerializeField]
    private GameObject _forget;

    [SerializeField]
    private GameObject _register;

    [SerializeField]
    private GameObject _agreed;

    [SerializeField]
    private GameObject _terms;

    public Ipad_ViewName backView = Ipad_ViewName.None;

    /// <summary>
    /// Starts true; registration is refused while it is false, and the checkbox color follows it.
    /// </summary>
    private bool _isAgreed = true;

    //第一次创建之后缓存一次
    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

	// Use this for initialization
	private void Start () 
    {
        _InitAccoPasw();
        // The alpha tween's finish event fires after opening and after closing, so _OnDelete
        // checks _isOpen to delete the view only after a close.
        EventDelegate.Add(_tweenA.onFinished, _OnDelete);
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_login).onClick += _OnLogin;
        UIEventListener.Get(_forget).onClick += _OnForgot;
        UIEventListener.Get(_register).onClick += _OnRegister;
        UIEventListener.Get(_agreed).onClick += _OnAgreed;
        UIEventListener.Get(_terms).onClick += _OnOpenTerms;
        UIEventListener.Get(_rembPasw).onClick += _OnRembPasw;
	}

    public void OnOpen()
    {
        if (_isOpen)
        {
            return;
        }
        // The half background is shown before the tweens play forward.
        Ipad_ViewManager.Show(Ipad_ViewName.HalfBgPanel);
        HalfBgPanel.instance.Show();
        _isOpen = true;
        _tweenA.Play(true);
        _tweenPos.Play(true);
        _tweens.Play(true);
    }

    //关闭登陆界面
    private void _OnClose(GameObject g)
    {
        if (!_isOpen)
        {
            return;
        }
        // HalfBgPanel may already be gone, hence the null check; the tweens then play in reverse,
        // and the view is deleted when the alpha tween finishes.
        if (null != HalfBgPanel.instance)
        {
            HalfBgPanel.instance.Hide();
        }
        _isOpen = false;
        _tweenA.Play(false);
        _tweenPos.Play(false);
        _tweens.Play(false);
    }

    //删除界面
    private void _OnDelete()
    {
        if (!_isOpen)
        {
            Ipad_ViewManager.Delete(Ipad_ViewName.LoginView);
        }
    }

    /// <summary>
    /// Gets the remember-password button's UISprite on first use and caches it in _mRembPaswSp.
    /// </summary>
    private UISprite _rembPaswSp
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

    private void _InitAccoPasw()
    {
        // Saved login info decides the toggle; the fields are filled from it only when the toggle
        // is on, otherwise they are cleared.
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

    //记住密码
    private void _OnRembPasw(GameObject g)
    {
        _isRembPasw = !_isRembPasw;
        _SetRembPaswState(_isRembPasw);
    }

    //设置记住密码图标
    private void _SetRembPaswState(bool isRembPasw)
    {
        // The sprite name picks the checked or unchecked icon.
        _rembPaswSp.spriteName = isRembPasw ? "RembPasw1" : "RembPasw2";
    }

    //登录
    private void _OnLogin(GameObject g)
    {
        string account = _account.value;
        string password = _password.value;
        // The account is checked before the password; each failure shows a prompt and stops before
        // any loading popup opens.
        if (string.IsNullOrEmpty(account))
        {
            Debug.Log("账号不能为空");
            PopupManager.Prompt("请输入您的账号名或注册的手机号码", 2f, 1f);
            return;
        }
        if (string.IsNullOrEmpty(password))
        {
            Debug.Log("密码不能为空");
            PopupManager.Prompt("请输入您的密码", 2f, 1f);
            return;
        }
		string str = "正在登录，请稍后……";
		Transform trans = Ipad_ViewManager.RootTrans;
		PopupManager.ShowLoading(str, false, -15f, 1f, trans);
		// The loading popup stays open through the later data sync; it is closed here only on
		// failure, and on success by CloseLoading in _LoginFinishSyncData.
		ModelManager.OnLogin(account, password, _isRembPasw, (kv) =>
		{
		    
            if (kv.Key)
            {
				Ipad_ViewManager.Delete(Ipad_ViewName.LoginView);
                Ipad_ViewManager.Delete(Ipad_ViewName.HalfBgPanel);

                Ipad_ViewManager.Delete(Ipad_ViewName.CartView);
                Ipad_ViewManager.Delete(Ipad_ViewName.ProductView);
                Ipad_ViewManager.Delete(Ipad_ViewName.DesignView);
                Ipad_ViewManager.Delete(Ipad_ViewName.CartView);
                Ipad_ViewManager.Delete(Ipad_ViewName.SceneView);
                // Any open room scene is closed with an empty callback, and the login flow does
                // not wait for it.
                if (AppConfig.CurrentRoomSceneInstance != null)
                {
                    AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() =>
                    {
                        
                    }, true);
                }
                
                // For tryout accounts the invitation check runs first, and the action it passes
                // back runs after syncing.
                if (ModelManager.OnGetAccountType() == AccountType.Tryout)
                {

                    _SetTryout((done) =>
                    {
                        _LoginFinishSyncData(done);
                    });
                }
                else
                {
                    _LoginFinishSyncData();
                }
            }
            else
            {
                Debug.Log("登录失败 " + kv.Value.errmsg);
				Loading.Close();
                PopupManager.Prompt(kv.Value.errmsg, 2f, 1f);
            }
		});
    }

    /// <summary>
    /// Fetches the account's store experience list and ends every path with one call of callback,
    /// when it is set, passing null or an action to show after login. Dialog paths call it only
    /// after the user chooses. A failed request or an empty list passes null.
    /// </summary>
    private void _SetTryout(Action<Action> callback)
    {
        ModelInfo.GetStoreExperienceList((list_kv) =>
        {
            if (list_kv.Key)
            {
                List<StoreExperienceListItem> list = list_kv.Value.list;
                if (list != null && list.Count > 0)
                {
                    if (list.Count == 1)
                    {
                        // A single store prompts only when it is an invitation. Confirming
                        // switches to it through GetExperienceStoreLogin, whatever the result;
                        // either choice continues login with no follow-up message.
                        if (list[0].GetStatus() == StoreStatus.invite)
                        {
                            // The loading popup is hidden while the dialog is up and shown again
                            // on either button, because data sync still follows.
                            PopupManager.SwitchLoading(false);
                            string titleStr = string.Format("是否接受{0}对您发出的邀请体验?", list[0].store_name);
                            string contentStr = "确认邀请后将直接进入该店铺进行体验，您也可以在“我的”->“体验店铺”中手动选择接受更多体验邀请";
                            PopupManager.ShowTitleIconContentBtns(titleStr, contentStr, "确认", "取消",
                            () =>
                            {
                                PopupManager.SwitchLoading(true);
                                ModelInfo.GetExperienceStoreLogin((toExp_kv) =>
                                {
                                    if (toExp_kv.Key)
                                    {
                                        Debug.Log("单一店铺邀请，切换自动关联体验店铺成功");
                                    }
                                    if (callback != null)
                                    {
                                        callback(null);
                                    }
                                }, list[0].id);
                            },
                            () =>
                            {
                                PopupManager.SwitchLoading(true);
                                if (callback != null)
                                {
                                    callback(null);
                                }
                            });
                        }
                        else
                        {
                            if (callback != null)
                            {
                                callback(null);
                            }
                        }

                    }
                    else
                    {
                        // With several stores, the loop collects invitations: nameList holds all
                        // invited names, nameList1 all but the first, and firstInvate the first
                        // invited item. Any store in experience status sets hasOrder. For example,
                        // invites A, B and C give nameList "A、B、C" and nameList1 "B、C".
                        string nameList = string.Empty;
                        string nameList1 = string.Empty;
                        bool hasOrder = false;
                        StoreExperienceListItem firstInvate = null;
                        for (int i = 0; i < list.Count; i++)
                        {
                            StoreStatus type = list[i].GetStatus();
                            if (type == StoreStatus.invite)
                            {
                                if (firstInvate == null)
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
                            else if (type == StoreStatus.experience)
                            {
                                hasOrder = true;
                            }
                        }
                        // If any store is already in experience, no dialog opens; the invitations
                        // are only listed in a message after login.
                        if (hasOrder)
                        {
                            if (callback != null)
                            {
                                callback(() =>
                                {
                                    if (!string.IsNullOrEmpty(nameList))
                                    {
                                        // The message wraps the names in NGUI color markup and
                                        // bolds the button name.
                                        string msgStr = "[F08129FF]" + nameList + "[-][474747FF]对您发出体验邀请，您可以在当前页面点击“[b]体验店铺[/b]”按钮，前往切换体验[-]";
                                        PopupManager.ShowTitleBtn(msgStr, "知道了", null, 1f, null, true, true);
                                    }
                                });
                            }
                        }
                        else if(firstInvate != null)
                        {
                            // With no active experience but at least one invitation, the first
                            // invited store is offered. After a successful switch the follow-up
                            // lists the remaining names (nameList1), and after a failure it lists
                            // all of them (nameList).
                            PopupManager.SwitchLoading(false);
                            string titleStr = string.Format("是否接受{0}对您发出的邀请体验?", firstInvate.store_name);
                            string contentStr = "确认邀请后将直接进入该店铺进行体验，您也可以在[b]“我的”>“体验店铺”[/b]中手动选择接受更多体验邀请";
                            PopupManager.ShowTitleIconContentBtns(titleStr, contentStr, "确认", "取消",
                            ()=> {
                                PopupManager.SwitchLoading(true);
                                ModelInfo.GetExperienceStoreLogin((toExp_kv) =>
                                {
                                    if (callback != null)
                                    {
                                        callback(()=> {
                                            if (toExp_kv.Key)
                                            {
                                                if (!string.IsNullOrEmpty(nameList1))
                                                {
                                                    string msgStr = "[F08129FF]" + nameList1 + "[-][474747FF]对您发出体验邀请，您可以在当前页面点击“[b]体验店铺[/b]”按钮，前往切换体验[-]";
                                                     PopupManager.ShowTitleBtn(msgStr, "知道了", null, 1f, null, true, true);
                                                }
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(nameList))
                                                {
                                                    string msgStr = "[F08129FF]" + nameList + "[-][474747FF]对您发出体验邀请，您可以在当前页面点击“[b]体验店铺[/b]”按钮，前往切换体验[-]";
                                                     PopupManager.ShowTitleBtn(msgStr, "知道了", null, 1f, null, true, true);
                                                }
                                            }
                                        });
                                    }
                                }, firstInvate.id);
                            },
                            ()=> {
                                PopupManager.SwitchLoading(true);
                                if (callback != null)
                                {
                                    callback(null);
                                }
                            });
                        }
                        else
                        {
                            // No store is in invite or experience status, so the follow-up shows
                            // the expired message.
                            if (callback != null)
                            {
                                callback(() =>
                                {
									PopupManager.ShowTitleBtn("您的体验店铺都过期了，点击当前页面“体验店铺”查看详情", "好的", null, 1f, null, true, false);
                                });
                            }
                        }
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(null);
                    }
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(null);
                }
            }
        });
    }

    /// <summary>
    /// Refreshes the My view, then starts the room-scene and goods syncs. Only goods-sync
    /// completion closes the loading popup with the success text, after which finisn runs.
    /// </summary>
    private void _LoginFinishSyncData(Action finisn = null)
    {
        Ipad_MyView.instance.SetUI();
        com.sytelor.ModelManager.OnSyncRoomScene(() => { });
        com.sytelor.ModelManager.OnSyncGoods(() =>
        {
            PopupManager.CloseLoading("登录成功！", 1, () =>
            {
                if (finisn != null)
                {
                    finisn();
                }
            });
        });
        com.sytelor.ModelManager.OnSyncRoomScene(() => { });
    }

    //忘记密码
    private void _OnForgot(GameObject g)
    {
        Debug.Log("忘记密码");
        Ipad_ViewManager.Show(Ipad_ViewName.GetVerificationCodePanel);
        Ipad_ViewManager.Hide(Ipad_ViewName.LoginView);
        // Sets the check type and code type that the verification views read, and overrides the
        // code view's back action to return here and reset getCodeType to none.
        Ipad_MyView.instance.phoneCheckType = MobilephoneCheckType.retrieve;
        Ipad_MyView.instance.getCodeType = GetCodeType.loginRestPassw;
        // The code view's static instance is used right after Show, so the panel must exist by
        // then.
        Ipad_GetVerificationCodeView.instance.backEvent = () =>
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);
            Ipad_MyView.instance.getCodeType = GetCodeType.none;
        };
    }

    //注册
    private void _OnRegister(GameObject g)
    {
        // Registration stops with only a log message unless the terms checkbox is on.
        if (!_isAgreed)
        {
            Debug.Log("请同意买砖宝服务条款");
            return;
        }
        Debug.Log("免费注册");
        Ipad_ViewManager.Show(Ipad_ViewName.RegisteredPanel);
        Ipad_ViewManager.Hide(Ipad_ViewName.LoginView);
        // loginRegistered makes the final registration panel's close button return to the login
        // view.
        Ipad_MyView.instance.getCodeType = GetCodeType.loginRegistered;
    }

    //同意银钉盒子条款
    private void _OnAgreed(GameObject g)
    {
        _isAgreed = !_isAgreed;
        // The checkbox color follows the state: UIManager.Select when agreed, UIManager.A1
        // otherwise.
        _agreed.GetComponent<UISprite>().color = _isAgreed ? UIManager.Select : UIManager.A1;
    }

    //打开条款
    private void _OnOpenTerms(GameObject g)
    {
        Debug.Log("打开条款");
    }
}
