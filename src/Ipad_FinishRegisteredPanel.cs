/*
 * Final step of account registration: it checks the entered user name and password, asks the
 * server whether the name is free, then submits the name, password and phoneNum. The checks run in
 * a fixed order, and each failure shows a popup and stops. The server work is two chained
 * callbacks: CheckUserName, then SummitAccountInfo only if the name is accepted. The loading popup
 * opened before them is closed in each result branch. The back and close buttons delete the
 * registration panels, and where close leads depends on Ipad_MyView.instance.getCodeType.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;

using com.sytelor;

public class Ipad_FinishRegisteredPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is non-null only while a panel is alive.
    /// </summary>
    public static Ipad_FinishRegisteredPanel instance;
    
    public Action backEvent;

    //返回按钮
    [SerializeField]
    private GameObject _back;

    //关闭按钮
    [SerializeField]
    private GameObject _close;

    [SerializeField]
    private UIInput _name;

    [SerializeField]
    private UIInput _password;

    [SerializeField]
    private GameObject _finish;

    /// <summary>
    /// Sent with the account in _OnFinish; this panel never assigns it, so it must be set from
    /// outside before Finish is pressed.
    /// </summary>
    public string phoneNum { get; set; }
    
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
        // Handlers are attached in Start, so buttons do nothing until Start has run.
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_finish).onClick += _OnFinish;
    }

    //返回上一个界面
    private void _OnBack(GameObject g)
    {
        // Back returns to RegisteredPanel and deletes both this panel and the code-entry panel, so
        // the verification code must be requested again.
        Ipad_ViewManager.Show(Ipad_ViewName.RegisteredPanel);
        Ipad_ViewManager.Delete(Ipad_ViewName.FinishRegisteredPanel);
        Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
    }

    //关闭界面
    private void _OnClose(GameObject g)
    {
        // loginRegistered is set by the login view's register button, so closing returns to login;
        // any other value only hides the half background. Both branches delete all three
        // registration panels.
        if (Ipad_MyView.instance.getCodeType == GetCodeType.loginRegistered)//注册进入此界面
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
            Ipad_ViewManager.Delete(Ipad_ViewName.FinishRegisteredPanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.RegisteredPanel);
        }
        else//我的界面进入此界面
        {
            HalfBgPanel.instance.Hide();
            Ipad_ViewManager.Delete(Ipad_ViewName.FinishRegisteredPanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.RegisteredPanel);
        }
    }

    //完成
    private void _OnFinish(GameObject g)
    {
        Debug.Log("完成");
		// Order of checks: an empty name or password first, then password length, then the name
		// pattern.
		if(string.IsNullOrEmpty(_name.value) || string.IsNullOrEmpty(_password.value))
		{
			PopupManager.ShowTitleBtn("密码和账号必须都填", "知道了", null, 1f, null);
			return;
		}
		// Five characters is the minimum: "abcd" is rejected and "abcde" passes.
		if(_password.value.Length<5)
		{
			PopupManager.ShowTitleBtn("密码太短", "知道了", null, 1f, null);
			return;
		}
        // 检查账号正则
        if (Regex.IsMatch(_name.value, "^[a-zA-Z][a-zA-Z0-9]+$"))
        {
            // The name pattern needs a letter followed by one or more letters or digits, so at
            // least two characters: "a1" passes, while "a" and "1a" reach the else-branch message.
            string str = "正在设置，请稍后……";
            Transform trans = Ipad_ViewManager.RootTrans;
            // The loading popup is parented to the view root and is closed by Loading.Close in
            // every server result branch.
            PopupManager.ShowLoading(str, false, -15f, 1f, trans);

            // kv.Key tells whether the server accepts the name; if it is rejected, the server's
            // errmsg is shown instead of submitting.
            ModelInfo.CheckUserName(_name.value, (kv) => {
                if (kv.Key)
                {
                    Debug.Log("名字设置正确");
                    ModelInfo.SummitAccountInfo(_name.value, _password.value, phoneNum, (keyValue) => 
                    {
                        Loading.Close();
                        // 如果提交账号资料成功
						if (keyValue.Key)
						{
							Debug.Log("设置成功"); 
							{
								// On success the My view opens and only this panel is deleted
								// here.
								Ipad_ViewManager.Show(Ipad_ViewName.My);
								Ipad_ViewManager.Delete(Ipad_ViewName.FinishRegisteredPanel);                        	
							}
						}
						else
						{
							// On failure the server's errmsg is shown for two seconds and the
							// panel stays open for another try.
							string errorStr = keyValue.Value.errmsg;
							PopupManager.Prompt(errorStr, 2f, 1f);
						}
                    });
                }
                // 账号不可用
                else
                {
                    Loading.Close();
                    PopupManager.Prompt(kv.Value.errmsg, 2f, 1f);
                }
            });
        }
        else
        {
            PopupManager.ShowTitleBtn("用户名只能是字母或字母与数字组合，并且第一位不能是数字", "知道了", null, 1f, null);
        }
        
    }
}
