/*
 * Shows the signed-in account's name, level and expiry date in the personal center, and wires its
 * buy, set-password and log-out buttons. Start fills the labels from ModelManager callbacks and
 * then subscribes the three click handlers. The layout depends on the account type: a Tryout
 * account gets a fixed level position and no expiry label. Setting a password stores a code type
 * on Ipad_MyView that later panels read. Logging out subscribes _QuitEvent to the logout event,
 * and _QuitEvent tears down the content views and then unsubscribes itself.
 */
using UnityEngine;

using com.sytelor;

public class Ipad_PersonalCenter : MonoBehaviour
{
    #region Window

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _level;
    [SerializeField]
    private UILabel _time;

    [SerializeField]
    private GameObject _buy;
    [SerializeField]
    private GameObject _setPassword;
    [SerializeField]
    private GameObject _quit;

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        _SetInfo();

        UIEventListener.Get(_buy).onClick += _OnBuy;
        UIEventListener.Get(_setPassword).onClick += _OnSetPassword;
        UIEventListener.Get(_quit).onClick += _OnQuit;
    }

    #endregion

    private void _SetInfo()
    {
        _SetName();
        _SetLevel();
        _SetTime();
    }

    private void _SetName()
    {
        ModelManager.OnGetAccountUserName(str =>
        {
            _name.text = str;
            // The name and level callbacks both reset the level label's anchors for non-Tryout
            // accounts, so the reset also happens after whichever of the two returns last.
            if (ModelManager.OnGetAccountType() != AccountType.Tryout)
                _level.ResetAnchors();
        });
    }
    private void _SetLevel()
    {
        ModelManager.OnGetAccountLevel1(account =>
        {
            _level.text = account;
            // A Tryout account does not use anchors here: the level label is pinned to the local
            // position (-491, -27).
            if (ModelManager.OnGetAccountType() == AccountType.Tryout)
                _level.transform.localPosition = new Vector3(-491f, -27f, 0f);
            else
                _level.ResetAnchors();
        });
    }
    private void _SetTime()
    {
        // For a Tryout account the expiry label is hidden and no end-time request is made.
        if (ModelManager.OnGetAccountType() == AccountType.Tryout)
            _time.gameObject.SetActive(false);
        else
            ModelManager.OnGetAccountEndTime(str => _time.text = "到期日：  " + str);
    }

    #region Click

    private void _OnBuy(GameObject g)
    {
        Debug.Log("购买服务");
        Ipad_ViewManager.Show(Ipad_ViewName.BuyServiceView);
    }
    private void _OnSetPassword(GameObject g)
    {
        string num = LoginInfo.Read().PhoneNumber;

        Ipad_ViewManager.Show(Ipad_ViewName.GetVerificationCodePanel);
        Ipad_ViewManager.Show(Ipad_ViewName.HalfBgPanel);
        HalfBgPanel.instance.Show();

        // persoCentRestPassw marks the flow as started from the personal center.
        // Ipad_RestPasswordPanel checks it so that closing returns here instead of to the login
        // view.
        Ipad_MyView.instance.getCodeType = GetCodeType.persoCentRestPassw;
        Ipad_MyView.instance.phoneCheckType = MobilephoneCheckType.revise;

        // The back action undoes this setup: it hides the half background, deletes the code panel
        // and sets the code type back to none.
        Ipad_GetVerificationCodeView.instance.backEvent = () =>
        {
            HalfBgPanel.instance.Hide();
            Ipad_ViewManager.Delete(Ipad_ViewName.GetVerificationCodePanel);

            Ipad_MyView.instance.getCodeType = GetCodeType.none;
        };
    }
    private void _OnQuit(GameObject g)
    {
        PopupManager.ShowTitleBtns("退出登录", "确认", "取消", () =>
        {
            PopupManager.ShowLoading("正在退出登录");
            LocalPanoramaListModel.Clear();
            // The handler is subscribed before OnLoginOut is called, so _QuitEvent also runs if
            // the event is raised during that call.
            ModelManager.onLogoutEvent += _QuitEvent;
            ModelManager.OnLoginOut(false);
            SearchHistory.Clear();
        }, null);

        Debug.Log("退出登录");
    }
    private void _QuitEvent()
    {
        Ipad_MyView.instance.SetUI();
        Ipad_MyView.instance.SelectFount();

        // The content views and this personal center are deleted, and the local order cart list is
        // emptied. Nothing from the previous session stays loaded.
        Ipad_ViewManager.Delete(Ipad_ViewName.CoverView);
        Ipad_ViewManager.Delete(Ipad_ViewName.ProductView);
        Ipad_ViewManager.Delete(Ipad_ViewName.DesignView);
        Ipad_ViewManager.Delete(Ipad_ViewName.CartView);

        Ipad_ViewManager.Delete(Ipad_ViewName.SceneView);
        Ipad_ViewManager.Delete(Ipad_ViewName.PersonalCenterView);

        LocalOrderCarManager.Read().List.Clear();

        // Unused assets are unloaded only after the deletions, so assets used only by the deleted
        // views can be released before the GC pass.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // This closes the loading popup that _OnQuit showed before logging out.
        Loading.Close();

        // This pairs with the += in _OnQuit, so each confirmed log-out runs this handler once.
        ModelManager.onLogoutEvent -= _QuitEvent;
    }

    #endregion
}
