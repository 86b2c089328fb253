/*
 * Form for creating a customer with a name, phone, sex, invite choice, address and remarks. Start
 * wires the click handlers, and each toggle pair of ShowHideFgBtn is kept in step with _sex or
 * _isInvite. Confirm checks the name and phone, submits through ModelInfo.AddGuestInfo, and on
 * success lets the user either clear the form to add another customer or finish. The static
 * instance lets the view that opens this form set backEvent and confirmEvent right after showing
 * it.
 */
using UnityEngine;
using com.sytelor;
using System.Text.RegularExpressions;

public class GuestAdd : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no form exists.
    /// </summary>
    public static GuestAdd instance;

    public System.Action confirmEvent;
    public System.Action backEvent;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _confirm;
    [SerializeField]
    private UIInput _name;
    [SerializeField]
    private UIInput _phone;
    [SerializeField]
    private ShowHideFgBtn _man;
    [SerializeField]
    private ShowHideFgBtn _girl;
    [SerializeField]
    private ShowHideFgBtn _invite;
    [SerializeField]
    private ShowHideFgBtn _noInvite;
    [SerializeField]
    private UIInput _address;
    [SerializeField]
    private UIInput _remarks;

    /// <summary>
    /// Sex is sent as a string code: "1" for the man toggle and "2" for the other one.
    /// </summary>
    private string _sex = "1";
    private bool _isInvite = true;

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
        UIEventListener.Get(_man.gameObject).onClick += _OnMan;
        UIEventListener.Get(_girl.gameObject).onClick += _OnGirl;
        UIEventListener.Get(_invite.gameObject).onClick += _OnInvite;
        UIEventListener.Get(_noInvite.gameObject).onClick += _OnNoInvite;
        UIEventListener.Get(_confirm.gameObject).onClick += _OnConfirm;

        // Adds 230 units to the collider height of the address and remarks inputs, which enlarges
        // their tappable area.
        _address.GetComponent<BoxCollider>().size += new Vector3(0, 230, 0);
        _remarks.GetComponent<BoxCollider>().size += new Vector3(0, 230, 0);
    }

    private void _OnBack(GameObject g)
    {
        // A back handler supplied by the caller replaces the default return to the guest list, and
        // the form is deleted either way.
        if (backEvent != null)
        {
            backEvent();
        }
        else
        {
            ViewManager.ShowVertical(ViewName.Guest);
        }
        ViewManager.Delete(ViewName.GuestAdd);
    }

    private void _OnMan(GameObject g)
    {
        _man.Select();
        _girl.Rest();
        _sex = "1";
    }

    private void _OnGirl(GameObject g)
    {
        _man.Rest();
        _girl.Select();
        _sex = "2";
    }

    private void _OnInvite(GameObject g)
    {
        _invite.Select();
        _noInvite.Rest();
        _isInvite = true;
    }

    private void _OnNoInvite(GameObject g)
    {
        _invite.Rest();
        _noInvite.Select();
        _isInvite = false;
    }

    private void _OnConfirm(GameObject g)
    {
        if (string.IsNullOrEmpty(_name.value))
        {
            PopupManager.Prompt("请输入客户姓名！");
            return;
        }
        if (string.IsNullOrEmpty(_phone.value))
        {
            PopupManager.Prompt("请输入手机号码！");
            return;
        }

        // A failed check shows its own prompt, so this only has to stop.
        if (!_CheckUpPhone(_phone.value)) return;

        PopupManager.ShowLoading("正在提交数据，请稍后……");
        ModelInfo.AddGuestInfo(
            kv =>
            {
                Loading.Close();
                if (kv.Key)
                {
                    PopupManager.Prompt("新增客户成功！");
                    // "Continue" resets the form for another entry, with sex set back to man and
                    // the invite choice kept. "Done" runs confirmEvent and closes the view.
                    PopupManager.ShowTitleContentBtns("新增客户成功", "点击“继续”再新增客户，点击“完成”关闭页面", "继续", "完成", () =>
                    {
                        _name.value = string.Empty;
                        _phone.value = string.Empty;
                        _OnMan(null);
                        _address.value = string.Empty;
                        _remarks.value = string.Empty;
                    },
                    () =>
                    {
                        if (confirmEvent != null)
                        {
                            confirmEvent();
                        }
                        Debug.Log("------------");
                        ViewManager.Delete(ViewName.GuestAdd);
                    }, UIManager.ScreenWidthRadio);
                }
                else
                {
                    // On failure, the error message from the response model is shown and the form
                    // keeps its values.
                    PopupManager.Prompt(kv.Value.model.errmsg);
                }
            }, _name.value, _phone.value, _sex, _isInvite, _address.value, _remarks.value);
    }

    bool _CheckUpPhone(string s)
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
    bool _IsPhoneNum(string phoneNum)
    {
        // Together with the 11-character check in _CheckUpPhone, 13812345678 matches: a 1, then a
        // 3 from the listed set, then nine digits.
        string patternStr = @"^[1]+[3,4,5,6,7,8,9]+\d{9}";
        return Regex.IsMatch(phoneNum, patternStr);
    }
}
