/*
 * A product tile in the product grid. InfoSet shows a gray placeholder and registers a callback
 * that swaps in the 256 picture once it loads; the previous model's callback is removed first, so
 * a reused tile cannot receive an old model's image. Each started tile joins the static _list, so
 * RefreshAllTag can recolor the order-car tags of every tile. Clicking the tile opens the detail
 * view, and clicking the tag adds the product to the order car for logged-in users.
 */
using System.Collections.Generic;
using UnityEngine;

using com.sytelor;

public class Ipad_Product : MonoBehaviour
{
	[SerializeField]
	private UITexture _image;
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private GameObject _tag;
	
	UISprite _mTagSp;
	UISprite _tagSp
	{
		get
		{
			if (null == _mTagSp)
			{
				_mTagSp = _tag.GetComponent<UISprite>();
			}
			return _mTagSp;
		}
	}

	/// <summary>
	/// Holds every started tile; Start adds to it and OnDestroy removes from it.
	/// </summary>
	private static List<Ipad_Product> _list = new List<Ipad_Product>();

	private void Start()
	{
		if (null == _list)
		{
			_list = new List<Ipad_Product>();
		}
		_list.Add(this);
		UIEventListener.Get(_tag).onClick += _OnOrderCar;
	}
	
	private void OnDestroy()
	{
		last = null;
		_list.Remove(this);
	}

	/// <summary>
	/// The tile last clicked, set in OnClick.
	/// </summary>
	public static Ipad_Product last;

	private GoodsListItem _model;

	public void InfoSet(GoodsListItem model)
	{
		// Detaches the old model's picture callback before this tile takes a new model.
		if (_model != null)
		{
			_model.SetAction_Get256(null);
		}
		_model = model;
		_image.SetImage(UIManager.defauleGray, 280);
		_name.text = model.name;
		_model.SetAction_Get256(_SetImage256);
		model.GetPicture_256();
	}

	private void _SetImage256(Texture2D tex)
	{
		_image.SetImage(tex, 280);
	}

	public void Refresh()
	{
		if (_model == null)
		{
			return;
		}
		_TagState(_model.CheckSelectInOrderCar());
	}

	public static void RefreshAllTag()
	{
		if (null == _list || _list.Count < 1)
		{
			return;
		}
		// Tiles that have no model yet are skipped.
		for (int i = 0, endIndex = _list.Count; i < endIndex; i++)
		{
			var prod = _list[i];	
			if (prod._model == null)
			{
				continue;
			}
			prod._TagState(prod._model.CheckSelectInOrderCar());
		}
	}
	
	/// <summary>
	/// Records this tile, swaps the views and passes the current texture, which is the placeholder
	/// if the picture has not loaded yet.
	/// </summary>
	private void OnClick()
	{
		last = this;
		Ipad_ViewManager.Show(Ipad_ViewName.ProdDetailsView);
		Ipad_ViewManager.Hide(Ipad_ViewName.ProductView);
		Ipad_ProdDetailsView.instance.InfoSet(_model, _image.mainTexture);

		if (null != SearchPanel.instance)
		{
			SearchPanel.instance.Hide();
		}
	}

	private void _OnOrderCar(GameObject g)
	{
		if (!AppConfig.IsLogined)
		{
			PopupManager.ShowTitleBtn("只有会员账号才能加入订购车，到“我的”里面去登录，没有账号可以免费注册哦~", "知道了");
			return;
		}
		// The tag is colored only once the add callback runs.
		_model.AddToOrderCar(true,()=>
		{
			_TagState(true);
		});
	}

	/// <summary>
	/// The Select color marks a product already in the order car; Color47 marks one that is not.
	/// </summary>
	private void _TagState(bool isAdded)
	{
		if (isAdded)
		{
			_tagSp.color = UIManager.Select;
		}
		else
		{
			_tagSp.color = UIManager.Color47;
		}
	}
}
