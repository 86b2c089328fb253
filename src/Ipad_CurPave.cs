/*
 * Fills the tiling channels for a clicked product. The first click of a product use looks up
 * paving categories for that use and then paving types for the first category. The first paving
 * type is then shown by name and thumbnail, and up to four Ipad_PavePass slots are shown or hidden
 * from its channel count. The product is then spread across the channels by _SetNewUseProd. Later
 * clicks with the same use skip the lookup and go to SetPass, which fills the channel at
 * _passIndex and moves the index on. Clicks on a slot set _passIndex through SetPassIndex, so the
 * user chooses which channel the next product lands in.
 */
using UnityEngine;
using com.sytelor;
using System;
public class Ipad_CurPave : MonoBehaviour
{
	public static Ipad_CurPave instance;

	/// <summary>
	/// Use of the last clicked product. It starts at "-1", so a first click with any other use goes
	/// through the lookup.
	/// </summary>
	string _lastUse = "-1";

	/// <summary>
	/// Becomes true only when both lookups return a non-empty list. While false, the open-category
	/// button does nothing.
	/// </summary>
	bool _mHasMorePave;

	[SerializeField]
	GameObject _openCategory;
	[SerializeField]
	UILabel _name;
	[SerializeField]
	UITexture _image;
	[SerializeField]
	Ipad_ShowHideTween _showHide;
	[SerializeField]
	TweenPosition _tweenPos;
	private PavingTypeItem _curPave;
	private GoodsListItem _curProduct;
	/// <summary>
	/// Visible channel count parsed from the current paving type. At 0, the product goes to main
	/// and red, green and blue all mirror it.
	/// </summary>
	int _passNum;
	[Header("铺贴通道")]
	[SerializeField]
	Ipad_PavePass[] _pavePassList = new Ipad_PavePass[4];
	bool _isClickProdShow;
	/// <summary>
	/// Channel that SetPass fills next. It is reset to 0 whenever the product use changes.
	/// </summary>
	int _passIndex = 0;
	
	[SerializeField]
	UISprite _passBg;
	GameObject _mPassBgObj;
	void Awake()
	{
		instance = this;
	}
	void OnDestroy()
	{
		instance = null;
	}
	public bool hasMorePave
	{
		get{
			return _mHasMorePave;
		}
		private set{
			_mHasMorePave = value;
		}
	}
	void Start()
	{
		UIEventListener.Get(_openCategory).onClick += _OpenPavePanel;
	}

	public void SetPaveWhenClickProduct(GoodsListItem product)
	{
		// Stored before the null check, so a null product also clears what the pave panel later
		// receives.
		_curProduct = product;
		if(product == null)
		{
			return;
		}
		

		_SetWhenClickProduct();

		if(_lastUse == product.goods_use)
		{
			SetPass(product);
			return;
		}
		
		_lastUse = product.goods_use;
		_passIndex = 0;
		// Both callbacks are nested. Only the first category and its first paving type are used.
		ModelManager.OnGetPavingCategoryByGoodUse(product, (categorys) =>
		{
			if(categorys == null || categorys.Count < 1)
			{
				hasMorePave = false;
				PopupManager.Prompt(product.name+" 的产品用途是 "+product.goods_use+" 还没有对应的铺贴样式\n请重新登录试试。",2);
				return;
			}

			ModelManager.OnGetPavingTypeByProductType(categorys[0], (paves) =>
			{
				if(paves == null || paves.Count < 1)
				{
					hasMorePave = false;
					PopupManager.Prompt(product.name+" 的产品用途是 "+product.goods_use+" 还没有对应的铺贴样式\n请重新登录试试。",2);
					return;
				}
				hasMorePave = true;
				CurPaveSet(paves[0],false);
				_SetNewUseProd(product);
			});
		});
	}

	void _SetWhenClickProduct()
	{
		if(_isClickProdShow)
		{
			return;
		}
		_isClickProdShow = true;
		_tweenPos.Play (true);
	}

