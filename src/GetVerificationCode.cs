/*
 * Drives the phone-number entry screen shared by registration and password recovery. Callers pick
 * the mode with Register or Forgot, which set the title, the hint, the back icon, whether the
 * terms toggle shows, and the action stored in _getCodeEvent. One of them has to run before Get
 * Code is pressed, because that stored action is handed to the confirm-code screen. Get Code
 * checks the number with the server using phoneCheckType, requests an SMS code, and then shows
 * ConfirmVerificationCode set up to come back here and run the stored action.
 */
using com.sytelor;
using System;
using UnityEngine;

// 获取验证码通用界面
public class GetVerificationCode : MonoBehaviour
{
    /* ********
     * Unity Function
     */
    public static GetVerificationCode instance;
    /// <summary>
    /// The static field holds the live instance while this object exists, and OnDestroy clears it
    /// again.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }
    // UIInput - 手机
    [SerializeField]
    private UIInput _phone;
    // Obj - 获取验证码
    [SerializeField]
    private GameObject _getCode;
    // UILabel - 标题
    [SerializeField]
    private UILabel _title;
    // UILabel - 说明
    [SerializeField]
    private UILabel _instructions;


    [Header("服务条款")]
    // Obj - 同意服务条款
    [SerializeField]
    private GameObject _agreed;
    /// <summary>
    /// This view is shown when the close button is pressed; it defaults to the login view.
    /// </summary>
    public ViewName backView = ViewName.My_Login;
    // Obj - 打开服务条款
    [SerializeField]
    private GameObject _openTerms;
    // Obj - 登录
    [SerializeField]
    private GameObject _login;
    // Obj - 关闭
    [SerializeField]
    private GameObject _close;
    // Sprite - 返回图标
    private UISprite _backSp { get { return _close.GetComponent<UISprite>(); } }
    // 检查手机类型（已注册、未注册）
    public MobilephoneCheckType phoneCheckType { get; set; }
    // 是否是注册
    private bool _isRegister = true;
    // 是否同意协议
    private bool _isAgreed = true;
    /// <summary>
    /// Cached in Start from the agree toggle and recoloured each time the toggle is pressed.
    /// </summary>
    private UISprite _agressSp;
    // Item - 获取验证码事件
    private Action _getCodeEvent;

    void Start()
    {
        _agressSp = _agreed.GetComponent<UISprite>();
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_getCode).onClick += _OnGetCode;
        UIEventListener.Get(_login).onClick += _OnLogin;
        UIEventListener.Get(_agreed).onClick += _OnAgreed;
        UIEventListener.Get(_openTerms).onClick += _OnOpenTerms;
    }
    public void Register()
    {
        // Register mode enforces the terms toggle in _OnGetCode and sends a confirmed code on to
        // the profile-completion view.
        _isRegister = true;
        _backSp.spriteName = "Icon_Close";
        _Invoke();
        _title.text = "免费注册，自己设计";
        _instructions.text = "注册成功后，可直接用手机号登录买砖宝";
        _agreed.SetActive(true);
        _getCodeEvent = _RegisterEvent;
    }
    public void Forgot()
    {
        _isRegister = false;
        _backSp.spriteName = "Icon_BackArrow";
        _Invoke();
        _title.text = "输入您绑定的手机号码";
        _instructions.text = "验证码将发送到您的手机";
        _agreed.SetActive(false);
        _getCodeEvent = _ChangePasswordEvent;
    }
    private void _Invoke()
    {
        // The back icon is resized to fit its new sprite 0.1 s later rather than at once.
        Invoke("_SetBackSpSize", .1f);
    }
    private void _SetBackSpSize()
    {
        _backSp.MakePixelPerfect();
    }
    private void _OnClose(GameObject g)
    {
        ViewManager.ShowVertical(backView, 1f);
        ViewManager.Delete(ViewName.GetVerificationCode);
    }
    private void _OnGetCode(GameObject g)
    {
        Debug.Log(_isRegister + "  " + _isAgreed);
        // In register mode with the terms unchecked, pressing Get Code does nothing beyond writing
        // a log line.
        if (_isRegister && !_isAgreed)
        {
            Debug.Log("请同意买砖宝服务条款");
            return;
        }
        Debug.Log("点击获取验证码" + _phone.value);
        if (string.IsNullOrEmpty(_phone.value))
        {
            PopupManager.Prompt("请填写正确的手机号码！", 2f);
            return;
        }
        // The server check uses phoneCheckType, which callers set to match the chosen mode.
        ModelInfo.CheckPhoneNumber(_phone.value, phoneCheckType, kv =>
        {
            if (kv.Key)
            {
                ModelInfo.GetVerifyCode(_phone.value, (keyValue) =>
                {
                    // 获取验证码
                });

                // The confirm screen is set up right after it is shown: its back target is this
                // view, its confirm action is the one chosen by Register or Forgot, and it
                // receives the number. This view is only hidden, not deleted, so its inputs
                // survive going back.
                ViewManager.ShowVertical(ViewName.ConfirmVerificationCode, UIManager.ScreenWidthRadio);
                ConfirmVerificationCode.instance.backView = ViewName.GetVerificationCode;
                ConfirmVerificationCode.instance.affirmEvent = _getCodeEvent;
                ConfirmVerificationCode.instance.SetNum = _phone.value;
                ViewManager.Hide(ViewName.GetVerificationCode);

            }
            else
            {
                string s = kv.Value.errmsg;
                // An empty server message falls back to a generic retry prompt.
                string errMsg = string.IsNullOrEmpty(s) ? "获取失败，请稍后重试！" : s;
                PopupManager.Prompt(errMsg, 2f);
            }
        });
    }
    private void _OnLogin(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_Login, UIManager.ScreenWidthRadio);
        ViewManager.Delete(ViewName.GetVerificationCode);
        // This view is deleted first, and the login view then gets a back action that shows it
        // again.
        My_Login.backAction = () => {
            ViewManager.ShowVertical(ViewName.GetVerificationCode, UIManager.ScreenWidthRadio);
        };
        Debug.Log("登录");
    }

    private void _RegisterEvent()
    {
        ViewManager.ShowVertical(ViewName.My_RegisterPerfectInfo, UIManager.ScreenWidthRadio);
        // 注册成功返回
    }

    private void _ChangePasswordEvent()
    {
        ViewManager.ShowVertical(ViewName.ChangePassword, UIManager.ScreenWidthRadio);
        // 修改密码返回
    }
    private void _OnAgreed(GameObject g)
    {
        // Flips the flag and tints the checkbox with the selected or the unselected colour.
        _isAgreed = !_isAgreed;
        _agressSp.color = _isAgreed ? UIManager.Select : UIManager.A1;
    }
    private void _OnOpenTerms(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.GALNENEX_Terms, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.GetVerificationCode);
        // The terms view gets a back action that shows this hidden view again.
        GALNENEX_Terms.backEvent = () => {
            ViewManager.ShowVertical(ViewName.GetVerificationCode, 1f);
        };
        Debug.Log("打开条款");
    }
}
