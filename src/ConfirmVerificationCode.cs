/*
 * Formats a phone number for display, then checks the code typed into `InputCode` against that
 * number. Checks run from the affirm button or when `InputCode` reports that input is finished. On
 * success `affirmEvent` runs if set (otherwise the register-info view opens), this view hides, and
 * the number is handed to `ChangePassword` and `Register_PerfectInfo` if they exist. A 60-second
 * countdown, ticked once per second by `InvokeRepeating`, blocks resending until it reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.sytelor;

//验证验证码
public class ConfirmVerificationCode : MonoBehaviour {
    public static ConfirmVerificationCode instance;

    /// <summary>
    /// Assigned by the caller; when null, success opens `My_Register PerfectInfo`.
    /// </summary>
    public System.Action affirmEvent;

    /// <summary>
    /// Write-only; callers pass the number here, which both stores and formats it.
    /// </summary>
    public string SetNum { set { _SetPhoneNum(value); } }

    public ViewName backView = ViewName.My;

    [SerializeField] private GameObject _back; //返回按钮
    [SerializeField] private UILabel _phoneNum; //手机号码文本
    [SerializeField] private GameObject _affirm; //确认按钮
    [SerializeField] private GameObject _resend; //重发按钮

    [SerializeField] private UILabel _waite; //倒计时时间值文本

    string _curPhoneNum; //当前号码 

    [SerializeField] private UISprite _line; //文字下划线组件

    int _waiteTime = 60; //60秒
    /// <summary>
    /// While true each tick lowers `_waiteTime`; it turns false at zero so the timer stays at zero.
    /// </summary>
    bool _isCountdown = true;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_affirm).onClick += _OnAffirm;
        UIEventListener.Get(_resend).onClick += _OnResend;
        UIEventListener.Get(_back).onClick += _OnBack;
        // Assignment, not `+=`, so this view replaces any earlier handler on `InputCode`.
        InputCode.instance.inputFinish = _TestCode;

        _waiteTime = 60;
        Countdown();
        // The repeating call starts once here; resending only resets the counter and the flag. Its
        // first tick fires at once, so the label shows 59s straight away.
        _Invoke();
    }

    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(backView, UIManager.ScreenWidthRadio);
        ViewManager.Delete(ViewName.ConfirmVerificationCode);
    }

    //设置手机号
    void _SetPhoneNum(string phoneNum)
    {

        if (string.IsNullOrEmpty(phoneNum))
        {
            PopupManager.Prompt("手机号码是空的，请先绑定手机");
            return;
        }

        _curPhoneNum = phoneNum;

        int currLength = phoneNum.Length;

        // Numbers shorter than four characters are still stored for verification, but the label is
        // left unchanged.
        if(currLength < 4)
        {
            return;
        }

        string str = string.Empty;
        str = phoneNum.Substring(0, 3);
        string str1 = string.Empty;
        string str2 = string.Empty;

        // Lengths 4 to 6 put everything after the first three digits in the second group. Longer
        // numbers split 3/4/rest, e.g. "13812345678" gives "+86 138 1234 5678"; a 7-digit number
        // leaves the last group empty.
        if (currLength < 7 && currLength > 3)
        {
            str1 = phoneNum.Substring(3, currLength - 3);
        }
        else
        {
            str1 = phoneNum.Substring(3, 4);

            Debug.Log(str + "  " + str1);
            Debug.Log(phoneNum + "  " + phoneNum.Length);

            str2 = phoneNum.Substring(7, phoneNum.Length - 7);
        }

        _phoneNum.text = "+86 " + str + " " + str1 + " " + str2;
    }

    //信息确认，查看验证码输入框里面的验证码是否正确
    void _OnAffirm(GameObject g)
    {
        _TestCode();
    }

    /// <summary>
    /// 进行手机验证
    /// </summary>
    void _TestCode()
    {
        Debug.Log("确定");
        PopupManager.ShowLoading("正在验证……");
        ModelInfo.CheckVerifyCode(InputCode.instance.getValue, _curPhoneNum, (KeyValuePair < bool, CheckVerifyCodeResponseModel > kv) => 
        {
            // Closes the loading popup for both outcomes.
            Loading.Close();
            if (kv.Key)//如果验证码正确
            {
                Debug.Log(null != affirmEvent);
                if(null == affirmEvent)
                {
                    ViewManager.ShowVertical(ViewName.My_RegisterPerfectInfo, UIManager.ScreenWidthRadio);
                }
                else
                {
                    // `affirmEvent` runs before the number is pushed to `ChangePassword` below. A
                    // view opened by the event is therefore given the number in the same callback
                    // if its instance has already been set.
                    affirmEvent();
                }
                // Hidden rather than deleted; `ChangePassword` deletes it after a password change.
                ViewManager.Hide(ViewName.ConfirmVerificationCode);

                if(null != ChangePassword.instance)
                {
                    ChangePassword.instance.phoneNum = _curPhoneNum;
                }

                if(null != Register_PerfectInfo.instance)
                    Register_PerfectInfo.instance.phoneNum = _curPhoneNum;

                Debug.Log("验证成功");
            }
            else
            {
                PopupManager.Prompt("验证失败，请稍后重试！");
            }
        });
        
    }

    //验证码重发
    void _OnResend(GameObject g)
    {
        // Resend is ignored until the countdown has reached zero.
        if (_waiteTime > 0)
        {
            return;
        }
        _waiteTime = 60;
        _SetWaiteTime(60);
        _isCountdown = true;
        Countdown();
        // Clears the old code before the new one is requested; the request's result is not
        // handled.
        InputCode.instance.ClearValue();

        //获取验证码
        ModelInfo.GetVerifyCode(_curPhoneNum, (KeyValuePair<bool, VerificationCodeResponseModel> keyValue) => 
        {
        });
    }

    //每秒执行一次方法
    void _Invoke()
    {
        InvokeRepeating("_TimeReduction", 0f, 1f);
    }

    //时间减少
    void _TimeReduction()
    {
        if (!_isCountdown)
        {
            return;
        }
        _waiteTime--;
        _SetWaiteTime(_waiteTime);

        if(_waiteTime <= 0)
        {
            _isCountdown = false;
            //重置 重发按钮样式
            _Default();
        }
    }

    //设置倒计时时间值文本
    void _SetWaiteTime(int s)
    {
        _waite.text = " (" + s.ToString() + "s)";
    }

    //倒计时完成，切换按钮样式
    void _Default()
    {
        // Finished style: the button shifts right, the seconds label hides and the underline
        // shortens to 174.
        _resend.transform.localPosition = new Vector3(85, 2, 0);
        _waite.gameObject.SetActive(false);
        _line.width = 174;
    }

    //倒计时
    void Countdown()
    {
        // Counting style: the button shifts left to make room for the visible seconds label, and
        // the underline widens to 294.
        _resend.transform.localPosition = new Vector3(10, 2, 0);
        _waite.gameObject.SetActive(true);
        _line.width = 294;
    }

}
