/*
 * Edit page for one sub-account. A list row calls InfoSet through the static instance to fill the
 * fields, and both password boxes start with a placeholder. Confirm checks the inputs in order and
 * stops with a prompt at the first one that fails, then sends an edit request through ModelInfo.
 * Delete asks for confirmation before sending a delete request. On success, both return to the
 * sub-account list, delete this view and make the list request its data again.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;
#pragma warning disable 0649

/// <summary>
/// 子账号信息
/// </summary>
public class SubaccountInfo : MonoBehaviour
{
    public static SubaccountInfo instance;

    [SerializeField] GameObject _back;
    [SerializeField] GameObject _confirm;
    [SerializeField] UILabel _account;
    [SerializeField] UILabel _phone;
    [SerializeField] UIInput _name;
    [SerializeField] UIInput _address;
    [SerializeField] UIInput _password;
    [SerializeField] UIInput _passwordAgain;
    [SerializeField] GameObject _delete;
    //
    StoreSellerListItem _model;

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
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_confirm).onClick += _OnConfirm;
        UIEventListener.Get(_delete).onClick += _OnDelete;
        // Tapping a password box clears the placeholder so a new password can be typed.
        UIEventListener.Get(_password.gameObject).onClick += (GameObject g) => { _password.value = string.Empty; };
        UIEventListener.Get(_passwordAgain.gameObject).onClick += (GameObject g) => { _passwordAgain.value = string.Empty; };
    }
    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_SubaccountList, 1);
        ViewManager.Delete(ViewName.My_SubaccountInfo);
    }

    public void InfoSet(StoreSellerListItem model)
    {
        // A null model only shows a prompt and keeps whatever model and fields were shown before.
        if (null == model)
        {
            PopupManager.Prompt("该子账号信息有问题！同步数据试试看。");
            return;
        }
        _model = model;
        _account.text = model.username;
        _phone.text = model.phone_number;
        _name.value = model.name;
        _address.value = model.address;
        _password.value = "********";
        _passwordAgain.value = "********";
    }

    #region 修改子账号信息
    void _OnConfirm(GameObject g)
    {
        if (string.IsNullOrEmpty(_name.value))
        {
            PopupManager.Prompt("请输入真实姓名！");
            return;
        }
        if (!_IsName(_name.value))
        {
            PopupManager.Prompt("姓名只能包含中文和字母！"); return;
        }
        if (string.IsNullOrEmpty(_address.value))
        {
            PopupManager.Prompt("请输入地址");
            return;
        }
        // The placeholder is sent as an empty password, which skips the length rule. Any other
        // non-empty value needs at least 6 characters after trimming, so "abc12" is rejected.
        string password = _password.value.Trim();
        if (password == "********")
        {
            password = string.Empty;
        }
        if (!string.IsNullOrEmpty(password) && password.Length < 6)
        {
            PopupManager.Prompt("您的密码太短，密码至少是6位！");
            return;
        }
        string passwordAgain = _passwordAgain.value.Trim();
        if (passwordAgain == "********")
        {
            passwordAgain = string.Empty;
        }
        // Both boxes are mapped the same way before they are compared. A new password with the
        // confirm box still holding its placeholder therefore fails as a mismatch.
        if (!password.Equals(passwordAgain))
        {
            PopupManager.Prompt("输入的两次密码不一致，请重新输入！");
            return;
        }
        Debug.Log("id:" + _model.id + "   姓名：  "+_name.value +" 地址： "+ _address.value);
        Debug.Log("修改子账号信息");
        System.Action<KeyValuePair<bool, StoreSellerEditResponseModel>> cb = (KeyValuePair<bool, StoreSellerEditResponseModel> keyValue) =>
        {
            if (keyValue.Key)
            {
                PopupManager.Prompt("修改成功！");
                ViewManager.ShowVertical(ViewName.My_SubaccountList, 1);
                ViewManager.Delete(ViewName.My_SubaccountInfo);
                SubaccountList.instance.UpdateAccountList();
            }
            else
            {
                // Error code 40408 is handled exactly like success. Any other failure shows the
                // response's errmsg and stays on this page.
                if (keyValue.Value.errcode != 40408)
                {
                    PopupManager.Prompt(keyValue.Value.errmsg); return;
                }
                else
                {
                    PopupManager.Prompt("修改成功！");
                    ViewManager.ShowVertical(ViewName.My_SubaccountList, 1);
                    ViewManager.Delete(ViewName.My_SubaccountInfo);
                    SubaccountList.instance.UpdateAccountList();
                }
            }
        };
        // Only id, password, name and address are passed; the four arguments between them are
        // null.
        ModelInfo.EditStoreSeller(cb, _model.id, password, _name.value, null, null, null, null, _address.value);
    }
    #endregion

    void _OnDelete(GameObject g)
    {
        // The request runs only after the dialog's first button is pressed. A failed delete shows
        // a prompt and stays on this page.
        PopupManager.ShowTitleBtns("确认删除\n该子账号数据将被清空账号将失效！", "删除", "取消", () =>
        {
            ModelInfo.DeleteStoreSeller((KeyValuePair<bool, StoreSellerDeleteResponseModel> kv) =>
            {
                if (kv.Key)
                {
                    PopupManager.Prompt("删除成功！");
                    ViewManager.ShowVertical(ViewName.My_SubaccountList, 1);
                    ViewManager.Delete(ViewName.My_SubaccountInfo);
                    SubaccountList.instance.UpdateAccountList();
                }
                else
                {
                    PopupManager.Prompt("删除失败！");
                }
            }, _model.id);
        });
    }


    #region JUDG
    bool _CheckUpPhone(string s)
    {
        if (s.Length != 11)
        {
            PopupManager.Prompt("请输入11位数的手机号码！"); return false;
        }
        if (!_IsPhoneNum(s))
        {
            PopupManager.Prompt("请输入正确的手机号码！"); return false;
        }
        return true;
    }
    bool _IsPhoneNum(string phoneNum)
    {
        // 正则表达式（手机号码是11位且全部由数字组成）
        return Regex.IsMatch(phoneNum, "^[1]+[3,4,5,6,7,8,9]+\\d{9}");
    }
    /// <summary>
    /// Accepts one or more ASCII letters or ideographs in U+4E00–U+9FA5. Spaces, digits and
    /// punctuation fail, so "Li Ming" is rejected.
    /// </summary>
    bool _IsName(string s)
    {
        return Regex.IsMatch(s, @"^[a-zA-Z\u4e00-\u9fa5]+$");
    }
    #endregion
}
