/*
 * Edits or deletes one sub-account. InfoSet loads an item into the form, confirm validates it and
 * sends the edit, and delete asks first and then sends the delete; either success returns to the
 * list view and asks the list to reload. The static instance is set in Awake and cleared in
 * OnDestroy so a list row can reach this view. Both password fields start as an eight-asterisk
 * placeholder that stands for leaving the password unchanged, and tapping a field clears it for
 * typing.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using com.sytelor;

public  class Ipad_SubaccountInfoView : MonoBehaviour
{
    public static Ipad_SubaccountInfoView instance;

    [SerializeField]
	private GameObject _back;
	[SerializeField]
	private GameObject _confirm;
	[SerializeField]
	private UILabel _account;
	[SerializeField]
	private UILabel _phone;
	[SerializeField]
	private UIInput _name;
 	[SerializeField]
	private UIInput _address;
	[SerializeField]
	private UIInput _password;
	[SerializeField]
	private UIInput _passwordAgain;
	[SerializeField]
	private GameObject _delete;

	private StoreSellerListItem _model;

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
		UIEventListener.Get(_confirm).onClick += _OnConfirm;
		UIEventListener.Get(_delete).onClick += _OnDelete;

		// Clearing on tap stops typed text from being appended to the placeholder, which would
		// then be sent as a real password.
		UIEventListener.Get(_password.gameObject).onClick += go =>
		{
			_password.value = string.Empty;
		};
		UIEventListener.Get(_passwordAgain.gameObject).onClick += go =>
		{
			_passwordAgain.value = string.Empty;
		};
	}

	// 点击返回
    private void _OnBack(GameObject g)
	{
        // Save runs the same validation and request as the confirm button, so an invalid form
        // keeps the view open. Discard returns to the list without refreshing it.
        PopupManager.ShowTitleBtns("是否保存更改", "保存", "放弃",
            () =>
            {
                _OnConfirm(null);
            },
            () =>
            {
                Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView, 1f);
                Ipad_ViewManager.Delete(Ipad_ViewName.SubAccountInfoView);
                Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.SubAccountInfoView);
            }, 1);
	}

    // 子账号信息
    public void InfoSet(StoreSellerListItem model)
    {
        // A null item leaves _model unset. Confirm and delete both read _model.id, so they need a
        // successful InfoSet first.
        if (model == null)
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

    // 点击确认
    private void _OnConfirm(GameObject g)
	{
        if (string.IsNullOrEmpty(_name.value))
        {
            PopupManager.Prompt("请输入真实姓名！");
            return;
        }
       
        if (!_IsName(_name.value))
        {
            PopupManager.Prompt("姓名只能包含中文和字母！");
            return;
        }

        if (string.IsNullOrEmpty(_address.value))
        {
            PopupManager.Prompt("请输入地址");
            return;
        }

        // The placeholder becomes null. For example, untouched fields give null and null, which
        // pass the match check and send no password. Typing "abc123" in only the first field gives
        // "abc123" against null, which is rejected.
        string _psw = _password.value;
        if (_psw == "********" )
        {
            _psw = null;
        }

        if (!string.IsNullOrEmpty(_psw))
        {
            // The length rule applies only to a new password, which must be at least 6 characters.
            if (_password.value.Length < 6)
            {
                PopupManager.Prompt("您的密码太短，密码至少是6位！");
                return;
            }
        }

        string _ass = _passwordAgain.value;
        if (_ass == "********" )
        {
            _ass = null;
        }

        if (!string.Equals(_psw, _ass))
        {
            PopupManager.Prompt("输入的两次密码不一致，请重新输入！");
            return;
        }

        Debug.Log("id:"+_model.id+ "   姓名：  " + _name.value + " 地址： " + _address.value);
        PopupManager.ShowLoading("提交修改数据中……");

        // The four null arguments between name and address are passed as null; only the id,
        // password, name and address come from the form.
        ModelInfo.EditStoreSeller(
            (keyValue) =>
            {
                Loading.Close();
                if (keyValue.Key)
                {
                    _OnSuccess();
                    return;
                }

                // An error response with code 40408 is handled exactly like success.
                if (keyValue.Value.errcode == 40408)
                {
                    _OnSuccess();
                    return;
                }

                PopupManager.ShowTitleBtn(keyValue.Value.errmsg, "知道了", null, 1f, null, true, false);
            },
            _model.id,
            _psw,
            _name.value,
            null,
            null,
            null,
            null,
            _address.value);
    }

    private void _OnSuccess()
    {
        PopupManager.Prompt("修改成功！");

        Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView, 1f);
        Ipad_ViewManager.Delete(Ipad_ViewName.SubAccountInfoView);
        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.SubAccountInfoView);

        Ipad_SubaccountList.instance.UpdateAccountList();
    }

    // 删除账号
    private void _OnDelete(GameObject g)
	{
        // Nothing is sent until the user picks the delete button. The cancel button has no action
        // attached.
        PopupManager.ShowTitleBtns(
            "确认删除\n该子账号数据将被清空账号将失效！",
            "删除",
            "取消",
            () =>
            {
                PopupManager.ShowLoading("正在删除数据……");
                ModelInfo.DeleteStoreSeller(
                    (kv) =>
                     {
                         // Loading is closed on both branches. On success the view returns to the
                         // list, and the list reloads so the removed row disappears.
                         if (kv.Key)
                         {
                             Loading.Close();
                             PopupManager.Prompt("删除成功！");

                             Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView, 1f);
                             Ipad_ViewManager.Delete(Ipad_ViewName.SubAccountInfoView);
                             Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.SubAccountInfoView);

                             Ipad_SubaccountList.instance.UpdateAccountList();
                         }
                         else
                         {
                             Loading.Close();
                             PopupManager.Prompt("删除失败！");
                         }
                     },
                    _model.id
                    );
            },
            null
            , 1
            );
    }

    // 检测 手机号
    private bool _CheckUpPhone(string s)
    {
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
        // Together with the 11-character check, e.g. "13812345678" passes: a 1, then a 3, then
        // nine digits.
        return Regex.IsMatch(phoneNum, @"^[1]+[3,4,5,6,7,8,9]+\d{9}");
    }

    // 是不是 姓名
    private bool _IsName(string s)
    {
        return Regex.IsMatch(s, @"^[a-zA-Z\u4e00-\u9fa5]+$");
    }
}