	public void CurPaveSet(PavingTypeItem model,bool clickPave)
	{
		_curPave = model;

		UIManager.SetPave(model);
		var name = model.name;
		// Names of up to four characters are kept as they are. Longer names become three
		// characters plus an ellipsis, so "abcdef" shows as "abc…".
		_name.text = name.Length<5? name : name.Substring(0,3)+"…";

		model.GetImage((tex)=>{
			// Drops a thumbnail that arrives after a different pave has been set.
			if (_curPave == model) {
				_image.SetImage(tex,134);
			}
		}, PavingType.Thumbnail,1);

		// int.Parse throws if display_channel_number is not a number.
		_passNum =int.Parse(_curPave.display_channel_number);
		_SetPassBg(_passNum);
		_HidePass(_passNum,clickPave);
	}
	void _HidePass(int max,bool clickPave)
	{
		// Slots at or above max are hidden, the rest are shown. With max 2, slots 0 and 1 show and
		// slots 2 and 3 hide; any max of 4 or more shows all four.
		for(int i = 3; i >=0 ;i--)
		{
			if(i>=max)
			{
				_pavePassList[i].Hide();
			}
			else
			{
				_pavePassList[i].Show(clickPave);
			}
		}
	}

	void _OpenPavePanel(GameObject g)
	{
		Ipad_FunctionBtn.RestLast();
		if(!hasMorePave)
		{
			return ;
		}
		Ipad_PavePanel.instance.Open();
		Ipad_PaveTypePanel.instance.InstPaveType(_curProduct,(types)=>
		{
			if(types!=null)
			{
				// Only the first returned type is opened. An empty list is not checked.
				Ipad_PavePanel.instance.InstPave(types[0]);
			}
		});
		
	}

	public int SetPassIndex
	{
		set
		{
			_passIndex = value;
		}
	}
	public void SetPass(GoodsListItem model)
	{
		if(_passNum == 0)
		{
			UIManager.SetMain(model);
			_pavePassList[0].SetImageToNull();
			_pavePassList[1].SetImageToNull();
			_pavePassList[2].SetImageToNull();
			_pavePassList[3].SetImageToNull();
			_pavePassList[1].SetModelToNull();
			_pavePassList[2].SetModelToNull();
			_pavePassList[3].SetModelToNull();
			UIManager.SetRed(model);
			UIManager.SetGreen(model);
			UIManager.SetBlue(model);
			return;
		}
		
		
		var use = model.goods_use;
		var combine = use.Combine();
		// A product whose use is "10" or "12" within combined use "9" or "11" is routed to channel
		// 2. Channel 1 is cleared if channel 0 is empty. Channels 0 and 1 are both cleared if
		// channel 0 holds a use other than use.ReduceOne().
		if(combine == "9" || combine == "11")
		{
			if(use == "10" || use == "12")
			{
				
				_passIndex = 2;
				if(_pavePassList[0].passProd == null)
				{
					_pavePassList[1].SetImageToNull();
					_pavePassList[1].SetModelToNull();
				}
				else if(_pavePassList[0].passProd.goods_use != use.ReduceOne())
				{
					_pavePassList[0].SetImageToNull();
					_pavePassList[1].SetImageToNull();
					_pavePassList[0].SetModelToNull();
					_pavePassList[1].SetModelToNull();
				}
				if(_pavePassList[0].passProd != null)
				{
					Debug.LogError(_pavePassList[0].passProd.goods_use +"  "+use.ReduceOne());
				}
				else
				{
					Debug.LogError("通道0为空  use " + use.ReduceOne());

				}
			}
			
		}
		if(_passIndex == 0)
		{
			_pavePassList[0].InfoSet(model);
		}
		else if(_passIndex == 1)
		{
			_pavePassList[1].InfoSet(model);
		}
		else if(_passIndex == 2)
		{
			if(_pavePassList[2].passProd != null)
			{
				// If channel 2 already holds the partner use ("9" with "10", or "11" with "12"),
				// the product goes to channel 0 and _passIndex becomes 1. Channel 1 is refreshed
				// only if it holds a different use. The early return skips the increment below.
				if((use == "9" && _pavePassList[2].passProd.goods_use == "10") || (use == "11" && _pavePassList[2].passProd.goods_use == "12"))
				{
					_pavePassList[0].InfoSet(model);
					_passIndex = 1;
					if(_pavePassList[1].passProd != null && _pavePassList[1].passProd.goods_use != model.goods_use)
					{
						_pavePassList[1].InfoSet(model);
					}
					
					return;
				}
				_pavePassList[2].InfoSet(model);
			}
			else
			{
				_pavePassList[2].InfoSet(model);
			}
			
		}
		else
		{
			_pavePassList[3].InfoSet(model);
		}
		// Wraps around the visible channels. With _passNum 3, index 2 becomes 3, which is greater
		// than 2, so it resets to 0.
		_passIndex ++;
		if(_passIndex > _passNum - 1)
		{
			_passIndex = 0;
		}		
	}

