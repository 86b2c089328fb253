/*
 * Shows one customer's details and lets the user change the sex, invite status, favourite flag,
 * address and note, call the customer, open the linked quotation, save or delete. InfoSet must be
 * called with a list row before any button is used, because the handlers read _model. The toggles
 * only update local fields; nothing is sent until save, which posts every field through
 * ModelInfo.EditGuestInfo. After a successful save or delete, the view returns to the guest list,
 * refreshes it through GuestViewModel.instance and shows the search panel again if one exists.
 */
using UnityEngine;
using com.sytelor;
//客户详情
public class GuestDetails : MonoBehaviour
{
    public static GuestDetails instance;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _save;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _phone;
    [SerializeField]
    private ShowHideFgBtn _man;
    [SerializeField]
    private ShowHideFgBtn _gird;
    [SerializeField]
    private ShowHideFgBtn _invite;
    [SerializeField]
    private ShowHideFgBtn _noInvite;
    [SerializeField]
    private SwitchButton _favorite;
    [SerializeField]
    private UILabel _time;
    [SerializeField]
    private UILabel _quotation;
    [SerializeField]
    private UILabel _editorAddress;
    [SerializeField]
    private UIInput _addressInput;
    [SerializeField]
    private UILabel _editorNote;
    [SerializeField]
    private UIInput _noteInput;
    [SerializeField]
    private GameObject _confirm;
    [SerializeField]
    private GameObject _delete;

    /// <summary>
    /// _model holds the row data and _currentGuest the list item it came from; only InfoSet sets
    /// them.
    /// </summary>
    private GuestListItem _model;
    private Guest _currentGuest;
    private string _sex = "1";
    private bool _isInvoke;
    private bool _isFavorite;
    private QuotationListDictItem _quotationModel;

