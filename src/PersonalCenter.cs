/*
 * Account page that shows the user name, level and (except for account type "2") expiry date. The
 * data is refreshed on every enable through asynchronous `ModelManager` getters, and each label
 * stays hidden until its value arrives. Set password requests a code for the saved phone number,
 * opens the verification view, and gives it an `affirmEvent` that opens `ChangePassword`. Quit
 * subscribes `_QuitEvent` to the logout event, logs out and clears local data; the event handler
 * then rebuilds the My view and unsubscribes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.sytelor;

//个人中心
public class PersonalCenter : BaseMonoBehaviour
{
    [SerializeField] private GameObject _back; //返回按钮
    [SerializeField] private UILabel _name; //用户昵称
    [SerializeField] private UILabel _grade; //账户权限等级
    [SerializeField] private UILabel _time; //到期时间
    [SerializeField] private GameObject _buy; //购买服务按钮
    [SerializeField] private GameObject _setPassword; //设置密码按钮
    [SerializeField] private GameObject _quit; //退出登录按钮

    protected override void OnEnable()
    {
        base.OnEnable();
        // Runs on every enable, so returning to this view reloads all labels.
        _SetInfo();
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_buy).onClick += _OnBuy;
        UIEventListener.Get(_setPassword).onClick += _OnSetPassword;
        UIEventListener.Get(_quit).onClick += _OnQuit;

        // Account type "2" has no expiry date; its label is hidden and the name is moved up by 29
        // on both anchors.
        if (AppConfig.AccountType == "2")
        {
            _time.gameObject.SetActive(false);
            _name.bottomAnchor.absolute -= 29;
            _name.topAnchor.absolute -= 29;
        }
    }

    //返回按钮点击，返回到我的
    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My, 1f);
        ViewManager.Delete(ViewName.My_Personal);
    }

    //购买按钮，打开购买服务界面
    void _OnBuy(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyService, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_Personal);
        // Tells the buy view to come back here.
        BuyService.backtView = ViewName.My_Personal;
        Debug.Log("购买服务");
    }

    //设置密码 获取验证码，打开验证码确认界面
    void _OnSetPassword(GameObject g)
    {
        // The code is requested before any view changes; on failure the user stays on this page.
        ModelInfo.GetVerifyCode(LoginInfo.Read().PhoneNumber, (KeyValuePair<bool, VerificationCodeResponseModel> kv) => 
        {
            if (kv.Key)
            {
                ViewManager.ShowVertical(ViewName.ConfirmVerificationCode, UIManager.ScreenWidthRadio);
                ConfirmVerificationCode.instance.SetNum = LoginInfo.Read().PhoneNumber;
                // Back from verification returns here; success opens `ChangePassword` through
                // `affirmEvent`.
                ConfirmVerificationCode.instance.backView = ViewName.My_Personal;
                ConfirmVerificationCode.instance.affirmEvent = () =>
                {
                    ViewManager.ShowVertical(ViewName.ChangePassword, 1f);
                };
                ViewManager.Hide(ViewName.My_Personal);
            }
            else
            {
                PopupManager.Prompt("验证码获取失败，请重试");
            }
        });
    }

    //退出登录
    void _OnQuit(GameObject g)
    {
        //关闭当前页面，返回登录界面
        ModelManager.onLogoutEvent += _QuitEvent;

        // `_QuitEvent` is subscribed just before logging out so it is listening when the logout
        // event fires.
        ModelManager.OnLoginOut(false);
        My.instance.RestInfo();

        LocalPanoramaListModel.Clear();
        SearchHistory.Clear();
    }

    //退出成功，返回我的页面，清除相关界面
    void _QuitEvent()
    {
        ViewManager.ShowVertical(ViewName.My, 1f);
        ViewManager.Delete(ViewName.My_Personal);
        ViewManager.Delete(ViewName.MainView);
        ViewManager.Delete(ViewName.ProductView);
        ViewManager.Delete(ViewName.Design);
        ViewManager.Delete(ViewName.MyDesign);
        ViewManager.Delete(ViewName.scene);


        // Unsubscribing inside the handler keeps repeated quits from stacking handlers.
        ModelManager.onLogoutEvent -= _QuitEvent;

        My.instance.SetUIVsInfo(true, true);
    }

    //设置页面信息
    void _SetInfo()
    {
        _SetName();
        _SetGrade();
        if (AppConfig.AccountType != "2")
        {
            _SetTime();
        }
    }

    //设置用户名
    void _SetName()
    {
        _name.gameObject.SetActive(false);
        ModelManager.OnGetAccountUserName((string str) => 
        {
            _name.gameObject.SetActive(true);
            _name.text = str;
            // The grade label is re-anchored once the name text has changed.
            _grade.ResetAnchors();
        });
    }

    //设置用户账户等级
    void _SetGrade()
    {
        _grade.gameObject.SetActive(false);
        ModelManager.OnGetAccountLevel1((string account) =>
        {
            _grade.gameObject.SetActive(true);
            _grade.text = account;
            _grade.transform.GetComponentInChildren<UISprite>().ResetAnchors();
            // Anchors are reset once immediately and again 0.2 seconds later through
            // `_InvokeRestAnchor`.
            Invoke("_InvokeRestAnchor", 0.2f);
        });
    }

    void _InvokeRestAnchor()
    {
        _grade.transform.GetComponentInChildren<UISprite>().ResetAnchors();
    }
        

    //设置截止时间
    void _SetTime()
    {
        // Hidden until the end time arrives, so no empty or stale date is shown meanwhile.
        _time.gameObject.SetActive(false);
        ModelManager.OnGetAccountEndTime((string str) =>
        {
            _time.gameObject.SetActive(true);
            _time.text = "到期日：  " + str;
        });
    }
}