	/// <summary>
	/// This is the first product of a new use. A paired use fills channels 0 to 2 as the rules
	/// below allow. Any other use fills every shown channel, so the next click lands on channel 1,
	/// or on channel 0 when only one channel is shown.
	/// </summary>
	void _SetNewUseProd(GoodsListItem model)
	{
		if(_passNum == 0)
		{
			UIManager.SetMain(model);
			_pavePassList[0].SetImageToNull();
			_pavePassList[1].SetImageToNull();
			_pavePassList[2].SetImageToNull();
			_pavePassList[3].SetImageToNull();
			_pavePassList[1].SetModelToNull();
			_pavePassList[2].SetModelToNull();
			_pavePassList[3].SetModelToNull();
			UIManager.SetRed(model);
			UIManager.SetGreen(model);
			UIManager.SetBlue(model);
			return;
		}
		
		var use = model.goods_use;
		var combine = use.Combine();
		
		Debug.Log("use: "+use+"  combineUse : "+combine);
		if(combine == "9" || combine == "11")
		{
			if(use == "10" || use == "12")
			{
				if(_pavePassList[0].passProd != null && _pavePassList[0].passProd.goods_use != use.ReduceOne())
				{
					_pavePassList[0].SetImageToNull();
					_pavePassList[1].SetImageToNull();
					_pavePassList[1].SetModelToNull();
					_pavePassList[0].SetModelToNull();
				}
				// The second use of a pair goes to channel 2, and the next click starts again at
				// channel 0.
				_pavePassList[2].InfoSet(model);
				_passIndex = 0;
			}
			else
			{
				// The first use of a pair fills channels 0 and 1. It also fills channel 2 unless
				// channel 2 already holds its partner use.
				_pavePassList[0].InfoSet(model);
				_pavePassList[1].InfoSet(model);
				var model2 = _pavePassList[2].passProd;
				if(model2 == null)
				{
					_pavePassList[2].InfoSet(model);
				}
				else if((model2.goods_use != "10" && use == "9") || (use == "11" && model2.goods_use != "12"))
				{
					_pavePassList[2].InfoSet(model);
				}
				_passIndex = 1;
			}
		}
		else
		{
			for(int i = 0; i < _passNum;i++)
			{
				_pavePassList[i].InfoSet(model);
			}
			_passIndex = _passNum > 1 ? 1 : 0;
		}
	}

	void _RestAllPassNull()
	{
		for(int i = 0; i < 4 ; i++)
		{
			_pavePassList[i].InfoSet(null);
		}
	}

	GameObject _passBgObj
	{
		get{
			if(null == _mPassBgObj)
			{
				_mPassBgObj = _passBg.gameObject;
			}
			return _mPassBgObj;
		}
	}
	void _SetPassBg(int passNum)
	{
		if(_passNum <=0)
		{
			_passBg.height = 0;
			if(_passBgObj.activeSelf)
			{
				_passBgObj.SetActive(false);
			}
			return;
		}
		if(!_passBgObj.activeSelf)
		{
			_passBgObj.SetActive(true);
		}
		// Background grows by 180 per channel plus 28. Two channels give 388.
		_passBg.height = 28 + passNum * 180;
	}
	public void Show()
	{
		_showHide.Show();
	}
	public void Hide()
	{
		_showHide.Hide();
	}
}
