/*
 * First step of phone verification: it reads a phone number, checks its length locally, and asks
 * the server whether the number suits the current check type. Only then does it request a code and
 * open the code-entry panel. The check type comes from Ipad_MyView.instance.phoneCheckType, which
 * the opening view sets. Back and close can be overridden through backEvent and closeEvent; when
 * neither is set, the view returns to the login view.
 */
using System;
using UnityEngine;
using com.sytelor;

public class Ipad_GetVerificationCodeView : MonoBehaviour
{
    /// <summary>
    /// Optional override for the back button; when null, back returns to the login view. Close also
    /// falls back to this action when closeEvent is null.
    /// </summary>
    public Action backEvent;
    public Action closeEvent;

    //返回按钮
    [SerializeField]
    private GameObject _back;

    //关闭
    [SerializeField]
    private GameObject _close;

    //输入手机号
    [SerializeField]
    private UIInput _inputPhone;

    //获取验证码按钮
    [SerializeField]
    private GameObject _getBtn;

    public static Ipad_GetVerificationCodeView instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
		UIEventListener.Get(_close).onClick += _OnClose;
		UIEventListener.Get(_getBtn).onClick += _OnGetCode;
        
    }

    //返回登录界面
    private void _OnBack(GameObject g)
    {
        Debug.Log("返回");
        if (backEvent != null)
        {
            backEvent.Invoke();
        }
        else
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);
        }
    }

    //关闭界面
    private void _OnClose(GameObject g)
    {
        // Precedence is closeEvent, then backEvent, then the default return to login.
        if (closeEvent != null)
        {
            closeEvent.Invoke();
        }
        else if (backEvent != null)
        {
            backEvent.Invoke();
        }
        else
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);
        }
        Debug.Log("关闭");
    }

    //获取验证码
    private void _OnGetCode(GameObject g)
    {
        // Spaces around the number are trimmed, so only the inner text counts toward the length.
        string phone = _inputPhone.value.Trim();
        if (string.IsNullOrEmpty(phone))
        {
            PopupManager.Prompt("请输入正确的手机号码", 2f, 1f);
            return;
        }
        // Exactly 11 characters are required; a 10-character entry gets a popup that echoes the
        // number. Only the length is checked here.
        if (phone.Length != 11)
        {
            PopupManager.ShowTitleContentBtn("请输入正确的手机号码", "当前号码："+phone,"好的", null, 1f, null);
            return;
        }
        Debug.Log("获取验证码类型："+Ipad_MyView.instance.phoneCheckType);
        // Two chained requests: the number check, then the code request only if the check
        // succeeds.
        ModelInfo.CheckPhoneNumber(phone,Ipad_MyView.instance.phoneCheckType,(kv) => {
			// 如果查询手机号码成功
			if (kv.Key)
			{
				// The code-entry panel opens only when the request returns success.
				ModelInfo.GetVerifyCode(phone, (keyValue) =>
				{
					if (!keyValue.Key)
					{
						PopupManager.Prompt("获取失败，请稍后重试！", 2f, 1f);
						return;
					}
					// The entry view is hidden rather than deleted, and the number reaches the
					// code panel through its static instance right after Show.
					Ipad_ViewManager.Show(Ipad_ViewName.InputVerificationCodePanel);
					Ipad_ViewManager.Hide(Ipad_ViewName.GetVerificationCodePanel);
					Ipad_InputVerificationCodePanel.instance.SetPhoneNum(phone);
				});
			}
			else
			{
				string errmsg = kv.Value.errmsg;
				// Falls back to a generic retry message when the server's errmsg is empty.
				PopupManager.Prompt(string.IsNullOrEmpty(errmsg) ? "获取失败，请稍后重试！" : errmsg, 2f, 1f);
			}
        });
    }
}
