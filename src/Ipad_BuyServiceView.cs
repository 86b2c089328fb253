/*
 * Shows the purchase options that suit the current account type and opens the matching purchase
 * view. _SetUI picks the visible buttons: tryout and unknown types get only the VIP button, child
 * accounts only the position button, and main accounts, once their level arrives, get upgrade,
 * child-account, position and renewal. The experience button is hidden on every path, and the
 * record button is never toggled. _BuyOrupgrade stores the order type that is passed to the VIP
 * package view. Each handler shows its target view, hides this one and registers the target as a
 * child of Ipad_MyView.
 */
using com.sytelor;
using UnityEngine;

public class Ipad_BuyServiceView : MonoBehaviour
{
    #region 字段
    //VIP套餐按钮
    [SerializeField]
    GameObject _vip;

    //个人版体验
    [SerializeField]
    GameObject _experience;

    //子账号按钮
    [SerializeField]
    GameObject _childAccount;

    //全景口数按钮
    [SerializeField]
    GameObject _postion;

    //续费按钮
    [SerializeField]
    GameObject _renewal;

    //购买记录按钮
    [SerializeField]
    GameObject _record;

    [SerializeField]
    UITable _table;

    /// <summary>
    /// Set right away for tryout and child accounts, but for main accounts only inside the level
    /// callback; until then it keeps its enum default.
    /// </summary>
    OrderType _BuyOrupgrade;
    #endregion

    void Start()
    {
        _SetUI();

        UIEventListener.Get(_vip).onClick += _OnVIP;
        UIEventListener.Get(_experience).onClick += _OnExperience;
        UIEventListener.Get(_childAccount).onClick += _OnChildAccount;
        UIEventListener.Get(_postion).onClick += _OnPostion;
        UIEventListener.Get(_renewal).onClick += _OnRenewal;
        UIEventListener.Get(_record).onClick += _OnRecord;
    }

    //设置ui显示或者隐藏
    void _SetUI() {
        var type = ModelManager.OnGetAccountType();
        // Unknown account types get the same layout as tryout accounts.
        switch (type)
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
    /// 游客
    /// </summary>
    void _Tourist() {
        _BuyOrupgrade = OrderType.store_grade;
        // Flags run vip, experience, childAccount, postion, renewal; here only the VIP buy button
        // is visible.
        _ShowHideUI("购买VIP套餐", true, false, false, false, false);
    }
    /// <summary>
    /// 子账号
    /// </summary>
    void _Sbuaccount() {
        _BuyOrupgrade = OrderType.store_grade;
        // Child accounts see only the position button; the VIP label and order type are set but
        // the button stays hidden.
        _ShowHideUI("购买VIP套餐", false, false, false, true, false);
    }
    /// <summary>
    /// 主账号
    /// </summary>
    void _Account() {
        ModelManager.OnGetAccountLevel1((str) =>
        {
            _BuyOrupgrade = OrderType.upgrade_grade;
            // A level containing "至尊" hides the VIP button; otherwise it reads as an upgrade, with
            // child-account, position and renewal shown.
            _ShowHideUI("升级VIP套餐", !str.Contains("至尊"), false, true, true, true);
        });
    }
    /// <summary>
    /// 控制显示隐藏
    /// </summary>
    void _ShowHideUI(string s, bool vip, bool experience, bool childAccount, bool postion, bool renewal) {
        if (vip) 
        {
            // The label is rewritten only when the button will be visible.
            _vip.GetComponentInChildren<UILabel>().text = s;
        }
        _vip.SetActive(vip);
        _experience.SetActive(experience);
        _childAccount.SetActive(childAccount);
        _postion.SetActive(postion);
        _renewal.SetActive(renewal);
        // Repositioning after the toggles makes the table close the gaps left by hidden buttons.
        _table.Reposition();
    }

    #region 按钮响应
    //购买vip服务
    void _OnVIP(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.VIPPackageView, 1f);
        Ipad_ViewManager.Hide(Ipad_ViewName.BuyServiceView);

        // The VIP view's static instance must be set by the time Show returns, since it is
        // dereferenced right after.
        Ipad_BuyVipPackageView.instance.SetOrderType(_BuyOrupgrade);
        Ipad_MyView.instance.AddChildView(Ipad_ViewName.VIPPackageView);
    }

    //体验服务
    void _OnExperience(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.TastePackageView, 1f);
        Ipad_ViewManager.Hide(Ipad_ViewName.BuyServiceView);

        Ipad_MyView.instance.AddChildView(Ipad_ViewName.TastePackageView);
    }

    //购买子账号按钮
    void _OnChildAccount(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuySubaccountView, 1f);
        Ipad_ViewManager.Hide(Ipad_ViewName.BuyServiceView);

        Ipad_MyView.instance.AddChildView(Ipad_ViewName.BuySubaccountView);
    }

    //购买全景口数按钮
    void _OnPostion(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuyFullViewPosView, 1f);
        Ipad_ViewManager.Hide(Ipad_ViewName.BuyServiceView);

        Ipad_MyView.instance.AddChildView(Ipad_ViewName.BuyFullViewPosView);
    }

    //续费按钮
    void _OnRenewal(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.RenewalView, 1f);
        Ipad_ViewManager.Hide(Ipad_ViewName.BuyServiceView);

        Ipad_MyView.instance.AddChildView(Ipad_ViewName.RenewalView);
    }

    //购买记录按钮
    void _OnRecord(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuyRecordView, 1f);
        Ipad_ViewManager.Hide(Ipad_ViewName.BuyServiceView);

        // The record button is always active, because _ShowHideUI never changes it.
        Ipad_MyView.instance.AddChildView(Ipad_ViewName.BuyRecordView);
    }
    #endregion

}
