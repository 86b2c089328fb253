/*
 * Collects the fields for a new sub-account, validates them in two stages around a server
 * phone-number check, and submits them through ModelInfo.AddStoreSeller. Local checks on the
 * account and phone run first. Name, address and passwords are checked only after the server
 * accepts the number, inside the callback that runs when the loading popup closes. On success the
 * user either clears the form to add another account or returns to the sub-account list, which is
 * reloaded before this view is deleted. InfoSet can pre-fill the non-password fields from an
 * existing list item.
 */
using com.sytelor;
using UnityEngine;
// 新增子账号
public class AddSubaccount : MonoBehaviour
{
    // Goto - 返回
    [SerializeField]
    private GameObject _back;
    // Goto - 确定
    [SerializeField]
    private GameObject _confirm;
    // UIInput - 账号
    [SerializeField]
    private UIInput _account;
    // UIInput - 电话
    [SerializeField]
    private UIInput _phone;
    // UIInput - 姓名
    [SerializeField]
    private UIInput _name;
    // UIInput - 地址
    [SerializeField]
    private UIInput _address;
    // UIInput - 密码
    [SerializeField]
    private UIInput _password;
    // UIInput - 确认密码
    [SerializeField]
    private UIInput _passwordAgain;
    // Obj - 完成
    [SerializeField]
    private GameObject _sure;

