/*
 * Renders one row of the sub-account list. InfoSet fills the labels from a StoreSellerListItem and
 * keeps it, so that tapping the phone label calls it and tapping the row opens the detail view
 * with the same item. The round badge gets a random colour and a one- or two-character tag taken
 * from the name.
 */
using System;
using System.Text.RegularExpressions;
using com.sytelor;

using UnityEngine;

public class Ipad_Subaccount : MonoBehaviour 
{
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UILabel _tag;
	[SerializeField]
	private UILabel _phone;
	[SerializeField]
	private UILabel _address;
	[SerializeField]
	private UILabel _time;

	private StoreSellerListItem _model;

	private void Start()
	{
		UIEventListener.Get(_phone.gameObject).onClick += (go) =>
		{
		    if (_model != null)
		    {
		        _model.CallPhone();
		    }
		};
	}

	/// <summary>
	/// NGUI sends OnClick to this row's collider object. InfoSet is reached through the detail
	/// view's static instance, which that view sets in its Awake, so the view must already exist at
	/// this point.
	/// </summary>
	private void OnClick()
	{
		Ipad_ViewManager.Show(Ipad_ViewName.SubAccountInfoView, 1f);
		Ipad_ViewManager.Hide(Ipad_ViewName.SubAccountView);
	    Ipad_SubaccountInfoView.instance.InfoSet(_model);

		Ipad_MyView.instance.AddChildView(Ipad_ViewName.SubAccountInfoView);
		Debug.Log("点击子账号");
	}

	public  void InfoSet(StoreSellerListItem model)
	{
		_model = model;
		string name = model.name;
		_name.text = name;
		_phone.text = model.phone_number;
		_address.text = string.IsNullOrEmpty(model.address) ? "未填写地址" : model.address;
		_time.text = "最近登录：" + model.GetTime();
	    _icon.color = _SetColor();

		// Tag rule, e.g. "张三" gives "张", "Tom" gives "To", and "7up" gives "7" because "7u" is not
		// all letters.
		string sub = name.Substring(0, 1);

		if (_IsChinese(sub))
		{
			_tag.text = sub;
		}
		else
		{
			string sub2 = model.name ;
			string sub3 =   sub2.Length < 2 ? sub2 : model.name.Substring(0, 2);

            if (_IsEnglish(sub3))
			{
				_tag.text = sub3;
			}
			else
			{
				_tag.text = sub;
			}
		}
	}

    private bool _IsChinese(string s)
    {
        return Regex.IsMatch(s, @"^[\u4e00-\u9fa5]+$");
    }

    // 是否是 英文
    private bool _IsEnglish(string s)
    {
        return Regex.IsMatch(s, @"^[a-zA-Z]+$");
    }

    private Color32 _SetColor()
    {
        int r = UnityEngine.Random.Range(0, 4);

        switch (r)
        {
            case 0:
                return new Color32(123, 200, 164, 255);

            case 1:
                return new Color32(76, 195, 217, 255);

            case 2:
                return new Color32(255, 198, 93, 255);
                
            default:
                return new Color32(241, 103, 69, 255);
        }
    }
}
