/*
 * Awake and OnDestroy keep the static instance pointing at the live panel. A click on the code
 * button goes through _OnGetCode, which asks for agreement first when the terms checkbox is off.
 * _GetCode then validates the input and calls ModelInfo.CheckPhoneNumber. On success the code
 * entry panel is shown and this panel is hidden rather than deleted. Closing either returns to the
 * login view or hides the half background, depending on Ipad_MyView's code type.
 */
using UnityEngine;

using com.sytelor;

/// <summary>
/// Phone registration. It takes an 11-character number, checks it with the server for registration,
/// then requests a code for it and opens the code entry panel with it.
/// </summary>
public class Ipad_RegisteredPanel : MonoBehaviour
{
    /// <summary>
    /// The instance is null from OnDestroy until another panel's Awake, so callers must check it.
    /// </summary>
    public static Ipad_RegisteredPanel instance;

    #region Window

    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private UIInput _input;
    [SerializeField]
    private GameObject _getCode;
    [SerializeField]
    private GameObject _agreed;

    [SerializeField]
    private GameObject _terms;

    /// <summary>
    /// The checkbox starts agreed. _OnAgreed flips this flag and recolors the checkbox sprite.
    /// </summary>
    private bool _isAgreed = true;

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
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_getCode).onClick += _OnGetCode;
        UIEventListener.Get(_agreed).onClick += _OnAgreed;
        UIEventListener.Get(_terms).onClick += _OnTerms;
    }

    #endregion

    #region Click

    private void _OnClose(GameObject g)
    {
        // loginRegistered means the panel was opened from the login view, so closing shows that
        // view again. Any other code type only hides the half background.
        if (Ipad_MyView.instance.getCodeType == GetCodeType.loginRegistered)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.LoginView);
            Ipad_ViewManager.Delete(Ipad_ViewName.RegisteredPanel);
        }
        else
        {
            HalfBgPanel.instance.Hide();
            Ipad_ViewManager.Delete(Ipad_ViewName.RegisteredPanel);
        }
    }
    private void _OnGetCode(GameObject g)
    {
        // Confirming the popup goes straight to _GetCode without setting _isAgreed, so the
        // checkbox stays unchecked.
        if (!_isAgreed)
            PopupManager.ShowTitleBtns("请同意买砖宝条款", "同意", "取消", () => _GetCode());
        else
            _GetCode();
    }

    private void _GetCode()
    {
        string num = _input.value;

        if (string.IsNullOrEmpty(num))
        {
            PopupManager.Prompt("请输入正确的手机号码", 2f);
            return;
        }
        // Only the length is checked here. For example, a 10-character entry gets a popup that
        // echoes the number back.
        if (num.Length != 11)
        {
            PopupManager.ShowTitleContentBtn("请输入正确的手机号码", $"当前号码是：{num}", "好的");
            return;
        }

        ModelInfo.CheckPhoneNumber(num, MobilephoneCheckType.register,
            kv =>
            {
                // kv.Key is the success flag. The verify code is requested with a null callback,
                // so its result is not inspected here before the code panel opens.
                if (kv.Key)
                {
                    ModelInfo.GetVerifyCode(num, null);
                    Ipad_ViewManager.Show(Ipad_ViewName.InputVerificationCodePanel);
                    Ipad_ViewManager.Hide(Ipad_ViewName.RegisteredPanel);

                    Ipad_InputVerificationCodePanel.instance.SetPhoneNum(num);
                }
                else
                {
                    string str = kv.Value.errmsg;
                    // An empty server message falls back to a generic retry prompt.
                    string prom = string.IsNullOrEmpty(str) ? "获取失败，请稍后重试！" : str;
                    PopupManager.Prompt(prom, 2f);
                }
            });
    }

    private void _OnAgreed(GameObject g)
    {
        _isAgreed = !_isAgreed;

        // Agreed uses UIManager.Select as its color. Not agreed uses light gray (227, 227, 227).
        _agreed.GetComponent<UISprite>().color = _isAgreed ? UIManager.Select : new Color32(227, 227, 227, 255);
    }
    private void _OnTerms(GameObject g)
    {
        Debug.Log("打开买砖宝条款");
    }

    #endregion
}