    // Monobehaviour-Start
    void Start()
    {
        // The back button shows the sub-account list view and then deletes this view.
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_confirm).onClick += _OnConfirm;
        // The done object is wired to the same handler as the confirm button, so pressing either
        // runs the full validation and submission.
        UIEventListener.Get(_sure).onClick += _OnConfirm;
    }
    // OnBack
    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_SubaccountList, 1);
        ViewManager.Delete(ViewName.My_AddSubaccount);
    }

    // 信息设置
    public void InfoSet(StoreSellerListItem model)
    {
        // Only the four profile fields are copied; both password inputs keep whatever they already
        // held.
        _account.value = model.username;
        _phone.value = model.phone_number;
        _name.value = model.name;
        _address.value = model.address;
    }

    // 确定
    private void _OnConfirm(GameObject g)
    {
        string account = _account.value;
        // 用户名称的判断，是否为空，是否有数字和字母
        if (string.IsNullOrEmpty(account))
        {
            PopupManager.Prompt("账号名称不能为空", 2f);
            return;
        }
        else
        {
            // The pattern needs at least one character and allows only ASCII digits and letters,
            // so "abc123" passes while "abc_1" or a CJK name is rejected.
            if (!System.Text.RegularExpressions.Regex.IsMatch(account, "^[0-9a-zA-Z]+$"))
            {
                PopupManager.Prompt("账号名称只能是字母或数字", 2f);
                return;
            }
        }
        // 电话号码
        string phone = _phone.value;
        if (string.IsNullOrEmpty(phone))
        {
            PopupManager.Prompt("电话号码不能为空", 2f);
            return;
        }
        else
        {
            // _CheckUpPhone shows its own prompt when it fails, so this branch only returns.
            if (!_CheckUpPhone(phone))
            {
                return;
            }
        }
        PopupManager.ShowLoading("正在验证手机号码");
        Debug.LogError("这里需要传入请求的方式");
        // The server check runs with the register type, and the remaining fields are validated
        // only after it reports success.
        ModelInfo.CheckPhoneNumber(phone, MobilephoneCheckType.register, kv =>
        {
            if (kv.Key)
            {
                // This block runs after the success prompt closes. Any failure here simply
                // returns, so pressing confirm again repeats the account, phone and server checks
                // before these checks are reached again.
                PopupManager.CloseLoading("验证通过", 2f, () =>
                {
                    if (string.IsNullOrEmpty(_name.value))
                    {
                        PopupManager.Prompt("请输入真实姓名！", 2f);
                        return;
                    }
                    else
                    {
                        // _IsHasNum returns true only when the name is made of letters and CJK
                        // characters, so a name containing a digit or a space is rejected here.
                        if (!_IsHasNum(_name.value))
                        {
                            PopupManager.Prompt("姓名只能包含中文和字母！", 2f);
                            return;
                        }
                    }
                    if (string.IsNullOrEmpty(_address.value))
                    {
                        PopupManager.Prompt("请输入地址", 2f);
                        return;
                    }
                    if (string.IsNullOrEmpty(_password.value))
                    {
                        PopupManager.Prompt("请输入密码！", 2f);
                        return;
                    }
                    else
                    {
                        // Length is counted in UTF-16 characters, so "12345" is refused and
                        // "123456" is accepted.
                        if (_password.value.Length < 6)
                        {
                            PopupManager.Prompt("您的密码太短，密码至少是6位！", 2f);
                            return;
                        }
                    }
                    if (string.IsNullOrEmpty(_passwordAgain.value))
                    {
                        PopupManager.Prompt("请输入确认密码！", 2f);
                        return;
                    }

                    if (!_password.value.Equals(_passwordAgain.value))
                    {
                        PopupManager.Prompt("输入的两次密码不一致，请重新输入！", 2f);
                        return;
                    }
                    // The account and phone captured before the server check are used here, not
                    // values read again from the inputs.
                    StoreSellerListItem model = new StoreSellerListItem(account, _password.value, phone, _name.value, _address.value);
                    ModelInfo.AddStoreSeller(model, keyValue =>
                    {
                        // 保存雇员信息
                        if (keyValue.Key)
                        {
                            // The first button clears every input for another entry and stays on
                            // this view; the second button returns to the list.
                            PopupManager.ShowTitleBtns("新增子账号成功,点击“继续”\n添加子账号，点击“完成”返回", "继续", "完成",
                            //继续
                            () =>
                            {
                                _name.value = string.Empty;
                                _address.value = string.Empty;
                                _password.value = string.Empty;
                                _passwordAgain.value = string.Empty;
                                _account.value = string.Empty;
                                _phone.value = string.Empty;
                            },
                            //完成
                            () =>
                            {
                                PopupManager.ShowLoading("刷新列表中，请稍后……");
                                ViewManager.ShowVertical(ViewName.My_SubaccountList, 1f);
                                
                                // The list is asked to reload before this view is removed, and the
                                // deletion waits until the loading popup has closed.
                                SubaccountList.instance.UpdateAccountList(true);    
                                
                                PopupManager.CloseLoading("刷新列表中，请稍后……", 2f, () =>
                                {
                                    ViewManager.Delete(ViewName.My_AddSubaccount);
                                });
                                
                            }, UIManager.ScreenWidthRadio);
                        }
                        else
                        {
                            PopupManager.Prompt(keyValue.Value.errmsg, 2f);
                        }
                    });

                });
            }
            else
            {
                // A rejected number closes the loading overlay and shows the server's message in a
                // single-button dialog.
                Loading.Close();
                PopupManager.ShowTitleBtn(kv.Value.errmsg, "知道了", null, UIManager.ScreenWidthRadio);
            }
        });
    }
    // 检查电话号码 
    private bool _CheckUpPhone(string s)
    {
        // Length is checked first because the pattern has no end anchor; together the two checks
        // accept exactly 11 characters, such as "13812345678".
        if (s.Length != 11)
        {
            PopupManager.Prompt("请输入11位数的手机号码！", 2f);
            return false;
        }
        if (!_IsPhoneNum(s))
        {
            PopupManager.Prompt("请输入正确的手机号码！", 2f);
            return false;
        }
        return true;
    }

    // 判断是否为手机号
    private bool _IsPhoneNum(string phoneNum)
    {
        // Requires one or more leading 1s, then characters from the bracket class, then nine
        // digits; with the 11-character check, "13812345678" passes and "12812345678" fails on its
        // second character.
        return System.Text.RegularExpressions.Regex.IsMatch(phoneNum, "^[1]+[3,4,5,6,7,8,9]+\\d{9}");
    }

    // 是否包含数字
    private bool _IsHasNum(string s)
    {
        return System.Text.RegularExpressions.Regex.IsMatch(s, "^[a-zA-Z\u4e00-\u9fa5]+$");
    }
}
