/*
 * Handles the step where the user enters a verification code requested for a phone number. Start
 * wires the buttons and begins a once-a-second countdown from 60 that gates the resend button.
 * _OnConfirm checks the code from Ipad_CodeInput against the number stored by SetPhoneNum. On
 * success it opens either the finish-registration panel or the reset-password panel. Back and
 * close navigation follow Ipad_MyView.instance.getCodeType, which records the flow that opened
 * this panel.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class Ipad_InputVerificationCodePanel : MonoBehaviour
{
    public static Ipad_InputVerificationCodePanel instance;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private GameObject _confirm;

    [SerializeField]
    private GameObject _restSent;
    [SerializeField]
    private UILabel _waite;
    /// <summary>
    /// Seconds left before a resend is allowed; starting at 60 means the first countdown runs as
    /// soon as the panel opens.
    /// </summary>
    private int _waiteTime = 60;
    /// <summary>
    /// Starts at 1 and is raised by each resend attempt made after the countdown ends.
    /// </summary>
    private int _times = 1;
    private bool _isCountdown = true;

    [SerializeField]
    private UILabel _phoneNum;
    private string _phoneNumText;
    private void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_confirm).onClick += _OnConfirm;

        UIEventListener.Get(_restSent).onClick += _OnRestSend;

        _Invoke();
    }

    private void _OnBack(GameObject g)
    {
        // Password-reset flows return to the get-code panel, registration flows return to the
        // registration panel, and any other flow returns to My.
        GetCodeType temp = Ipad_MyView.instance.getCodeType;
        if (temp == GetCodeType.persoCentRestPassw)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.GetVerificationCodePanel, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
        }
        else if (temp == GetCodeType.loginRestPassw)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.GetVerificationCodePanel, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
        }
        else if (temp == GetCodeType.loginRegistered || temp == GetCodeType.myViewRegistered)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.RegisteredPanel, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
        }
        else
        {
            Ipad_ViewManager.Show(Ipad_ViewName.My, 1f);
        }
        Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
        Debug.Log("返回");
    }
    private void _OnClose(GameObject g)
    {
        GetCodeType temp = Ipad_MyView.instance.getCodeType;
        // Closing from the personal-centre or My-view flows also hides HalfBgPanel, while the
        // login flows return to LoginView. Each branch removes the earlier panel of its flow as
        // well as this one.
        if (temp == GetCodeType.persoCentRestPassw)
        {
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
            HalfBgPanel.instance.Hide();
        }
        else if (temp == GetCodeType.loginRestPassw)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
        }
        else if (temp == GetCodeType.myViewRegistered)
        {
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.RegisteredPanel);
            HalfBgPanel.instance.Hide();
        }
        else if (temp == GetCodeType.loginRegistered)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
            Ipad_ViewManager.Delete(Ipad_ViewName.RegisteredPanel);
        }
        else
        {
            Ipad_ViewManager.Show(Ipad_ViewName.My, 1f);
        }
        Ipad_ViewManager.Delete(Ipad_ViewName.InputVerificationCodePanel);
        Debug.Log("关闭");
    }

    public void SetPhoneNum(string phoneNum)
    {
        _SetPhoneNum(phoneNum);
    }
    private void _SetPhoneNum(string phoneNum)
    {
        // An empty number leaves the previous _phoneNumText and the label unchanged.
        if (string.IsNullOrEmpty(phoneNum))
        {
            PopupManager.Prompt("手机号码是空的，请先绑定手机");
            return;
        }
        _phoneNumText = phoneNum;
        int len = phoneNum.Length;
        // A number under four characters is stored for the request but not displayed.
        if (len < 4)
        {
            return;
        }
        string num1 = string.Empty;
        num1 = phoneNum.Substring(0, 3);
        string num2 = string.Empty;
        string num3 = string.Empty;
        // Splits the number into groups of 3, 4 and the rest: "12345678901" shows as "123 4567
        // 8901" and "12345" as "123 45".
        if (len < 7 && len > 3)
        {
            num2 = phoneNum.Substring(3, len - 3);
        }
        else
        {
            num2 = phoneNum.Substring(3, 4);
            num3 = phoneNum.Substring(7, phoneNum.Length - 7);
        }
        _phoneNum.text = "+86 " + num1 + " " + num2 + " " + num3;
    }
    private void _OnConfirm(GameObject g)
    {
        Debug.Log(Ipad_CodeInput.instance.getValue);
        // Only an empty code is refused here; a partly filled code goes on to the server check.
        if (string.IsNullOrEmpty( Ipad_CodeInput.instance.getValue.Trim() ))
        {
            PopupManager.ShowTitleBtn("请输入正确的验证码", "知道了");
            return;
        }

        string txt = "正在验证……";
        Transform parent = Ipad_ViewManager.RootTrans;
        PopupManager.ShowLoading(txt, false, -15f, 1f, parent);
        ModelInfo.CheckVerifyCode(Ipad_CodeInput.instance.getValue, _phoneNumText, delegate (KeyValuePair<bool, CheckVerifyCodeResponseModel> kv) 
        {
            // The loading popup closes on either result, before any routing.
            Loading.Close();
            if (kv.Key)
            {
                if (Ipad_MyView.instance.phoneCheckType == MobilephoneCheckType.register)//是注册
                {
                    Ipad_ViewManager.Show(Ipad_ViewName.FinishRegisteredPanel, 1f);
                    // Hide, rather than Delete, keeps this panel alive.
                    Ipad_ViewManager.Hide(Ipad_ViewName.InputVerificationCodePanel);
                    // Relies on Ipad_FinishRegisteredPanel.instance being set once Show has run.
                    Ipad_FinishRegisteredPanel.instance.phoneNum = _phoneNumText;
                }
                else
                {
                    Ipad_ViewManager.Show(Ipad_ViewName.RestPasswordPanel, 1f);
                    Ipad_ViewManager.Hide(Ipad_ViewName.InputVerificationCodePanel);
                    Ipad_RestPasswordPanel.instance.phoneNum = _phoneNumText;
                }


                Debug.Log("验证成功");
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg);
            }
        });
    }
    private void _OnRestSend(GameObject g)
    {
        Debug.Log("重新发送");
        // Taps during the countdown are ignored.
        if (_waiteTime > 0)
        {
            return;
        }
        _times++;
        // _times is raised before the check. From its start of 1, the first allowed resend makes
        // it 2, and any later attempt reaches 3 or more and is refused, so one resend is possible
        // per panel.
        if (_times >= 3)
        {
            PopupManager.Prompt("您的请求过于频繁，\n请退出该页面，稍后再试！");
            return;
        }
        // The countdown and label restart before the request, so the button is locked again even
        // if the request fails.
        _waiteTime = 60;
        _SetWaiteTime(60);
        _isCountdown = true;
        ModelInfo.GetVerifyCode(_phoneNumText, delegate (KeyValuePair<bool, VerificationCodeResponseModel> keyValue) {
            if (keyValue.Key)
            {
            }
            else
            {
                PopupManager.Prompt(keyValue.Value.errmsg);
            }
        });
    }

    private void _Invoke()
    {
        // Invoked by name, so renaming _TimeReduction stops the countdown. The first call runs at
        // once, so the label shows 59 immediately.
        InvokeRepeating("_TimeReduction", 0f, 1f);
    }
    private void _TimeReduction()
    {
        if (!_isCountdown )
        {
            return;
        }
        // 60 counts down to 0 over 60 calls. At 0, _isCountdown stops further ticks until a resend
        // sets it again.
        _waiteTime--;
        _SetWaiteTime(_waiteTime);
        if (_waiteTime <= 0)
        {
            _isCountdown = false;
        }
    }

    private void _SetWaiteTime(int s)
    {
        // With no time left, the label is cleared and the resend button is centred. During the
        // countdown the button moves 50 to the left to make room for the seconds label.
        if (s <= 0)
        {
            _waite.text = string.Empty;
            _restSent.transform.localPosition = new Vector3(0f, -236f, 0f);
        }
        else
        {
            _waite.text = " (" + s.ToString() + "s)";
            _restSent.transform.localPosition = new Vector3(-50f, -236f, 0f);
        }
    }
}
