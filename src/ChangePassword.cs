/*
 * Lets the user set a new password for an account already verified by phone code. The password is
 * entered twice, both fields must be filled and equal, and it is then sent with `phoneNum` through
 * `ModelInfo.ChangePassword`. `phoneNum` has to be assigned before the confirm button is pressed;
 * `ConfirmVerificationCode` writes it after a successful code check. On success a dialog leads
 * back to the My view and deletes both this view and the verification view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.sytelor;

//修改密码
public class ChangePassword : MonoBehaviour {
    /// <summary>
    /// Set in `Awake` and cleared in `OnDestroy`, so other views can only reach this component
    /// while it exists.
    /// </summary>
    public static ChangePassword instance;

    public string phoneNum { get; set; }

    /// <summary>
    /// Static, so whatever a caller stores here survives until `OnDestroy` puts it back to the
    /// default.
    /// </summary>
    public static ViewName backView = ViewName.ConfirmVerificationCode;

    [SerializeField] private GameObject _back; //返回按钮
    [SerializeField] private UIInput _password; //密码输入框
    [SerializeField] private UIInput _passwordAngin; //确认密码输入框
    [SerializeField] private GameObject _comfirm; //确认修改按钮

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UIEventListener.Get(_comfirm).onClick += _Change;
        UIEventListener.Get(_back).onClick += _OnBack;
    }

    void OnDestroy()
    {
        instance = null;
        // Restores the default so the next opening returns to the verification view unless a
        // caller sets otherwise.
        backView = ViewName.ConfirmVerificationCode;
    }

    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(backView, UIManager.ScreenWidthRadio);
        ViewManager.Delete(ViewName.ChangePassword);
    }

    void _Change(GameObject g)
    {
        string password = _password.value;
        string passwordAgin = _passwordAngin.value;

        if (string.IsNullOrEmpty(password))
        {
            PopupManager.Prompt("请输入新密码");
            return;
        }

        if (string.IsNullOrEmpty(passwordAgin))
        {
            PopupManager.Prompt("请在确认框输入新密码");
            return;
        }

        if (!password.Equals(passwordAgin))
        {
            PopupManager.Prompt("您输入的两次密码不一致，请重新输入");
            // Only the confirmation field is cleared on a mismatch; the first entry is kept.
            _passwordAngin.value = string.Empty;
            return;
        }

        // If `phoneNum` was never assigned, a null number is sent.
        ModelInfo.ChangePassword(phoneNum, password, (KeyValuePair<bool, ChangePasswordResponseModel> kv) => 
        {
            if (kv.Key)
            {
                PopupManager.ShowTitleBtn("密码修改成功\n点击确定回到”我的“页面", "确认", () =>
                {
                    ViewManager.ShowVertical(ViewName.My, 1f);
                    ViewManager.Delete(ViewName.ChangePassword);
                    ViewManager.Delete(ViewName.ConfirmVerificationCode);
                }, UIManager.ScreenWidthRadio);
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg);
            }
        });
    }

}
