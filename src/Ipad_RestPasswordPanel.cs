/*
 * Takes a new password twice and sends it with ModelInfo.ChangePassword for phoneNum, which some
 * caller must assign beforehand. Awake and OnDestroy keep the static instance pointing at the live
 * panel. Where close and success lead depends on Ipad_MyView.instance.getCodeType.
 * persoCentRestPassw returns toward the personal center and hides the half background; any other
 * value goes to the login view. Back always steps back to the get-code panel.
 */
using System;

using UnityEngine;

using com.sytelor;

public class Ipad_RestPasswordPanel : MonoBehaviour
{
    public static Ipad_RestPasswordPanel instance;

    #region Window

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _close;

    [SerializeField]
    private UIInput _newPassword;
    [SerializeField]
    private UIInput _newPasswordAngin;
    [SerializeField]
    private GameObject _setPassword;

    /// <summary>
    /// This panel only reads phoneNum; it is passed to ChangePassword exactly as assigned, even if
    /// null or empty.
    /// </summary>
    public string phoneNum { get; set; }

    public Action backEvent;

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_setPassword).onClick += _Set;
    }

    #endregion

    #region Click

    /// <summary>
    /// Back deletes both this panel and the code entry panel, so only the get-code panel stays in
    /// the flow.
    /// </summary>
    private void _OnBack(GameObject g)
    {
        Debug.Log("返回");
        Ipad_ViewManager.Show(Ipad_ViewName.GetVerificationCodePanel);
        Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
        Ipad_ViewManager.Delete(Ipad_ViewName.RestPasswordPanel);
    }
    private void _OnClose(GameObject g)
    {
        Debug.Log("关闭 " + Ipad_MyView.instance.getCodeType.ToString());

        // Both branches delete all three panels of the code flow and reset the code type to none.
        // They differ only in which view is shown and what else is restored.
        if (Ipad_MyView.instance.getCodeType == GetCodeType.persoCentRestPassw)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.PersonalCenterView);
            Ipad_ViewManager.Delete(Ipad_ViewName.RestPasswordPanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);

            HalfBgPanel.instance.Hide();

            Ipad_MyView.instance.getCodeType = GetCodeType.none;
        }
        else
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
            Ipad_ViewManager.Delete(Ipad_ViewName.RestPasswordPanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);

            // On the login branch, the login view's OnOpen runs after it has been shown again.
            Ipad_LoginView.instance.OnOpen();

            Ipad_MyView.instance.getCodeType = GetCodeType.none;
        }
    }
    private void _Set(GameObject g)
    {
        string password1 = _newPassword.value;
        // The checks run in order: empty first entry, empty second entry, then mismatch. The first
        // failure shows a 2-second prompt and returns before any request is sent.
        if (string.IsNullOrEmpty(password1))
        {
            PopupManager.Prompt("请输入新密码", 2f);
            return;
        }
        string password2 = _newPasswordAngin.value;
        if (string.IsNullOrEmpty(password2))
        {
            PopupManager.Prompt("请再次输入密码", 2f);
            return;
        }
        if (password1 != password2)
        {
            PopupManager.Prompt("您输入的两次密码不一致！", 2f);
            return;
        }

        string strprom = "正在修改，请稍后……";
        Transform tran = Ipad_ViewManager.RootTrans;
        // The loading popup is attached to the view root. The callback closes it first, whatever
        // the result.
        PopupManager.ShowLoading(strprom, false, -15f, 1f, tran);

        ModelInfo.ChangePassword(phoneNum, password1,
            kv =>
            {
                Loading.Close();

                if (kv.Key)
                {
                    Debug.Log("修改密码成功");
                    PopupManager.ShowTitleBtn("成功啦！悄悄记下，不要再告诉别人咯~", "好的",
                        () =>
                        {
                            // The code type is read when the success popup is confirmed, not when
                            // the request was sent.
                            if (Ipad_MyView.instance.getCodeType == GetCodeType.persoCentRestPassw)
                            {
                                Ipad_ViewManager.Delete(Ipad_ViewName.RestPasswordPanel);
                                Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
                                Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);

                                HalfBgPanel.instance.Hide();
                            }
                            else
                            {
                                Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
                                Ipad_ViewManager.Delete(Ipad_ViewName.RestPasswordPanel);
                            }
                        },
                        1f, null, true, false);
                }
                else
                    PopupManager.Prompt(kv.Value.errmsg, 2f);
            });
    }

    #endregion
}
