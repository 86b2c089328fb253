/*
 * Form for adding a new customer: the user types name, phone, address and remarks and picks sex
 * and invitation status through paired toggle buttons. The toggle handlers keep _sex and _isInvite
 * in step with the visuals. Saving, whether from confirm or from the save choice in the leave
 * dialog, checks for a non-empty name and phone, then runs _CheckUpPhone, and only then passes the
 * current field values to ModelInfo.AddGuestInfo. Leaving or finishing returns to the guest list
 * by showing MyGuestView, refreshing it, and deleting this view and removing it from Ipad_MyView.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class Ipad_AddGuestView : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no form exists.
    /// </summary>
    public static Ipad_AddGuestView instance;
    // 保存返回客户列表
    public Action confirmEvent;
    // 取消
    public Action backEvent;

    #region 项目层级
    // 返回按钮
    [SerializeField] private GameObject _back;

    [SerializeField] private GameObject _confirm;
    // 名字输入
    [SerializeField] private UIInput _name;
    // 手机号输入
    [SerializeField] private UIInput _phone;
    // 性别   男
    [SerializeField] private Ipad_SwitchFgBtn _man;
    // 女
    [SerializeField] private Ipad_SwitchFgBtn _girl;

    // 是否已邀约
    [SerializeField] private Ipad_SwitchFgBtn _invite;
    // 未邀约
    [SerializeField] private Ipad_SwitchFgBtn _noInvite;

    //地址输入
    [SerializeField] private UIInput _address;
    // 备注
    [SerializeField] private UIInput _remarks;

    // 取消保存按钮
    [SerializeField] private GameObject _cancel;
    // 确认保存按钮
    [SerializeField] private GameObject _sure;

    #endregion

    // 存储性别
    private string _sex = "1";

    // 存储是否邀约
    private bool _isInvite = true;

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }

    void Start() {
        // Both the header back button and _cancel open the same leave-or-save dialog, and both
        // _confirm and _sure run the same save.
        UIEventListener.Get( _back ).onClick += _OnBack;
        UIEventListener.Get( _man.gameObject ).onClick += _OnMan;
        UIEventListener.Get( _girl.gameObject ).onClick += _OnGirl;
        UIEventListener.Get( _invite.gameObject ).onClick += _OnInvite;
        UIEventListener.Get( _noInvite.gameObject ).onClick += _OnNoInvite;
        UIEventListener.Get( _confirm ).onClick += _OnConfirm;
        UIEventListener.Get( _cancel ).onClick += _OnBack;
        UIEventListener.Get( _sure ).onClick += _OnConfirm;
    }

    #region 点击事件
    private void _OnBack( GameObject g ) {
        // The first action abandons the form. The second repeats _OnConfirm's checks, but on
        // success it goes straight back to the list instead of offering to continue.
        PopupManager.ShowTitleBtns( "您尚未完成添加客户数据哦~", "放弃", "保存",
            new Action( () => { 
                // Abandon path: the list is shown and this view deleted at once, while removal
                // from Ipad_MyView waits until the list refresh reports back.
                Ipad_ViewManager.Show( Ipad_ViewName.MyGuestView, 1.0f );
                Ipad_ViewManager.Delete( Ipad_ViewName.AddGuestView );
                Ipad_MyGuestView.instance.RefreshListAll(true, new Action( () => {
                    Ipad_MyView.instance.RemoveChildView( Ipad_ViewName.AddGuestView );
                } )  );
                                } ),
            new Action( () => { 
                // Checks run in order: name present, phone present, phone format. Each failure
                // shows a prompt and returns with nothing sent.
                if( string.IsNullOrEmpty( _name.value ) ) {
                    PopupManager.Prompt( "请输入客户姓名！",2, 1.0f );
                    return;
                }
                if( string.IsNullOrEmpty( _phone.value ) ) {
                    PopupManager.Prompt( "请输入手机号码！",2, 1.0f );
                    return;
                }
                if( !_CheckUpPhone( _phone.value ) ) {
                    return;
                }

                PopupManager.ShowLoading( "正在保存客户数据……", false, -15, 1.0f, null );
                // Field values are read when this call is made and passed in the order name,
                // phone, sex, invite, address, remarks.
                ModelInfo.AddGuestInfo( ( KeyValuePair<bool, GuestAddResponseModel> kv ) => {
                    if( kv.Key ) {
                        PopupManager.CloseLoading( "客户新增成功！", 1.0f, new Action( () => {
                                Ipad_ViewManager.Show( Ipad_ViewName.MyGuestView, 1.0f );
                                Ipad_MyGuestView.instance.RefreshListAll(true, new Action( () => {
                                    Ipad_ViewManager.Delete( Ipad_ViewName.AddGuestView );
                                    Ipad_MyView.instance.RemoveChildView( Ipad_ViewName.AddGuestView );
                                } )  );
                            } ) );
                    }
                    else {
                        // On failure the loading overlay is closed and the user stays on the form
                        // with the input still filled in.
                        Loading.Close();
                    }
                }
                ,_name.value
                ,_phone.value
                ,_sex
                ,_isInvite
                ,_address.value
                ,_remarks.value
                );
            } ), 1.0f
            );
    }

    private void _OnMan( GameObject g ) {
        _man.Select();
        _girl.Rest();
        // "1" is the value sent for the male choice, matching the field's initial value.
        _sex = "1";
    }

    private void _OnGirl( GameObject g ) {
        _man.Rest();
        _girl.Select();
        // "2" is the value sent for the female choice.
        _sex = "2";
    }

    private void _OnInvite( GameObject g ) {
        _invite.Select();
        _noInvite.Rest();
        _isInvite = true;
    }

    private void _OnNoInvite( GameObject g ) {
        _invite.Rest();
        _noInvite.Select();
        _isInvite = false;
    }

    /// <summary>
    /// Main save: validate, create the customer, then let the user either clear the form to add
    /// another or go back to the list.
    /// </summary>
    private void _OnConfirm( GameObject g ) {

        if( string.IsNullOrEmpty( _name.value ) ) {
            PopupManager.Prompt( "请输入客户姓名！",2, 1.0f );
            return;
        }
        if( string.IsNullOrEmpty( _phone.value ) ) {
            PopupManager.Prompt( "请输入手机号码！",2, 1.0f );
            return;
        }
        if( !_CheckUpPhone( _phone.value ) ) {
            return;
        }

        PopupManager.ShowLoading( "正在新建客户……", false, -15, 1.0f, null );
        ModelInfo.AddGuestInfo( ( KeyValuePair<bool, GuestAddResponseModel> kv ) => {
            // The overlay is closed before Key is checked, so both outcomes dismiss it.
            Loading.Close();
            if( kv.Key ) {

                PopupManager.ShowTitleBtns( "客户新增成功!，“继续”添加客户，“返回”到客户列表","继续", "返回", 
                    new Action( () => { 
                        // Continue clears every input and calls the toggle handlers with null,
                        // since they ignore their argument. This puts both visuals and stored
                        // values back to male and invited, like a fresh form.
                        _name.value = string.Empty;
                        _phone.value = string.Empty;
                        _OnMan( null );
                        _OnInvite( null );
                        _address.value = string.Empty;
                        _remarks.value = string.Empty;


                    } ),
                    new Action( () => { 

                        Ipad_ViewManager.Show( Ipad_ViewName.MyGuestView, 1.0f );
                        // Deleting this view waits for the refresh callback, so the list is
                        // repopulated before the form goes away.
                        Ipad_MyGuestView.instance.RefreshListAll(true, new Action( () => {
                            Ipad_ViewManager.Delete( Ipad_ViewName.AddGuestView );
                            Ipad_MyView.instance.RemoveChildView( Ipad_ViewName.AddGuestView );
                        } )  );

                    } ), 1.0f 
                    );
            }
            else {
                // On failure the server's errmsg, read from the nested model, is shown in a
                // one-button dialog.
                PopupManager.ShowTitleBtn( kv.Value.model.errmsg, "知道了", null );
            }
        }
        , _name.value
        , _phone.value
        , _sex
        , _isInvite
        , _address.value
        , _remarks.value
        );
    }
    #endregion

    #region   检测手机号码
    // 检测号码
    private bool _CheckUpPhone( string s ) {
        // Length is checked first, so the pattern below only sees 11-character strings. For
        // example, "1381234567" has 10 characters and stops here with the 11-digit prompt.
        if( s.Length != 11 ) {
            PopupManager.Prompt( "请输入11位数的手机号码！",2, 1.0f );
            return false;
        }
        if( !_IsPhoneNum( s ) ) {
            PopupManager.Prompt( "请输入正确的手机号码！",2, 1.0f );
            return false;
        }
        return true;
    }
    private bool _IsPhoneNum( string phoneNum ) {
        // The pattern is anchored only at the start, so the length check bounds the input.
        // "13812345678" passes as '1', '3' and nine digits, while "12812345678" fails because its
        // second character is 2.
        return System.Text.RegularExpressions.Regex.IsMatch( phoneNum, @"^[1]+[3,4,5,6,7,8,9]+\d{9}" );
    }
    #endregion
}
