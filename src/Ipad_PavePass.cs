/*
 * One tiling channel slot (main, red, green or blue). It shows a product thumbnail and pushes that
 * product into the matching UIManager channel. The static _last is shared by every slot, so only
 * one slot is highlighted at a time. Clicking a slot highlights it and tells Ipad_CurPave to fill
 * that channel next.
 */
using UnityEngine;
using com.sytelor;
public class Ipad_PavePass : MonoBehaviour {
	[SerializeField]
	UITexture _image;
	[SerializeField]
	pavePass _pass;
	[SerializeField]
	UISprite _select;
	GoodsListItem _model;
	GameObject _mObj;
	GameObject _obj
	{
		get
		{
			if( null == _mObj)
			{
				_mObj = gameObject;
			}
			return _mObj;
		}
	}
	/// <summary>
	/// Order matches the indices 0 to 3 that Ipad_CurPave uses for its slot array.
	/// </summary>
	enum pavePass
	{
		main,
		red,
		greed,
		blue
	}
	static Ipad_PavePass _last;
	void OnClick()
	{
		Select();
		switch(_pass)
		{
			case pavePass.main:
				Ipad_CurPave.instance.SetPassIndex = 0;
				break;
			case pavePass.red:
				Ipad_CurPave.instance.SetPassIndex = 1;
				break;
			case pavePass.greed:
				Ipad_CurPave.instance.SetPassIndex = 2;
				break;
			case pavePass.blue:
				Ipad_CurPave.instance.SetPassIndex = 3;
				break;
		}
	}

	/// <summary>
	/// Selects this slot as a side effect. A null model hides the slot, which also clears its
	/// UIManager channel.
	/// </summary>
	public void InfoSet(GoodsListItem model)
	{
		_model = model;
		_SetPassValue(model);
		Select();
		if(model!=null)
		{
			model.GetPicture_256((tex)=>{
				_image.SetImage(tex,134,134);
			});
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Clears the stored product and shows the default grey texture, but leaves the UIManager
	/// channel as it is; SetModelToNull clears that.
	/// </summary>
	public void SetImageToNull()
	{
		_model = null;
		_image.mainTexture = UIManager.defauleGray;
		Rest();
		if(_last == this)
		{
			_last = null;
		}
	}

	public void SetModelToNull()
	{
		_model = null;
		_SetPassValue(null);
	}

	bool _isShow;
	
	public void Show(bool isSetInfo)
	{
		
		// Acts only when the visible state actually changes. The current scene product is loaded
		// only on that change, and only when isSetInfo is true.
		if(_isShow)
		{
			return;
		}
		_isShow = true;
		_obj.SetActive(true);
		if(isSetInfo && Ipad_SceneProduct.curModel != null)
		{
			InfoSet(Ipad_SceneProduct.curModel);
		}
	}
	public void Hide()
	{
		if(!_isShow)
		{
			return;
		}
		_SetPassValue(null);
		_isShow = false;
		_obj.SetActive(false);
	}

	public void Select()
	{
		if(null != _last)
		{
			_last.Rest();
		}
		_last = this;
		_select.color = UIManager.Select;
	}

	public void Rest()
	{
		_select.color = Color.white;
	}

	void _SetPassValue(GoodsListItem product)
	{
		switch(_pass)
		{
			case pavePass.main:
				UIManager.SetMain(product);
				break;
			case pavePass.red:
				UIManager.SetRed(product);
				break;
			case pavePass.greed:
				UIManager.SetGreen(product);
				break;
			case pavePass.blue:
				UIManager.SetBlue(product);
				break;
		}
	}

	public GoodsListItem passProd
	{
		get
		{
			return _model;
		}
	}
	
	
}
