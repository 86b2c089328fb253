/*
 * The order cart screen. It lists LocalOrderCarItem entries from LocalOrderCarManager in a
 * recycled SingleListView whose rows are OrderProduct components. It also manages select-all, the
 * selected count, creating an order and deleting selected items. The static instance is set in
 * Awake and cleared on destroy, and rows call back into it. The list loads 0.2 seconds after
 * InitInfo through Invoke. The frame rate goes to 60 while dragging and back to 30 when scrolling
 * stops, when rows still on the placeholder image load their pictures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class OrderCar : MonoBehaviour {
    
    public static OrderCar instance;

	[SerializeField] private GameObject _back;

	[Header ("列表")]
	[SerializeField] private SingleListView _singlerList;
	[SerializeField] private UISprite _selectAll;
	private bool _isSelectAll = false;
	/// <summary>
	/// _isSelectAll is what the next select-all tap flips. _isSelectAllState records whether the
	/// icon currently shows as checked.
	/// </summary>
	private bool _isSelectAllState = false;
	[SerializeField] private UILabel _selected;
	[SerializeField] private GameObject _order;
	[SerializeField] private GameObject _clear;
	[SerializeField] private GameObject _reminder;
	private List<LocalOrderCarItem> _dateList = new List<LocalOrderCarItem>();
	/// <summary>
	/// Maps each recycled row object to its OrderProduct. It is filled as the list creates rows
	/// through _GetListItemInfo.
	/// </summary>
	private Dictionary<GameObject,OrderProduct> _itemList = new Dictionary<GameObject, OrderProduct>();

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
	void Start () {
		if (UIManager.isIphoneX) {
			// On iPhone X the list panel and the bottom bar anchors are offset by
			// UIManager.BottomSpace.
			_singlerList.Panel.bottomAnchor.absolute += (int)UIManager.BottomSpace;

			UIWidget bottom = transform.Find ("Bottom").GetComponent<UIWidget> ();
			bottom.topAnchor.absolute += (int)UIManager.BottomSpace;
			bottom.bottomAnchor.absolute += (int)UIManager.BottomSpace;
			bottom.ResetAnchors ();
		}

		UIEventListener.Get (_back).onClick += _OnBack;
		UIEventListener.Get (_selectAll.gameObject).onClick += _OnSelectAll;
		UIEventListener.Get (_order).onClick += _MakeOrder;
		UIEventListener.Get (_clear).onClick += _OnDelete;

		//订购车滑动事件
		_singlerList.ScrollView.onStoppedMoving += () => {
			// Rows still showing the gray placeholder load their pictures now. InfoSet skips
			// loading while the list moves fast.
			OrderProduct.SetAllInfo();
			//设置正常帧数
			UIManager.SetFPS(30);
		};
		_singlerList.ScrollView.onDragStarted += () => {
			//设置高帧数
			UIManager.SetFPS(60);
		};

		InitInfo ();
	}

	public void InitInfo() {
		// Each call schedules another delayed load.
		Invoke("_InvokeStart", 0.2f);
	}

	private void _InvokeStart() {
        _dateList = LocalOrderCarManager.Read ().List;
		// A null list counts as zero items, which shows the empty reminder.
		int itemCount =  null == _dateList ? 0 : _dateList.Count;
		_OpenReminder (itemCount);
		_singlerList.SetItemInfo (itemCount, _ImageInfo, _Click, _GetListItemInfo,false);
		_singlerList.RestItemPos ();
		_singlerList.RestListTrans ();
		_singlerList.RestScrollView ();
		_SelectAllState ();
		SetSelectAllState ();
	}

	private void _OnBack(GameObject g) {
		ViewManager.ShowVertical(ViewName.My, 1);
		ViewManager.ShowVertical(ViewName.ViewExchange, 1);
		ViewManager.Delete (ViewName.OrderCar);
	}
	#region 滑动模块 个人中心默认添加适用
	public WrapContent itemList {
		get {
			return _singlerList;
		}
	}

	private void _ImageInfo(Transform t, int index) {
		// The row must have been registered through _GetListItemInfo, or the dictionary indexer
		// throws.
		OrderProduct orderProduct = _itemList [t.gameObject];
		orderProduct.InfoSet (_dateList [index]);
	}

	private void _Click(GameObject g) {
		Debug.Log ("打开");
	}

	private void _GetListItemInfo(GameObject g) {
		// Each row object may be registered only once. Dictionary.Add throws on a repeated key.
		_itemList.Add (g, g.GetComponent<OrderProduct> ());
	}
	#endregion

	#region 全选相关
	private void _SelectAllState() {
		if (null == _dateList || _dateList.Count < 1) {
			// With no items the collider is disabled, so select-all cannot be tapped.
			_selectAll.transform.GetComponent<BoxCollider> ().enabled = false;
		} else {
			_selectAll.transform.GetComponent<BoxCollider> ().enabled = true;
		}
	}

	private void _OnSelectAll(GameObject g) {
		_isSelectAll = !_isSelectAll;
		// Every data item gets the new flag. AllState then updates only the live rows, and
		// recycled rows pick up isSelected when they are rebound.
		for (int i = 0; i < _dateList.Count; i++) {
			_dateList [i].isSelected = _isSelectAll;
		}
		if (_isSelectAll) {
			_ToSelectAllState ();
		} else {
			CancelSelectAllState ();
		}
		OrderProduct.AllState (_isSelectAll);
		GetSelected ();
	}

    public void SetSelectAllState() {
		// The icon is checked only when every item is selected. With 3 items and the second
		// unselected, i = 1 cancels and stops. With all 3 selected, i = 2 sets the checked state.
		if (null == _dateList || _dateList.Count == 0) {
			CancelSelectAllState ();
			return;
		}
		for (int i = 0, count = _dateList.Count; i < count; i++) {
			if (!_dateList [i].isSelected) {
				CancelSelectAllState ();
				break;
			} else {
				if (i == count - 1) {
					_ToSelectAllState();
				}
			}
		}
    }

	private void _ToSelectAllState() {
		if (_isSelectAllState) {
			return;
		}
		_isSelectAllState = true;
		_selectAll.spriteName = "Icon_Select";
		_selectAll.color = Color.white;
	}

	public void CancelSelectAllState() {
		if (!_isSelectAllState) {
			return;
		}
		// Clears the toggle, but only when the icon was checked, because of the early return. The
		// next tap then selects all.
		_isSelectAll = false;
		_isSelectAllState = false;
		_selectAll.spriteName = "Icon_Quan_58x58";
		_selectAll.color = UIManager.A1;
	}
	#endregion

	public void GetSelected() {
		_selected.text = LocalOrderCarManager.GetSelectCount().ToString();
	}

	private void _MakeOrder(GameObject g) {
		List<LocalOrderCarItem> list = LocalOrderCarManager.Read().List;
		if (null == list || list.Count < 1) {
			PopupManager.Prompt("您还没有选中任何生成订单的产品!", 2, 1, false);
			return;
		}
		// Stops at the first selected item. Reaching the last index without one prompts and
		// aborts.
		for(int i = 0, count = list.Count, max = count - 1; i < count; i++) {
			if (list [i].isSelected) {
				break;
			} else if (i == max) {
				PopupManager.Prompt("您还没有选中任何生成订单的产品!", 2, 1, false);
				return;
			}
		}

		// The selected items go to the quotation list, the quotation view replaces the cart, and
		// backDel reopens the cart when that view goes back.
		LocalOrderCarManager.AddItemToQuotationList ();
        ViewManager.ShowVertical(ViewName.QuotationView, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.OrderCar);
		ViewManager.Hide (ViewName.ViewExchange);

		QuotationViewModel.instance.InitQuotation ();
     
		QuotationViewModel.instance.backDel = () => {
			ViewManager.ShowVertical(ViewName.OrderCar, 1);
		};
	}

	private void _OnDelete(GameObject g) {
		List<LocalOrderCarItem> list = LocalOrderCarManager.Read ().List;
		if (null == list || list.Count < 1) {
			Loading.Close ();
			PopupManager.Prompt("订购车空空如也！", 2, 1, false);
			return;
		}

		// Scans from the end. Reaching index 0 without a selected item means nothing was ticked.
		for(int i = list.Count - 1; i >=0 ; i--) {
			if (list [i].isSelected ) {
				break;
			} else if (i == 0) {
				Loading.Close ();
				PopupManager.ShowTitleBtn("请勾选要删除的产品", "知道了", null, 1, null, true, false);
				return;
			}
		}
		PopupManager.ShowTitleBtns("是否删除选中的产品", "确认", "取消", () => {
			PopupManager.ShowLoading("正在删除……",false,-15);
			// Removes backwards so that removal does not shift the indexes still to be checked.
			for (int i = list.Count - 1; i >= 0; i--) {
				if (list [i].isSelected) {
					list.RemoveAt (i);
				}
            }
			Resources.UnloadUnusedAssets ();
			GC.Collect ();
			Product.RefreshOrderColor ();
			Loading.Close ();			
			GetSelected ();
			// The list is re-read and the view rebuilt with the new count.
			_dateList = LocalOrderCarManager.Read ().List;
			_singlerList.SetItemInfo (_dateList.Count, _ImageInfo, _Click, _GetListItemInfo,false);
			_singlerList.RestItemPos ();
			_singlerList.RestListTrans ();
			_singlerList.RestScrollView ();
			_OpenReminder (_dateList.Count);
			_SelectAllState ();
			CancelSelectAllState ();
		});			
	}

	private void _OpenReminder(int count) {
		// The reminder shows only when the cart is empty. SetActive is skipped when nothing
		// changes.
		bool open = count <= 0;
		if (_reminder.activeSelf == open) {
			return;
		}
		_reminder.SetActive (open);
	}
}
