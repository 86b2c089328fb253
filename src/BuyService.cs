/*
 * Purchase hub screen that shows a button set chosen by account type and routes each button to a
 * purchase view. It hides itself rather than deleting, so it can be shown again. The static
 * instance lets other screens set isRefreshMy, and the static backtView picks where the back
 * button returns. Each time the view is enabled, the button set is rebuilt under a loading popup,
 * which _ShowHideUI closes.
 */
using com.sytelor;
using UnityEngine;

public class BuyService : BaseMonoBehaviour
{
    /// <summary>
    /// View the back button returns to; None means the My view. It is reset to None in OnDestroy.
    /// </summary>
    public static ViewName backtView;
    [SerializeField] private GameObject _back;
    [SerializeField] private UITable _table;
    [SerializeField] private GameObject _vipPackage;
    [SerializeField] private GameObject _package;
    [SerializeField] private GameObject _subaccount;
    [SerializeField] private GameObject _fullView;
    [SerializeField] private GameObject _renew;
    [SerializeField] private GameObject _buyRecord;
    /// <summary>
    /// Set by the purchase success screen. On back it makes Members refresh the user name if
    /// Members exists, then clears.
    /// </summary>
    public bool isRefreshMy = false;

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it is null while no hub exists.
    /// </summary>
    public static BuyService instance = null;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Runs on every enable, so returning from a hidden state re-reads the account type and redraws
    /// the buttons.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        _SetUI();
    }
    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_vipPackage).onClick += _OnVipPackage;
        UIEventListener.Get(_package).onClick += _OnPackage;
        UIEventListener.Get(_subaccount).onClick += _OnSubaccount;
        UIEventListener.Get(_fullView).onClick += _OnFullView;
        UIEventListener.Get(_renew).onClick += _OnRenew;
        UIEventListener.Get(_buyRecord).onClick += _OnBuyRecord;
    }
    private void OnDestroy()
    {
        backtView = ViewName.None;//返回页面
        instance = null;
    }
    private void _OnBack(GameObject g)
    {
        if (backtView == ViewName.None)
        {
            ViewManager.ShowVertical(ViewName.My);
        }
        else
        {
            ViewManager.ShowVertical(backtView);
        }
        if (isRefreshMy)
        {
            Debug.Log("打开店铺设置");
            if (null != Members.instance)
            {
                Members.instance.SetUserName();
            }
            isRefreshMy = false;
        }
        // The hub is deleted only after the target view is shown.
        ViewManager.Delete(ViewName.My_BuyService);
    }
    private void _OnVipPackage(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyPackage, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_BuyService);
    }
    private void _OnPackage(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyTryout, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_BuyService);
    }
    private void _OnSubaccount(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyPostionSubaccount);
        ViewManager.Hide(ViewName.My_BuyService);
        // Relies on BuyPostionSubaccount.instance existing after ShowVertical. The subaccount and
        // full-view buttons share that view and choose its mode by which method they call.
        BuyPostionSubaccount.instance.BuySubaccount();
    }
    private void _OnFullView(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyPostionSubaccount);
        ViewManager.Hide(ViewName.My_BuyService);
        BuyPostionSubaccount.instance.BuyPostion();
    }
    private void _OnRenew(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyRenew);
        ViewManager.Hide(ViewName.My_BuyService);
    }
    private void _OnBuyRecord(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyRecord, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_BuyService);
        // Tells the record view to return here when it goes back.
        BuyRecord.backView = ViewName.My_BuyService;
    }

    private void _SetUI()
    {
        PopupManager.ShowLoading("加载中……");
        // Unknown account types fall back to the tourist layout.
        switch (ModelManager.OnGetAccountType())
        {
            case AccountType.Tryout:
                _Tourist();
                break;
            case AccountType.Child:
                _Sbuaccount();
                break;
            case AccountType.Main:
                _Account();
                break;
            default:
                _Tourist();
                break;
        }

    }

    /// <summary>
    /// 游客页面
    /// </summary>
    private void _Tourist()
    {
        // Tourists see only the buy-VIP button.
        _ShowHideUI("购买VIP套餐", true, false, false, false, false);
    }
    /// <summary>
    /// 子账号页面
    /// </summary>
    private void _Sbuaccount()
    {
        // Child accounts see only the full-view button; the label text is not applied because vip
        // is false.
        _ShowHideUI("购买VIP套餐", false, false, false, true, false);
    }
    /// <summary>
    /// 账号页面
    /// </summary>
    private void _Account()
    {
        // Main accounts wait for an asynchronous level query, so the loading popup stays open
        // until it answers. The VIP button shows unless the returned level contains "至尊".
        ModelManager.OnGetAccountLevel1((string str) =>
        {
            Debug.Log("str " + str);
            _ShowHideUI("升级VIP套餐", !str.Contains("至尊"), false, true, true, true);
        });
    }


    /// <summary>
    /// 显示或隐藏ui
    /// </summary>
    /// <param name="s"></param>
    /// <param name="vip"></param>
    /// <param name="expePack"></param>
    /// <param name="subaccount"></param>
    /// <param name="fullView"></param>
    /// <param name="renew"></param>
    private void _ShowHideUI(string s, bool vip, bool expePack, bool subaccount, bool fullView, bool renew)
    {
        // Closes the loading popup opened in _SetUI.
        Loading.Close();
        if (vip)
        {
            // The label text is set only when the button will be visible.
            _vipPackage.GetComponentInChildren<UILabel>().text = s;
        }
        _vipPackage.SetActive(vip);//升级/购买vip套餐    
        _package.SetActive(expePack);//购买体验套餐
        _subaccount.SetActive(subaccount);//购买子账号
        _fullView.SetActive(fullView);//增加全景推广位
        _renew.SetActive(renew);//购买服务续费/续费

        // Repositions the table so hidden buttons leave no gaps.
        _table.Reposition();
    }
}
