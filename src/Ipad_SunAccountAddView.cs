/*
 * Creates a new sub-account from a form. Confirm checks the account name and phone locally, then
 * asks the server whether the phone number may be registered. Only inside that callback does it
 * check the name, address and passwords, build a StoreSellerListItem and send the add request.
 * _isAdd records that an add was attempted, so leaving the view refreshes the list first. After a
 * successful add, the user can clear the form for another entry or go back to the refreshed list.
 */
using System;
using System.Text.RegularExpressions;
using com.sytelor;
using UnityEngine;

public class Ipad_SunAccountAddView : MonoBehaviour 
{
    [SerializeField]
	private GameObject _back;
    [SerializeField]
	private GameObject _confirm;

    [SerializeField]
	private UIInput _account;

    [SerializeField]
	private UIInput _phone;
  
    [SerializeField]
	private UIInput _name;

    [SerializeField]
	private UIInput _address;

    [SerializeField]
	private UIInput _password;

    [SerializeField]
	private UIInput _passwordAgain;

    [SerializeField]
	private GameObject _sure;

    private bool _isAdd;

    private void Start()
	{
		UIEventListener.Get(_back).onClick += _OnBack;
		UIEventListener.Get(_confirm).onClick += _OnConfirm;
        // Both the confirm and sure buttons run the same submission.
        UIEventListener.Get(_sure).onClick += _OnConfirm;
	}

	// 点击返回
    private void _OnBack(GameObject g)
    {
        // After an add, the list is reloaded and the view closes only in the callback, which
        // UpdateAccountList runs on success alone.
        if (_isAdd)
        {
            PopupManager.ShowLoading("同步数据中……");

            Ipad_SubaccountList.instance.UpdateAccountList(true,() =>
            {
                Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView, 1f);
                Ipad_ViewManager.Delete(Ipad_ViewName.SubAccountAddView);
                Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.SubAccountAddView);

                Loading.Close();
            });

            return;
        }

        Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView, 1f);
        Ipad_ViewManager.Delete(Ipad_ViewName.SubAccountAddView);
        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.SubAccountAddView);
    }

    // 点击确认
    private void _OnConfirm(GameObject g)
	{
	    string account = _account.value;

        if (string.IsNullOrEmpty(account))
        {
            PopupManager.Prompt("账号名称不能为空");
            return;
        }

        // Only ASCII letters and digits are allowed, e.g. "shop01" passes while "shop_01" or "店铺1"
        // fails.
        if (!Regex.IsMatch(account, @"^[0-9a-zA-Z]+$"))
        {
            PopupManager.Prompt("账号名称只能是字母或数字");
            return;
        }

        string phone = _phone.value;

        if (string.IsNullOrEmpty(phone))
        {
            PopupManager.Prompt("电话号码不能为空");
            return;
        }

        if (!_CheckUpPhone(phone))
        {
            return;
        }

        PopupManager.ShowLoading("正在验证手机号码");
        Debug.LogError("这里需要传入请求的方式");
        // The register check type is sent with the number, and the server's answer decides whether
        // the form continues.
        MobilephoneCheckType checkType = MobilephoneCheckType.register;
        // The remaining fields are checked only after the server answers, so each failure below
        // must close the loading popup shown here.
        ModelInfo.CheckPhoneNumber(phone, checkType, (kv) =>
        {
            if (kv.Key)
            {
                PopupManager.ShowLoading("手机号码验证通过");

                if (string.IsNullOrEmpty(_name.value))
                {
                    Loading.Close();
                    PopupManager.Prompt("请输入真实姓名！");
                    return;
                }

                // Same rule as the edit view: ASCII letters and CJK ideographs only.
                if (!_IsHasNum(_name.value))
                {
                    Loading.Close();
                    PopupManager.Prompt("姓名只能包含中文和字母！");
                    return;
                }

                if (string.IsNullOrEmpty(_address.value))
                {
                    Loading.Close();
                    PopupManager.Prompt("请输入地址");
                    return;
                }

                if (string.IsNullOrEmpty(_password.value))
                {
                    Loading.Close();
                    PopupManager.Prompt("请输入密码！");
                    return;
                }

                // The length and match checks use the raw values, e.g. "12345" is rejected as too
                // short, and "123456" with "123457" is rejected as mismatched.
                if (_password.value.Length < 6)
                {
                    Loading.Close();
                    PopupManager.Prompt("您的密码太短，密码至少是6位！");
                    return;
                }

                if (string.IsNullOrEmpty(_passwordAgain.value))
                {
                    Loading.Close();
                    PopupManager.Prompt("请输入确认密码！");
                    return;
                }

                if (!_password.value.Equals(_passwordAgain.value))
                {
                    Loading.Close();
                    PopupManager.Prompt("输入的两次密码不一致，请重新输入！");
                    return;
                }

                // This is set before the request and stays true afterwards, so a back press after
                // a failed add still refreshes the list.
                _isAdd = true;

                StoreSellerListItem item = new StoreSellerListItem(account, _password.value, phone,
                    _name.value, _address.value);

                PopupManager.ShowLoading("正在添加……");

                ModelInfo.AddStoreSeller(item,
                    keyValue =>
                    {
                        Loading.Close();
                        if (keyValue.Key)
                        {
                            // The first button clears every field for another entry. The second
                            // reloads the list and, once the reload succeeds, closes loading and
                            // removes this view.
                            PopupManager.ShowTitleBtns("新增子账号成功,点击“继续”\n添加子账号，点击“完成”返回", "继续", "完成",
                                () =>
                                {
                                    _name.value = string.Empty;
                                    _address.value = string.Empty;
                                    _password.value = string.Empty;
                                    _passwordAgain.value = string.Empty;
                                    _account.value = string.Empty;
                                    _phone.value = string.Empty;
                                },
                                () =>
                                {
                                    PopupManager.ShowLoading("刷新列表中，请稍后……");

                                    Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView, 1f);
                                    Ipad_SubaccountList.instance.UpdateAccountList(true, () =>
                                    {
                                        PopupManager.CloseLoading("刷新列表中，请稍后……", 1f, () =>
                                        {
                                            Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView, 1f);
                                            Ipad_ViewManager.Delete(Ipad_ViewName.SubAccountAddView);
                                            Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.SubAccountAddView);
                                        });
                                    });
                                }, 1);
                            return;
                        }

                        // A failed add only shows the server message; the form keeps its values
                        // for another try.
                        PopupManager.Prompt(keyValue.Value.errmsg);
                    });
            }
            else
            {
                Loading.Close();
                PopupManager.ShowTitleBtn(kv.Value.errmsg, "知道了", null, 1f, null, true, false);
            }
        });
	}

    // 检测手机号
    private bool _CheckUpPhone(string s)
    {
        // The phone must be exactly 11 characters before the pattern is tried, e.g. "1381234567"
        // (10 characters) stops here.
        if (s.Length != 11)
        {
            PopupManager.Prompt("请输入11位数的手机号码！");
            return false;
        }

        if (!_IsPhoneNum(s))
        {
            PopupManager.Prompt("请输入正确的手机号码！");
            return false;
        }

        return true;
    }

    // 检测是不是正确的手机号
    private bool _IsPhoneNum(string phoneNum)
    {
        // The pattern has no end anchor, so the length check above is what limits the number to 11
        // characters, e.g. "13812345678".
        return Regex.IsMatch(phoneNum, @"^[1]+[3,4,5,6,7,8,9]+\d{9}");
    }

    private bool _IsHasNum(string s)
    {
        return Regex.IsMatch(s, @"^[a-zA-Z\u4e00-\u9fa5]+$");
    }
}
