/*
 * Final registration step: takes a username and a password, checks them locally, and then asks the
 * server whether the username can be used. If so, it submits the username with phoneNum, which a
 * caller must set beforehand. Success shows a confirmation and returns to login, deleting this
 * view and the phone-entry view; a server failure closes the loading overlay and shows the
 * server's message.
 */
using com.sytelor;
using System.Text.RegularExpressions;
using UnityEngine;

// Register - 完善资料
public class Register_PerfectInfo : MonoBehaviour
{
    /* ********
    * Unity Function
    */
    public static Register_PerfectInfo instance;
    // Awake
    private void Awake()
    {
        instance = this;
    }
    // OnDestroy
    private void OnDestroy()
    {
        instance = null;
    }
    // Obj - 返回
    [SerializeField]
    private GameObject _back;
    // UIInput - 账号
    [SerializeField]
    private UIInput _user;
    // UIInput - 密码
    [SerializeField]
    private UIInput _password;
    // Obj - 短信号码
    public string phoneNum { get; set; }
    // Obj - 确定
    [SerializeField]
    private GameObject _affirm;
    // Monobehaviour
    void Start()
    {
        UIEventListener.Get(_affirm).onClick += _OnAffirm;
        UIEventListener.Get(_back).onClick += _OnBack;
    }
    // OnBack
    private void _OnBack(GameObject g)
    {
        // Back shows the code-confirmation view and then deletes this view.
        ViewManager.ShowVertical(ViewName.ConfirmVerificationCode, UIManager.ScreenWidthRadio);
        ViewManager.Delete(ViewName.My_RegisterPerfectInfo);
    }
    // OnAffirm
    private void _OnAffirm(GameObject g)
    {
        Summit();
    }
    private void Summit()
    {
        // The first two checks only write to the log, so the user sees no prompt for an empty
        // field or a short password.
        if (string.IsNullOrEmpty(_user.value) || string.IsNullOrEmpty(_password.value))
        {
            Debug.Log("密码和账号必须都填");
            return;
        }

        // A password of at least five characters passes, so "abcde" is accepted.
        if (_password.value.Length < 5)
        {
            Debug.Log("密码太短");
            return;
        }
        // The name must start with a letter followed by at least one letter or digit: "a1" passes,
        // while "a" and "1a" fail.
        if (!Regex.IsMatch(_user.value, @"^[a-zA-Z][a-zA-Z0-9]+$"))
        {
            PopupManager.ShowTitleBtn("用户名必须是字母或字母与数字的组合,且第一位不能是数字", "知道了", null);
            return;
        }
        PopupManager.ShowLoading("正在设置，请稍后……");
        ModelInfo.CheckUserName(_user.value, kv =>
        {
            if (kv.Key)
            {
                Debug.Log(_user.value + "  " + phoneNum + "   名字设置正确");
                // The account is submitted only after the server accepts the username, and the
                // loading overlay stays up across both requests.
                ModelInfo.SummitAccountInfo(_user.value, _password.value, phoneNum, (keyValue) =>
                {
                    Loading.Close();
                    if (keyValue.Key)
                    {
                        PopupManager.ShowLogoContent("恭喜您注册成功！", PopupManager.IconName.Icon_Success, UIManager.Select, 2f, () =>
                        {
                            ViewManager.ShowVertical(ViewName.My_Login, UIManager.ScreenWidthRadio);
                            ViewManager.Delete(ViewName.My_RegisterPerfectInfo);
                            ViewManager.Delete(ViewName.GetVerificationCode);
                        });
                    }
                    else
                    {
                        PopupManager.Prompt(keyValue.Value.errmsg, 2f);
                    }
                    // 提交账号密码信息
                });
            }
            else
            {
                Loading.Close();
                PopupManager.Prompt(kv.Value.errmsg, 2f);
            }
        });
    }
}
