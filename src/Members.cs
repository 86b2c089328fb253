/*
 * Drives the account section of the My panel. OnEnable shows the shop-list button for tryout
 * accounts and the guest button for all others, then refreshes the order-car badge. Start wires
 * the click handlers and, when logged in, fills in the name and grade. Each button opens its own
 * view and hides My; the personal-center and shop-settings buttons first fold My's description if
 * it is open. Other code reaches this panel through the static instance, which Awake sets and
 * OnDestroy clears.
 */
using System.Collections;
using UnityEngine;
using com.sytelor;

#pragma warning disable 0649

public class Members : BaseMonoBehaviour
{
    public static Members instance;

	[SerializeField] GameObject _personal;
	[SerializeField] GameObject _shopSet;
	[SerializeField] UILabel _userName;
	[SerializeField] UILabel _userGrade;
	[Header("账号登录UI显示相关")]
	[SerializeField] GameObject _members;
    [SerializeField] GameObject _info;
    [SerializeField] GameObject _function;
    [Header("功能按钮：体验店铺、我的设计、购买服务")]
    [SerializeField] GameObject _shopList;
    [SerializeField] GameObject _guest;
    [SerializeField] GameObject _orderCar;
    [SerializeField] GameObject _buy;
    [Header("订购车数量")]
    [SerializeField] UILabel _num;
    [SerializeField] UISprite _bg;
    GameObject _mNumObj;


    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        bool isTryout = ModelManager.OnGetAccountType() == AccountType.Tryout;
        _SwitchBtns(isTryout);
        UpdateOrderCarNum();
    }

    void Start()
    {
		UIEventListener.Get(_personal).onClick += _OnPersonalCenter;
		UIEventListener.Get(_shopSet).onClick += _OnShopSet;

        _AddEvent();

        if (AppConfig.IsLogined)
        {
            SetUserName();
        }
    }


    public void SetUserName()
    {
        // The account arrives through a callback. A null model leaves the labels and the
        // shop-settings button as they were.
        ModelManager.OnGetAccount((TokenResponseModel model) => {
            if (null == model)
            {
                return;
            }
            _userName.text = model.GetName();
            // The grade label changes size once the level text arrives, so the sprite anchored
            // under it is reset 0.2 s later to follow the new width.
            ModelManager.OnGetAccountLevel1(level => { _userGrade.text = level; Invoke("_InvokeRestAnchor", 0.2f); });
			// Only tryout accounts get the shop-settings button; child accounts and every other
			// type hide it.
			if (ModelManager.OnGetAccountType() == AccountType.Tryout)
			{
				_shopSet.SetActive(true);
			}
			else if (ModelManager.OnGetAccountType() == AccountType.Child)
			{
				_shopSet.SetActive(false);
			}
			else {
				_shopSet.SetActive (false);
			}
        });
    }


    void _InvokeRestAnchor()
    {
        _userGrade.transform.GetComponentInChildren<UISprite>().ResetAnchors();
    }

    void _OnPersonalCenter(GameObject g)
    {
		StartCoroutine(_OpenPersonalView());
    }

	IEnumerator _OpenPersonalView(){
		// When My's description is open it is folded first, and the 0.2 s wait lets that fold
		// finish before the views switch.
		if (My.instance.isOpenDiscribe) {
			My.instance.OnUnfold ();
			yield return new WaitForSeconds (0.2f);
		}
		ViewManager.ShowVertical (ViewName.My_Personal, UIManager.ScreenWidthRadio);
		ViewManager.Hide(ViewName.My);
	}


	void _OnShopSet(GameObject g)
    {
		StartCoroutine (_OnShopSet());
    }

	IEnumerator _OnShopSet(){
		if (My.instance.isOpenDiscribe) {
			My.instance.OnUnfold ();
			yield return new WaitForSeconds (0.2f);
		}
		ViewManager.ShowVertical(ViewName.My_ShopSet, UIManager.ScreenWidthRadio);
		ViewManager.Hide(ViewName.My);
	}


    public void Open()
    {
        _members.SetActive(true);
        _info.SetActive(true);
        _function.SetActive(true);
    }

    public void Close()
    {
        _members.SetActive(false);
        _info.SetActive(false);
        _function.SetActive(false);
    }

    public void SetWidth(int w)
    {
        _info.GetComponent<UIWidget>().width = w;
        _function.GetComponent<UIWidget>().width = w;
    }


    void _SwitchBtns(bool isTryout)
    {
        _shopList.SetActive(isTryout);
        _guest.SetActive(!isTryout);
    }

    void _AddEvent()
    {
        UIEventListener.Get(_shopList).onClick += _OnShopList;
        UIEventListener.Get(_guest).onClick += _OnGuest;
        UIEventListener.Get(_buy).onClick += _OnBuy;
        UIEventListener.Get(_orderCar).onClick += _OnOrderCar;
    }

    void _OnShopList(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_ShopList, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
    }

    void _OnGuest(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.Guest, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
        ViewManager.Hide(ViewName.ViewExchange);
    }

    void _OnBuy(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyService, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
        // Records My as BuyService.backtView once the purchase view has been shown.
        BuyService.backtView = ViewName.My;
    }

    void _OnOrderCar(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.OrderCar, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
        ViewManager.Hide(ViewName.ViewExchange);
    }


    /// <summary>
    /// Caches the badge label's GameObject on first use.
    /// </summary>
    GameObject _numObj
    {
        get
        {
            if (null == _mNumObj)
            {
                _mNumObj = _num.gameObject;
            }
            return _mNumObj;
        }
    }

    public void UpdateOrderCarNum()
    {
        string count = string.Empty;
        // A null order list counts as empty. The list is read through LocalOrderCarManager.Read()
        // twice.
        int n = (null == LocalOrderCarManager.Read().List) ? 0 : LocalOrderCarManager.Read().List.Count;
        // The badge is hidden at zero. Counts of 99 and above show "99+", so 98 shows "98" while
        // 99 or 150 show "99+".
        _numObj.SetActive(n != 0);
        if (n >= 99)
        {
            n = 99;
            count = "99+";
        }
        else
        {
            count = n.ToString();
        }
        _num.text = count;
        // The background is anchored to the label, so it is reset after the text changes width.
        _bg.ResetAnchors();
    }
}
