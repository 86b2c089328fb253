/*
 * Form for adding a new customer: it collects name, phone, sex, address and note, checks the name
 * and the phone length, then passes everything to ModelInfo.AddGuestInfo. On success it shows the
 * Guest view and deletes this view; on failure it shows a retry prompt. Sex is held as the string
 * "1" or "2" in _sex, which the two sprite toggles switch and Start resets to "1". Tapping the
 * note field plays a tween that slides in a panel, and _close reverses it.
 */
using System;
using com.sytelor;

using UnityEngine;

public class AddGuestPanel : MonoBehaviour {

    /// <summary>
    /// 回调
    /// </summary>
    public Action backDel;

    /// <summary>
    /// Set to this panel in Awake and set back to null in OnDestroy.
    /// </summary>
    public static AddGuestPanel instance;

    [SerializeField] private GameObject _back;
    [SerializeField] private GameObject _finish;

    [SerializeField] private UIInput _name;
    [SerializeField] private UIInput _phone;
    [SerializeField] private UISprite _mr;
    [SerializeField] private UISprite _ms;
    [SerializeField] private UIInput _address;
    [SerializeField] private UIInput _note;

    [SerializeField] private TweenPosition _tweenPos;
    [SerializeField] private GameObject _close;

    /// <summary>
    /// Sex code sent with the request: "1" while _mr is selected, "2" while _ms is selected.
    /// </summary>
    private string _sex = "1";
    /// <summary>
    /// Passed to AddGuestInfo unchanged; nothing in this class sets it to anything but false.
    /// </summary>
    private bool _isInvoke=false;

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }

    void Start () {
        // Applies the default selection so both sprites match the initial _sex before any tap.
        _OnMr(null);

        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_mr.gameObject).onClick += _OnMr;
        UIEventListener.Get(_ms.gameObject).onClick += _OnMs;
        UIEventListener.Get(_finish).onClick += _OnApply;

        // Tapping the note field activates the parent of _close and plays the tween forward; the
        // close handler below deactivates that parent and plays the tween in reverse.
        UIEventListener.Get(_note.gameObject).onClick += (g) => {
            _close.transform.parent.gameObject.SetActive(true);
            _tweenPos.Play(true);
        };
        UIEventListener.Get(_close).onClick += (g) => {
            _close.transform.parent.gameObject.SetActive(false);
            _tweenPos.Play(false);
        };
    }
	
    void _OnBack(GameObject g) {

        // The view is left only after the user confirms in the popup; the Guest view is shown
        // before this view is deleted.
        PopupManager.ShowTitleBtns("是否放弃此次新增客户", "是", "否", ()=> {
            ViewManager.ShowVertical(ViewName.Guest, 1f);
            ViewManager.Delete(ViewName.GuestAdd);
        });
    }

    /// <summary>
    /// The default parameter lets Start call this without an object; the selected sprite turns
    /// white and the other gets the unselected icon and Color47.
    /// </summary>
    void _OnMr(GameObject g=null) {
        _sex = "1";
        _mr.spriteName = "Icon_SexSelect";
        _mr.color = Color.white;
        _ms.spriteName = "Icon_Quan_54x54";
        _ms.color = UIManager.Color47;
    }
    void _OnMs(GameObject g) {
        _sex = "2";
        _ms.spriteName = "Icon_SexSelect";
        _ms.color = Color.white;
        _mr.spriteName = "Icon_Quan_54x54";
        _mr.color = UIManager.Color47;
    }
    void _OnApply(GameObject g) {

        string name = _name.value.Trim();
        string phone = _phone.value.Trim();

        if (string.IsNullOrEmpty(name)) {
            PopupManager.Prompt("请输入客户姓名！");
            return;
        }
        else if (string.IsNullOrEmpty(phone)) {
            PopupManager.Prompt("请输入客户电话！");
            return;
        }
        else {
            // Only the trimmed length is checked, 7 to 11 inclusive: "1234567" passes and a
            // 12-character value is rejected.
            if (phone.Length < 7 || phone.Length > 11) {
                PopupManager.Prompt("电话号码必须是7~11位的数字!");
                return;
            }
        }

        // The callback's Key reports success; name and phone are sent trimmed, while address and
        // note are sent as typed.
        ModelInfo.AddGuestInfo((key)=> {

            if (key.Key) {
                ViewManager.ShowVertical(ViewName.Guest, 1f);
                ViewManager.Delete(ViewName.GuestAdd);

            }else {
                PopupManager.Prompt("新增客户失败,请重试……");
            }
        }, name, phone, _sex, _isInvoke, _address.value, _note.value);
    }
}
