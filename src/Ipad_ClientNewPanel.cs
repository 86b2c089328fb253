/*
 * Collects a new client's name, mobile, sex, invite flag, address and note from a form and submits
 * them through ModelInfo.AddGuestInfo. The back and cancel buttons both clear and hide the form,
 * and the sure and confirm buttons both submit. A successful submit refreshes the clients panel,
 * then clears and hides the form the same way.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_ClientNewPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private GameObject _backBtn;

    [SerializeField]
    private GameObject _sureBtn;

    [SerializeField]
    private UIInput _nameInput;

    [SerializeField]
    private UIInput _mobileInput;

    [SerializeField]
    private UIInput _addressInput;

    [SerializeField]
    private UIInput _noteInput;

    [SerializeField]
    private UIToggle _maleTog;

    [SerializeField]
    private UIToggle _inviteTog;

    [SerializeField]
    private GameObject _cancelBtn;

    [SerializeField]
    private GameObject _confirmBtn;

    public static Ipad_ClientNewPanel instance;
    void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_backBtn).onClick = OnBackButtonClick;
        UIEventListener.Get(_sureBtn).onClick = OnSureButtonClick;
        UIEventListener.Get(_cancelBtn).onClick = OnCancelButtonClick;
        UIEventListener.Get(_confirmBtn).onClick = OnConfirmButtonClick;
    }

    private void OnBackButtonClick(GameObject go)
    {
        CancelCreat();
    }

    private void OnSureButtonClick(GameObject go)
    {
        CreatNewClient();
    }

    private void OnCancelButtonClick(GameObject go)
    {
        CancelCreat();
    }

    private void OnConfirmButtonClick(GameObject go)
    {
        CreatNewClient();
    }

    private void CreatNewClient()
    {
        // Name and mobile are both required; if either is empty the submit is dropped without any
        // prompt.
        if (string.IsNullOrEmpty(_nameInput.value) || string.IsNullOrEmpty(_mobileInput.value))
        {
            return;
        }
        string sex = string.Empty;
        string address = string.Empty;
        string note = string.Empty;
        // Sex is sent as "1" when the male toggle is on and "2" otherwise.
        if (_maleTog.value)
        {
            sex = "1";
        }
        else
        {
            sex = "2";
        }
        if (!string.IsNullOrEmpty(_addressInput.value))
        {
            address = _addressInput.value;
        }
        if (!string.IsNullOrEmpty(_noteInput.value))
        {
            note = _noteInput.value;
        }

        // The loading popup is closed in both callback branches, whether the request succeeds or
        // fails.
        PopupManager.ShowLoading("正在提交数据，请稍后...");
        ModelInfo.AddGuestInfo((KV) =>
        {
            if (KV.Key)
            {
                Ipad_ClientsPanel.instance.OnRefresh();
                CancelCreat();
                Loading.Close();
            }
            else
            {
                PopupManager.Prompt("创建失败！");
                Loading.Close();
            }
        }, _nameInput.value, _mobileInput.value, sex, _inviteTog.value, address, note);
    }

    /// <summary>
    /// Resets every field to its default, with the male and invite toggles back on, before hiding
    /// the form, so the next open starts empty.
    /// </summary>
    private void CancelCreat()
    {
        _nameInput.value = null;
        _mobileInput.value = null;
        _maleTog.value = true;
        _inviteTog.value = true;
        _addressInput.value = null;
        _noteInput.value = null;
        if (_root.activeSelf)
        {
            _root.SetActive(false);
        }
    }

    /// <summary>
    /// Only activates the root; the field values are whatever CancelCreat last left.
    /// </summary>
    public void OnOpen()
    {
        if (!_root.activeSelf)
        {
            _root.SetActive(true);
        }
    }
}
