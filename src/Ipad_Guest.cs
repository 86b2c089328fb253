using com.sytelor;
using UnityEngine;

/// <summary>
/// 客户列表的一行（Ipad），点击打开客户信息
/// </summary>
public class Ipad_Guest : MonoBehaviour
{
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _phone;
    [SerializeField] private UILabel _time;
    [SerializeField] private UILabel _status;
    [SerializeField] private GameObject _quotation;
    [SerializeField] private GameObject _tag;

    private GuestListItem _model;
    public GuestListItem model
    {
        get { return _model; }
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += _OnDetails;
    }

    public void InfoSet(GuestListItem model)
    {
        _model = model;
        RefreshInfo();
    }

    public void RefreshInfo()
    {
        _name.text = _model.name;
        _phone.text = _model.mobile_phone;
        _time.text = _model.GetTime();
        _quotation.SetActive(_model.HasQuotation());
        _tag.SetActive(_model.is_favorited);
        // "0" 未邀请，"1" "2" 已邀请，其它 关闭邀请
        if (_model.status == "0")
        {
            _status.text = "未邀请";
            _status.color = UIManager.Select;
        }
        else if (_model.status == "1" || _model.status == "2")
        {
            _status.text = "已邀请";
            _status.color = new Color32(108, 187, 119, 255);
        }
        else
        {
            _status.text = "关闭邀请";
            _status.color = UIManager.A1;
        }
    }

    private void _OnDetails(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.GuestInfoView, 1f);
        Ipad_MyView.instance.AddChildView(Ipad_ViewName.GuestInfoView);
        Ipad_ViewManager.Hide(Ipad_ViewName.MyGuestView);
        Ipad_GuestInfoView.instance.InfoSet(this);
    }
}
