/*
 * The row view for one cart item. It shows name, series, size and picture, plus a tick icon that
 * toggles selection. Every live row sits in the static _lists, added in Start and removed in
 * OnDestroy, so AllState and SetAllInfo can update all rows at once. Selection changes are written
 * to the model and reported to OrderCar.instance, which updates the select-all icon and the count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class OrderProduct : MonoBehaviour {
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _series;
    [SerializeField]
    private UILabel _size;
    [SerializeField]
    private UISprite _icon;
    private LocalOrderCarItem _model;
    private bool _isAddToOrder;

    void Start()
    {
        UIEventListener.Get(_icon.gameObject).onClick += _AddToOrder;

        _lists.Add(this);
    }

    void OnDestroy()
    {
        // Breaks right after Remove, because the cached count is stale once an element is gone.
        for (int i = 0, count = _lists.Count; i < count; i++)
        {
            if (this == _lists[i])
            {
                _lists.Remove(this);
                break;
            }
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public void InfoSet(LocalOrderCarItem model)
    {
        _model = model;
        GoodsListItem goodsListItem = model.product;
        //名称
        _name.text = goodsListItem.name;
        //系列
        goodsListItem.GetGoodsTypeName(AppConfig.IsLogined, str =>
        {
            _series.text = str;
        });
        //尺寸
        _size.text = goodsListItem.size;
        // The gray placeholder goes first. The picture loads only when the scroll movement's
        // squared length is under 10. Otherwise SetAllInfo loads it later, spotting the
        // placeholder by its texture reference.
        _image.SetImage(UIManager.defauleGray, 270);
        if (OrderCar.instance.itemList.ScrollView.moveValue.sqrMagnitude < 10)
        {
            goodsListItem.GetPicture_512(tex => {
                if (null != tex) {
                    _image.SetImage(tex, 270);
                } else {
                    Debug.Log("null");
                }
            });
        }

        //选择状态
        _isAddToOrder = model.isSelected;
        // Binding a row also refreshes the select-all icon and the count, because _Select calls
        // into OrderCar.
        _Select(model.isSelected);
	}

    private void _Select(bool isSelect)
    {
        if (isSelect)
        {
            _icon.spriteName = "Icon_Select";
            _icon.color = Color.white;
            OrderCar.instance.SetSelectAllState();
        }
        else
        {
            _icon.spriteName = "Icon_Quan_58x58";
            _icon.color = UIManager.A1;
            OrderCar.instance.CancelSelectAllState();
        }

        OrderCar.instance.GetSelected();
    }

    private void _AddToOrder(GameObject g)
    {        
        _isAddToOrder = !_isAddToOrder;
        // The local flag, the model and the icon are kept in step on each tap.
        _model.SetSelect (_isAddToOrder);
        _Select(_isAddToOrder);
    }

    ///全选
    public static void AllState (bool b)
    {
        for(int i = 0, count = _lists.Count; i < count; i++)
        {
            _lists[i]._Select(b);
            // Changes only the live rows. OrderCar._OnSelectAll sets the data items.
            _lists[i]._isAddToOrder = b;
        }
    }

	public static void SetAllInfo() {
		for (int i = 0, count = _lists.Count; i < count; i++) {
			if (_lists [i]._image.mainTexture == UIManager.defauleGray) {
				// Copied into a local so the later callback refers to this row and not to _lists
				// read with a changed index.
				OrderProduct item = _lists[i];
				item._model.product.GetPicture_512(tex => {
					if (null != tex) {
						item._image.SetImage(tex, 270);
					} else {
						Debug.Log("null");
					}
				});
			}
		}
	}

    private static List<OrderProduct> _lists = new List<OrderProduct>();
}