    bool _isEditAddr;
    bool _isEditNote;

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
        UIEventListener.Get(_phone.gameObject).onClick += _OnCall;
        UIEventListener.Get(_man.gameObject).onClick += _OnMan;
        UIEventListener.Get(_gird.gameObject).onClick += _OnGird;
        UIEventListener.Get(_invite.gameObject).onClick += _OnInvite;
        UIEventListener.Get(_noInvite.gameObject).onClick += _OnNoInvite;
        _favorite.clickDel = _OnFavorite;
        UIEventListener.Get(_quotation.gameObject).onClick += _OnQuotation;
        UIEventListener.Get(_delete).onClick += _OnDelete;
        UIEventListener.Get(_save).onClick += _OnSave;
        // The save and confirm buttons share a single handler.
        UIEventListener.Get(_confirm).onClick += _OnSave;
    }

    public void InfoSet(Guest guest)
    {
        GuestListItem model = guest.model;
        _model = model;
        _currentGuest = guest;
        // Sets both the local flag and the switch; the switch's click delegate is this same
        // method, so user taps follow the same path.
        _OnFavorite(model.is_favorited);
        _name.text = model.name;
        _phone.text = model.mobile_phone;
        _time.text = model.GetTime();
        _sex = model.sex;
        // A status of "1" selects the invite toggle; any other value selects the not-invited
        // toggle.
        _SetInvite(_model.status == "1");

        if (_model.HasQuotation())
        {
            // The quotation is fetched asynchronously, and _quotationModel is set only in this
            // callback, which also shows the label with the quotation time.
            model.GetQuotation(item =>
            {
                _quotationModel = item;
                _quotation.gameObject.SetActive(true);
                _quotation.text = item.GetTime();
            });
        }
        else
        {
            _quotation.gameObject.SetActive(false);
        }

        _addressInput.value = _model.address;
        _noteInput.value = model.remark;
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.Guest);
        ViewManager.Delete(ViewName.GuestDetails);
        // If a search panel still exists, it is shown again after the list.
        if (null != SearchPanel.instance)
        {
            ViewManager.ShowVertical(ViewName.SearchPanel);
        }
    }

    void _RefreshGuest()
    {
        if(null != _currentGuest)
        {
            _currentGuest.RefreshInfo();
        }
        Debug.Log(string.Empty);
    }

    private void _OnCall(GameObject g)
    {
        _model.CallPhone();
    }

    private void _OnMan(GameObject g)
    {
        _sex = "1";
        _man.Select();
        _gird.Rest();
    }

    private void _OnGird(GameObject g)
    {
        _sex = "2";
        _gird.Select();
        _man.Rest();
    }

    /// <summary>
    /// Used when loading data; the click handlers below set the same state directly.
    /// </summary>
    void _SetInvite(bool b)
    {
        _isInvoke = b;
        if (b)
        {
            _invite.Select();
            _noInvite.Rest();
        }
        else
        {
            _invite.Rest();
            _noInvite.Select();
        }
    }

    private void _OnInvite(GameObject g)
    {
        _isInvoke = true;
        _invite.Select();
        _noInvite.Rest();
    }

    private void _OnNoInvite(GameObject g)
    {
        _isInvoke = false;
        _noInvite.Select();
        _invite.Rest();
    }

    private void _OnFavorite(bool isFavorite)
    {
        _isFavorite = isFavorite;
        _favorite.Value = isFavorite;
    }

    private void _OnQuotation(GameObject g)
    {
        Debug.Log("点击定价单");
        NativeManager.OpenUrlInWebView(_quotationModel.share_url, "报价单");
    }

    /// <summary>
    /// Each call flips edit mode. The input's collider is enabled only while editing, and the
    /// button label switches between its done and edit texts.
    /// </summary>
    void _EditorAddress(GameObject g)
    {
        _isEditAddr = !_isEditAddr;

        _addressInput.GetComponent<BoxCollider>().enabled = _isEditAddr;
        if (_isEditAddr)
        {
            _editorAddress.text = "完成";
            _addressInput.isSelected = true;
        }
        else
        {
            _editorAddress.text = "编辑";
        }
    }

    void _EditorNote(GameObject g)
    {
        _isEditNote = !_isEditNote;
        _noteInput.GetComponent<BoxCollider>().enabled = _isEditNote;
        if (_isEditNote)
        {
            _noteInput.isSelected = true;
            _editorNote.text = "完成";
        }
        else
        {
            _editorNote.text = "编辑";
        }
    }

    private void _OnSave(GameObject g)
    {
        Debug.Log("save----------");
        // Field values are read when the call is made; the name and phone come from labels, so
        // they are sent as displayed.
        ModelInfo.EditGuestInfo(kv =>
        {
            if (kv.Key)
            {
                Loading.Close();
                ViewManager.ShowVertical(ViewName.Guest);
                GuestViewModel.instance.RefreshList();
                ViewManager.Delete(ViewName.GuestDetails);
                if (null != SearchPanel.instance)
                {
                    ViewManager.ShowVertical(ViewName.SearchPanel);
                }
            }
            else
            {
                // An error shows a one-button dialog with the server message, and the view stays
                // open.
                PopupManager.ShowTitleBtn(kv.Value.errmsg, "确认");
            }
        }, _model.id, _isInvoke, _name.text, _phone.text, _sex, _isFavorite, _addressInput.value, _noteInput.value);
    }

    void _OnDelete(GameObject g)
    {
        // Deletion runs only after the user confirms in the two-button dialog, and the loading
        // popup is closed in both outcomes.
        PopupManager.ShowTitleBtns("是否删除客户" + _model.name, "确认", "取消", () =>
        {
            PopupManager.ShowLoading("删除中……");
            ModelInfo.DeleteGuestInfo(kv =>
            {
                if (kv.Key)
                {
                    PopupManager.CloseLoading("删除成功！");
                    ViewManager.ShowVertical(ViewName.Guest);
                    ViewManager.Delete(ViewName.GuestDetails);
                    GuestViewModel.instance.RefreshList();
                    if (null != SearchPanel.instance)
                    {
                        ViewManager.ShowVertical(ViewName.SearchPanel);
                    }
                }
                else
                {
                    PopupManager.CloseLoading();
                    PopupManager.Prompt(kv.Value.errmsg);
                }
            }, _model.id);
        });
    }
}
