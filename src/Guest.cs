/*
 * One row of the customer list. InfoSet fills it from a GuestListItem: name, phone, time,
 * quotation and favourite markers, a short name badge with a random colour, and a status badge
 * chosen from the status string. Each row adds itself to the static list in Start and removes
 * itself on destroy, which lets CloseAll deactivate all rows at once. Tapping a row opens the
 * details view and hands this row to GuestDetails.instance. InfoSet skips the redraw when given
 * the same model object again, unless forcedRefresh is set.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class Guest : MonoBehaviour {

    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _nameTag;
    [SerializeField] private UISprite _nameTagIcon;
    [SerializeField] private UILabel _phone;
    [SerializeField] private UILabel _status;
    [SerializeField] private UISprite _statusBorder;
    [SerializeField] private UILabel _time;

    [SerializeField] private GameObject _quotation;

    [SerializeField] private GameObject _tag;

    [SerializeField] private UILabel _backStatus;
    GameObject _mBackStatusObj;
    /// <summary>
    /// Caches the label's gameObject on first access; _obj below does the same for this row's own
    /// gameObject.
    /// </summary>
    GameObject _backStatusObj {
        get {
            if (null == _mBackStatusObj) {
                _mBackStatusObj = _backStatus.gameObject;
            }
            return _mBackStatusObj;
        }
    }

    private GuestListItem _model;
    public GuestListItem model{
        get { return _model; }
    }
    private GuestListItem _lastModel;

    GameObject _mObj;
    GameObject _obj {
        get {
            if (null == _mObj) {
                _mObj = gameObject;
            }
            return _mObj;
        }
    }

    /// <summary>
    /// Shared by all rows: a row is added in Start and removed in OnDestroy, so a row whose Start
    /// has not run is not in it.
    /// </summary>
    public static List<Guest> list=new List<Guest>();

    /// <summary>
    /// 是否强制刷新
    /// 
    /// 适用于：该数据对象已经用过InfoSet()，并且又有了数据源对象变更，需要刷新界面。
    /// </summary>
    public bool forcedRefresh { get; set; } 

    /// <summary>
    /// Tracks whether the back-status label is shown, so show and hide can skip repeated SetActive
    /// calls.
    /// </summary>
    bool _isShowBackStatus;
    /// <summary>
    /// Starts true, so a first call with true only activates the label and keeps the text and
    /// anchors it already has.
    /// </summary>
    bool _isNeverExpe=true;

    void Start() {

        list.Add(this);

        UIEventListener.Get(gameObject).onClick += _OnDetails;
    }

    private void OnDestroy() {
        for(int i = 0; i < list.Count; i++) {
            if (this == list[i]) {
                list.Remove(this);
                break;
            }
        }
        // Each destroyed row triggers an unload of unused assets and a full garbage collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void InfoSet(GuestListItem model) {
        // This is a reference comparison: the same object returns early, but a different object
        // with equal contents is redrawn.
        if (model == _lastModel && !forcedRefresh) {
            return;
        }

        _infoSet(model);
    }

    /// <summary>
    /// Redraws from the stored model whatever forcedRefresh holds.
    /// </summary>
    public void RefreshInfo() {
        _infoSet(_model);
    }

    void _infoSet(GuestListItem model) {
        _lastModel = model;
        // Clearing the flag here means one forced refresh applies only to the next InfoSet.
        forcedRefresh = false;
        _model = model;
        _name.text = model.name;
        _phone.text = model.mobile_phone;
        _time.text = model.GetTime();

        if (model.HasQuotation()) {
            _quotation.SetActive(true);
        }
        else {
            _quotation.SetActive(false);
        }
        if (_model.is_favorited) {
            _tag.SetActive(true);
        }
        else {
            _tag.SetActive(false);
        }

        // The badge colour is drawn anew on every redraw, so refreshing the same row can change
        // it.
        _nameTagIcon.color = _SetColor();
        // model.name must be non-empty here. A first character in the U+4E00–U+9FA5 range is used
        // alone. Otherwise the first two characters are used if both are ASCII letters: "Tom"
        // gives "To" and "A" gives "A", but "3D" gives "3".
        string _first = model.name.Substring(0, 1);
        if (_IsChinese(_first)) {
            _nameTag.text = _first;
        }else {
            string _full = model.name;
            string _twoChar = _full.Length < 2 ? _full : model.name.Substring(0, 2);
            if (_IsEnglish(_twoChar)) {
                _nameTag.text = _twoChar;
            }
            else {
                _nameTag.text = _first;
            }
        }

        // Status "0" shows not invited, and any value other than "0" to "2" shows closed. "1" and
        // "2" both show invited and differ only in the back-status note: "1" passes true (not yet
        // experienced), "2" passes false (in experience).
        if(model.status == "0") {
            _status.text = "未邀请";
            _status.color = UIManager.Select;
            _statusBorder.color = UIManager.Select;
            _statusBorder.ResetAnchors();
            _HideBackStatus();
        }
        else if (model.status == "1") {
            _status.text = "已邀请";
            Color32 invitedColor =new Color32(108, 187, 119, 255);
            _status.color = invitedColor;
            _statusBorder.color = invitedColor;
            _statusBorder.ResetAnchors();

            _ShowBackStatus(true);
        }
        else if (model.status == "2") {
            _status.text = "已邀请";
            Color32 invitedColor = new Color32(108, 187, 119, 255);
            _status.color = invitedColor;
            _statusBorder.color = invitedColor;
            _statusBorder.ResetAnchors();

            _ShowBackStatus(false);
        }
        else {
            _status.text = "关闭邀请";
            _status.color = UIManager.A1;
            _statusBorder.color = UIManager.A1;
            _statusBorder.ResetAnchors();
            _HideBackStatus();
        }
    }

    /// <summary>
    /// Activates the label on first show. Text, anchors and colour are rewritten only when the mode
    /// differs from the last one applied, and the first child object is shown only in the
    /// in-experience mode.
    /// </summary>
    void _ShowBackStatus(bool neverExpe) {
        if (!_isShowBackStatus) {
            _isShowBackStatus = true;
            _backStatusObj.SetActive(true);
        }
        if (_isNeverExpe == neverExpe) {
            return;
        }
        _isNeverExpe = neverExpe;
        if (neverExpe) {
            _backStatusObj.transform.GetChild(0).gameObject.SetActive(false);
            _backStatus.text = "客户尚未体验…";
            // The in-experience anchors below are both 42 larger (68 vs 26, 292 vs 250), moving
            // the label right to make room for the first child.
            _backStatus.leftAnchor.absolute = 26;
            _backStatus.rightAnchor.absolute = 250;
            _backStatus.color = UIManager.A1;
        }
        else {
            _backStatusObj.transform.GetChild(0).gameObject.SetActive(true);
            _backStatus.text = "客户体验中";
            _backStatus.leftAnchor.absolute = 68;
            _backStatus.rightAnchor.absolute = 292;
            _backStatus.color = new Color32 (108, 187, 119, 255) ;
        }



    }

    void _HideBackStatus() {
        if (!_isShowBackStatus) {
            return;
        }
        _isShowBackStatus = false;
        _backStatusObj.SetActive(false);
    }

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so the suffix is 1, 2 or 3, e.g.
    /// "Icon_Man2".
    /// </summary>
    string _SetIcon(bool isMan) {
        string _st = Random.Range(1,4).ToString();
        if (isMan) {
            _st = "Icon_Man" + _st;
        }
        else {
            _st = "Icon_Ms" + _st;
        }

        return _st;
    }

    void _OnCall(GameObject g) {
        _model.CallPhone();
    }

    /// <summary>
    /// Shows the details view before hiding the list, then passes this row to the details panel;
    /// the search panel is hidden only if an instance exists.
    /// </summary>
    void _OnDetails(GameObject g) {
        ViewManager.ShowVertical(ViewName.GuestDetails, 1f);
        ViewManager.Hide(ViewName.Guest);
        GuestDetails.instance.InfoSet(this);

        if(null!= SearchPanel.instance) {
            ViewManager.Hide(ViewName.SearchPanel);
        }
    }

    /// <summary>
    /// Deactivates every registered row but leaves the list itself unchanged.
    /// </summary>
    public static void CloseAll() {
        for (int i = 0; i < list.Count; i++) {
            list[i]._obj.SetActive(false);
        }
    }

    private bool _IsChinese(string s) {
        return System.Text.RegularExpressions.Regex.IsMatch(s, "^[\\u4e00-\\u9fa5]+$");
    }

    private bool _IsEnglish(string s) {
        return System.Text.RegularExpressions.Regex.IsMatch(s, "^[a-zA-Z]+$");
    }

    private Color32 _SetColor() {
        // Picks one of four fixed colours with equal chance; index 3 falls through to the default
        // case.
        System.Random rd = new System.Random();
        int _i = rd.Next(0, 4);
        Color32 _c;

        switch (_i) {
            case 0:
                _c = new Color32(123, 200, 164, 255);
                break;
            case 1:
                _c = new Color32(76, 195, 217, 255);
                break;
            case 2:
                _c = new Color32(255, 198, 93, 255);
                break;
            default:
                _c = new Color32(241, 103, 69, 255);
                break;
        }
        return _c;
    }
}
