/*
 * Detail panel for one existing customer: InfoSet copies a list entry's model into labels, toggles
 * and inputs. The user can then change sex, invitation status, favourite flag, address and remark.
 * Save and confirm both send the panel's current values with the model id through
 * ModelInfo.EditGuestInfo, and delete asks first before calling ModelInfo.DeleteGuestInfo; either
 * success hands off to _RefreshBackToGuestList. The panel keeps the Ipad_Guest it was opened from
 * and that guest's GuestListItem, so InfoSet must run before any handler that reads _model.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class Ipad_GuestInfoView : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake and reset to null in OnDestroy.
    /// </summary>
    public static Ipad_GuestInfoView instance;

    #region 项目层级
    [SerializeField] private GameObject _back;
    [SerializeField] private GameObject _save;

    // 客户名字
    [SerializeField] private UILabel _name;

    // 客户手机号码
    [SerializeField] private UILabel _phone;

    // 客户性别
    // 男
    [SerializeField] private Ipad_SwitchFgBtn _man;
    // 女
    [SerializeField] private Ipad_SwitchFgBtn _gird;

    // 是否已邀约
    [SerializeField] private Ipad_SwitchFgBtn _invite;
    // 未邀约
    [SerializeField] private Ipad_SwitchFgBtn _noInvite;

    // 收藏标签
    [SerializeField] private GameObject _favorite;

    // 创建时间
    [SerializeField] private UILabel _time;

    // 查看推荐表
    [SerializeField] private UILabel _quotation;

    // 编辑地址
    [SerializeField] private UILabel _editorAddress;

    // 地址输入
    [SerializeField] private UIInput _addressInput;

    // 编辑备注
    [SerializeField] private UILabel _editorNote;

    // 备注输入
    [SerializeField] private UIInput _noteInput;

    // 确认按钮
    [SerializeField] private GameObject _confirm;

    // 删除按钮
    [SerializeField] private GameObject _delete;

    #endregion

    // 数据模型
    private GuestListItem _model;
    // 当前面板的 guest
    private Ipad_Guest _currentGuest;

    // 存储性别以及邀约状态
    private string _sex = "0";
    /// <summary>
    /// Invitation status sent on save. InfoSet sets it from the model, and the two invite toggles
    /// set it on click.
    /// </summary>
    private bool _isInvoke = false;
    // 是否已收藏
    private bool _isFavorite;
    /// <summary>
    /// Filled asynchronously by GetQuotation in InfoSet and read when the quotation label is
    /// tapped.
    /// </summary>
    private QuotationListDictItem _quotationModel;

    // 编辑地址
    private bool _isEditAddr =false;
    // 编辑备注
    private bool _isEditNote =false;

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }

    void Start() {
        UIEventListener.Get( _back ).onClick += _OnBack;
        // Tapping the phone label dials the current model's number.
        UIEventListener.Get( _phone.gameObject ).onClick += _OnCall;
        UIEventListener.Get( _man.gameObject ).onClick += _OnMan;
        UIEventListener.Get( _gird.gameObject ).onClick += _OnGird;
        UIEventListener.Get( _invite.gameObject ).onClick += _OnInvite;
        UIEventListener.Get( _noInvite.gameObject ).onClick += _OnNoInvite;
        UIEventListener.Get( _favorite ).onClick += _OnFavorite;
        UIEventListener.Get( _quotation.gameObject ).onClick += _OnQuotation;
        UIEventListener.Get( _delete ).onClick += _OnDelete;
        // Both _save and _confirm trigger the same edit request.
        UIEventListener.Get( _save ).onClick += _OnSave;
        UIEventListener.Get( _confirm ).onClick += _OnSave;
    }

    // 设置信息
    public void InfoSet( Ipad_Guest guest ) {
        GuestListItem model = guest.model;
        _model = model;
        _currentGuest = guest;

        // Plays the favourite tween forward only when the model is already favourited; a false
        // value just records the flag.
        _OnFavorite( model.is_favorited );

        //客户姓名
        _name.text = model.name;

        //手机号码
        _phone.text = model.mobile_phone;

        // 创建时间
        _time.text = model.GetTime();
        // The model's sex value is kept, so a save that never touches the sex toggles sends it
        // back unchanged.
        _sex = model.sex;

        // 是否邀约
        _SetInvite( _model.status == "1" );

        // 报价单
        if( _model.HasQuotation() ) {
            // The label becomes visible inside this callback, after _quotationModel has been set.
            model.GetQuotation( ( QuotationListDictItem item ) => {
                _quotationModel = item;
                _quotation.gameObject.SetActive( true );
                _quotation.text = item.GetTime();
            } );
        }
        else {
            _quotation.gameObject.SetActive( false );
        }

        // Inputs are prefilled, so saving sends the existing address and remark unless the user
        // edits them.
        _addressInput.value = _model.address;
        _noteInput.value = model.remark;
    }

    #region 点击事件
    // 返回
    private void _OnBack( GameObject g ) {
        // Going back without saving shows the list without refreshing it, then deletes and
        // detaches this panel.
        Ipad_ViewManager.Show( Ipad_ViewName.MyGuestView, 1.0f );
        Ipad_ViewManager.Delete( Ipad_ViewName.GuestInfoView );
        Ipad_MyView.instance.RemoveChildView( Ipad_ViewName.GuestInfoView );
    }

    private void _RefreshGuest() {
        if( null != _currentGuest ) {
            _currentGuest.RefreshInfo();
        }
    }

    // 拨打电话
    private void _OnCall( GameObject g ) {
        _model.CallPhone();
    }

    //选择性别男
    private void _OnMan( GameObject g ) {
        _sex = "1";
        _man.Select();
        _gird.Rest();
    }

    //选择性别女
    private void _OnGird( GameObject g ) {
        _sex = "2";
        _gird.Select();
        _man.Rest();
    }

    // 设置邀约
    private void _SetInvite( bool b ) {
        // Used by InfoSet to apply a stored status; the click handlers below set the same field
        // and visuals directly.
        _isInvoke = b;
        if( b ) {
            _invite.Select();
            _noInvite.Rest();
        }
        else {
            _invite.Rest();
            _noInvite.Select();
        }
    }

    //已邀约
    private void _OnInvite( GameObject g ) {
        _isInvoke = true;
        _invite.Select();
        _noInvite.Rest();
    }

    //未邀约
    private void _OnNoInvite( GameObject g ) {
        _isInvoke = false;
        _noInvite.Select();
        _invite.Rest();
    }


    // 是否收藏
    private void _OnFavorite( bool isFavorite ) {
        // Loader variant called from InfoSet: records the flag and plays the tween forward only
        // for true.
        _isFavorite = isFavorite;
        if( _isFavorite ) {
            _favorite.GetComponent<UIPlayTween>().Play( true );
        }
    }

    // 收藏
    private void _OnFavorite( GameObject g ) {
        // Click variant: flips the flag and plays the tween forward or in reverse to match, so the
        // flag sent on save follows the last tap.
        _isFavorite = !_isFavorite;
        _favorite.GetComponent<UIPlayTween>().Play( _isFavorite );
    }

    // 报价单
    private void _OnQuotation( GameObject g ) {
        Debug.Log( "点击定价单" );
        // Opens the quotation's share_url in the in-app web view, titled "报价单".
        NativeManager.OpenUrlInWebView( _quotationModel.share_url, "报价单" );
    }

    //编辑地址
    private void _EditorAddress( GameObject g ) {
        _isEditAddr = !_isEditAddr;
        _addressInput.GetComponent<BoxCollider>().enabled = _isEditAddr;
        if( _isEditAddr ) {
            _editorAddress.text = "完成";
            _addressInput.isSelected = true;
        }
        else {
            _editorAddress.text = "编辑";
        }
    }

    //编辑备注
    private void _EditorNote( GameObject g ) {
        _isEditNote = !_isEditNote;
        _noteInput.GetComponent<BoxCollider>().enabled = _isEditNote;
        if( _isEditNote ) { 
            _noteInput.isSelected = true;
            _editorNote.text = "完成";
        }
        else {
            _editorNote.text = "编辑";
        }
    }

    private void _OnSave( GameObject g ) {
        // This overlay stays up on success, because _RefreshBackToGuestList opens its own and
        // closes it after the list refresh.
        PopupManager.ShowLoading( "保存客户……", false, -15f, 1.0f, null );
        ModelInfo.EditGuestInfo( ( KeyValuePair<bool, GuestEditResponseModel> kv ) => {
                if( kv.Key ) {
                    _RefreshBackToGuestList();
                }
                else {
                    Loading.Close();
                    // Edit failures read errmsg directly from the response, unlike add, which
                    // reads it from a nested model.
                    PopupManager.ShowTitleBtn( kv.Value.errmsg, "知道了", null );
                }
            }
             ,_model.id
            ,_isInvoke
            ,_name.text
            ,_phone.text
            ,_sex
            ,_isFavorite
            ,_addressInput.value
            ,_noteInput.value
            );
    }

    private void _OnDelete( GameObject g ) {
        // Confirm runs the delete; the cancel slot is passed null, so no action runs for it.
        PopupManager.ShowTitleBtns( "是否删除客户" + _model.name, "确认", "取消", 
            new Action(()=> {
                PopupManager.ShowLoading( "正在删除客户……", false, -15f, 1.0f, null );
                // Only the model id is sent. On success the panel returns to a refreshed list.
                ModelInfo.DeleteGuestInfo( ( KeyValuePair<bool, GuestDeleteResponseModel> kv ) => {
                    if( kv.Key ) {
                        _RefreshBackToGuestList();
                    }
                    else {
                        Loading.Close();
                        PopupManager.ShowTitleBtn( kv.Value.errmsg, "知道了", null );
                    }
                }, _model.id );
            } ), null, 1.0f);
    }

    // 刷新并返回客户列表
    private void _RefreshBackToGuestList() {
        // This view is shown, deleted and detached first. Then the list refreshes while the
        // loading overlay stays up, and the refresh callback closes it with a success message.
        PopupManager.ShowLoading( "正在更新数据……", false, -15f, 1.0f, null );

        Ipad_ViewManager.Show( Ipad_ViewName.MyGuestView, 1.0f );
        Ipad_ViewManager.Delete( Ipad_ViewName.GuestInfoView );
        Ipad_MyView.instance.RemoveChildView( Ipad_ViewName.GuestInfoView );
        Ipad_MyGuestView.instance.RefreshListAll( true, new Action( () => {
            PopupManager.CloseLoading( "数据更新成功！", 1.0f, null );
        } ) );
    }
    #endregion
}
