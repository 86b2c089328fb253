/*
 * Drives the button column of the full-screen panorama preview. A menu button toggles a tweened
 * group of buttons, which are shown or hidden by platform, gyroscope support and whether a product
 * list has items, and the group's background height is sized from that count. The share and QR
 * code buttons act on UIManager.CurrentPanorama directly when Open gave no local model. When a
 * local model is set, they first resolve or upload it through _SubmitLocalPano and go on only if
 * that yields a panorama. The VR button hands over to the VR view and sets that view to show this
 * preview again when it closes.
 */
using UnityEngine;
using System;
using com.sytelor;
using System.Collections.Generic;
public class FullShotViewModel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
	/// </summary>
	public static FullShotViewModel instance;
	[SerializeField]
	private GameObject	_back;
	[SerializeField]
	private UISprite	_openMenu;
	[SerializeField]
	private TweenScale	_btnGroup;
	private bool		_isStart = true;
	/// <summary>
	/// Replaced by Open with the list passed in, which may be null; read back through
	/// _materialData.
	/// </summary>
	private		List<GoodsListItem>_productList = new List<GoodsListItem>();
	/// <summary>
	/// Run by the back button; when it is unset, tapping back only logs an error.
	/// </summary>
	public Action		backDel;
	private LocalPanoramaModel	_localModel;
	private bool				_isPreview;

	[HeaderAttribute("分享按钮")]
	[SerializeField]
	private GameObject	_details;
	[SerializeField]
	private GameObject 	_wechat;
	[SerializeField]
	private GameObject 	_qq;
	[SerializeField]
	private GameObject 	_QRCode;
	[SerializeField]
	private GameObject 	_VR;

	[SerializeField]
	private FullShotMaterialList	_materialListPanel;
	[HeaderAttribute("按钮背景两头距离")]
	[SerializeField]
	private int 			_headWidth = 25;
	/// <summary>
	/// Number of share buttons shown: 2 on iPhone and Android, 0 elsewhere. It is added into the
	/// background height.
	/// </summary>
	private int			_isPossibleShare = 0;
	/// <summary>
	/// Whether the button group is expanded; it decides both the tween direction and the menu icon.
	/// </summary>
	private bool			_isOpenMenu	= false;

	private void Awake()
	{
		instance = this;
	}
	private void OnDestroy()
	{
		instance = null;
	}
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(_back).onClick += _OnBack;
		UIEventListener.Get(_openMenu.gameObject).onClick += _OnOpenMenu;
		_AddStartEvent();
		_btnGroup.transform.GetComponent<UISprite>().ResetAnchors();
	}
	void OnEnable()
	{
		// OnEnable runs before Start, and this branch runs only on the first enable, so the
		// platform share buttons are set once. Open reads _isPossibleShare, so it must come after
		// that first enable for the share buttons to count in the background height.
		if(_isStart)
		{
			_BtnsShow();
			_isStart = false;
		}
		_btnGroup.transform.GetComponent<UISprite>().ResetAnchors();
	}
	/***Button***/
	private void _OnBack(GameObject g)
	{
		if(backDel != null)
		{
			backDel();
		}
		else
		{
			Debug.LogError("返回事件为空了");
		}
	}

	private void _OnOpenMenu(GameObject g)
	{
		_OnSwitchMenu();
	}

	// 切换菜单开关
	void _OnSwitchMenu()
	{
		// The state is flipped first; the tween then plays forward to expand or in reverse to
		// collapse.
		_isOpenMenu = !_isOpenMenu;
		_btnGroup.Play(_isOpenMenu);
		if(_isOpenMenu)
		{
			_SetToCloseIcon();
		}
		else
		{
			_SetToOpenIcon();

		}
	}

	// 打开菜单
	void _OnOpenMenu()
	{
		if(_isOpenMenu)
		{
			return;
		}
		_isOpenMenu = true;
		_btnGroup.Play(true);
		_SetToCloseIcon();
	}

	// 关闭菜单
	void _OnCloseMenu()
	{
		if(!_isOpenMenu)
		{
			return;
		}
		_isOpenMenu = false;
		_btnGroup.Play(false);
		_SetToOpenIcon();
	}
	/***ButtonEnd***/
	private void _SetToOpenIcon()
	{
		_openMenu.spriteName = "Icon_OpenMenu";
	}

	private void _SetToCloseIcon()
	{
		_openMenu.spriteName = "Icon_X_45";
	}

	public List<GoodsListItem> _materialData
	{
		get
		{
			return _productList;
		}
	}

	// 绑定通用按钮事件
	void _AddStartEvent()
	{
		UIEventListener.Get(_details).onClick	+= _OnDetails;
		UIEventListener.Get(_wechat).onClick	+= _ShareToWechat;
		UIEventListener.Get(_qq).onClick		+= _ShareToQQ;
		UIEventListener.Get(_QRCode).onClick	+= _ShareQRCode;
		UIEventListener.Get(_VR).onClick		+= _OnVR;
	}

	/**按钮开关**/
	public void Open(List<GoodsListItem> list, LocalPanoramaModel localModel, bool isPreview = false)
	{
		// Stored before _BtnSwitch, so the share handlers can later tell whether a local panorama
		// must be resolved first.
		_localModel = localModel;
		_isPreview = isPreview;
		_BtnSwitch(list);
	}

	UISprite _btnGroupBg
	{
		get
		{
			return _btnGroup.GetComponent<UISprite>();
		}
	}

	// 根据平台开关分享按钮
	void _BtnsShow()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			_wechat.SetActive(true);
			_qq.SetActive(true);
			_isPossibleShare = 2;
		}
		else
		{
			_wechat.SetActive(false);
			_qq.SetActive(false);
			_isPossibleShare = 0;
		}
	}

	UIGrid _btnGroupGrid
	{
		get
		{
			return _QRCode.transform.parent.GetComponent<UIGrid>();
		}
	}

	// 根据返回商品列表的数据量和陀螺仪开关按钮
	void _BtnSwitch(List<GoodsListItem> list)
	{
		int _hasGyroscope;
		// Each of _hasGyroscope and _hasProduct is 1 when its button is shown and 0 when it is
		// hidden, so they can be summed with the share count.
		if(SystemInfo.supportsGyroscope)
		{
			_hasGyroscope = 1;
			_VR.SetActive(true);
		}
		else
		{
			_hasGyroscope = 0;
			_VR.SetActive(false);
		}

		_productList = list;
		int _hasProduct;
		if(list == null || list.Count < 1)
		{
			_hasProduct = 0;
			_details.SetActive(false);
		}
		else
		{
			_hasProduct = 1;
			_details.SetActive(true);
		}
		// The sum counts the toggled buttons, e.g. on a phone with a gyroscope and products 2 + 1
		// + 1 = 4. The grid is repositioned after the buttons were switched on or off.
		_SetBtnGroupBg(_isPossibleShare + _hasGyroscope + _hasProduct);
		_btnGroupGrid.Reposition();
	}
	/**按钮开关**/

	private void _OnDetails(GameObject g)
	{
		_materialListPanel.Open(g.transform);
	}
	private void _ShareToWechat(GameObject g)
	{
		// With no local model, the current panorama is shared as it is; a null panorama brings up
		// a message instead.
		if(_localModel == null)
		{
			if(UIManager.CurrentPanorama == null)
			{
				PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了", null);
				return;
			}
			UIManager.CurrentPanorama.ShareToWeChat();
		}
		else
		{
			// The share runs only if resolving succeeded, and CurrentPanorama is read after
			// _SubmitLocalPano has set it.
			_SubmitLocalPano(b => {
				if(b)
				{
					if(UIManager.CurrentPanorama == null)
					{
						PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了", null);
						return;
					}
					UIManager.CurrentPanorama.ShareToWeChat();
				}
				else
				{
					PopupManager.ShowTitleBtn("全景数据出错了，请检查您的网络，或联系官方看看。", "知道了", null);
				}
			});
		}
	}

	private void _ShareToQQ(GameObject g)
	{
		
		if(_localModel == null)
		{
			if(UIManager.CurrentPanorama == null)
			{
				PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了", null);
				return;
			}
			UIManager.CurrentPanorama.ShareToQQ();
		}
		else
		{
			_SubmitLocalPano(b => {
				if(b)
				{
					if(UIManager.CurrentPanorama == null)
					{
						PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了", null);
						return;
					}
					UIManager.CurrentPanorama.ShareToQQ();
				}
				else
				{
					PopupManager.ShowTitleBtn("全景数据出错了，请检查您的网络，或联系官方看看。", "知道了", null);
				}
			});
		}
	}

	private void _ShareQRCode (GameObject g)
	{
		if(_localModel == null)
		{
			FullShotView_ShowQRCode.instance.Show();
		}
		else
		{
			_SubmitLocalPano(b => {
				if(b)
				{
					FullShotView_ShowQRCode.instance.Show();
				}
				else
				{
					PopupManager.ShowTitleBtn("全景数据出错了，请检查您的网络，或联系官方看看。", "知道了", null);
				}
			});
		}
	}

	/// <summary>
	/// Shows a loading popup, then turns _localModel into a cloud panorama. If the model is marked
	/// uploaded, the panorama list is fetched and searched by cloudId; if no match is found, or the
	/// model was never uploaded, the model is uploaded. Each path closes the loading popup, sets
	/// UIManager.CurrentPanorama and tells the callback whether a panorama was obtained. Callers
	/// reach this only when _localModel is non-null.
	/// </summary>
	private void _SubmitLocalPano(Action<bool> callback)
	{
		PopupManager.ShowLoading("正在上传全景，请稍后……", false, -15);
		if(_localModel.isUploaded)
		{
			ModelManager.OnGetPanoramaList(list => {
				PanoramaListItem pano = list.Find(item => item.id.Equals(_localModel.cloudId));
				if(pano != null)
				{
					Loading.Close();
					UIManager.CurrentPanorama = pano;
					if(callback != null)
					{
						// pano was checked as non-null just above, so this branch always reports
						// true.
						callback(pano != null);
					}
				}
				else
				{
					_localModel.OnUpload(newPano => {
						Loading.Close();
						UIManager.CurrentPanorama = newPano;
						if(callback != null)
						{
							callback(newPano != null);
						}
					});
				}
			}, "1", "1", string.Empty, false);
		}
		else
		{
			_localModel.OnUpload(pano => {
				Loading.Close();
				UIManager.CurrentPanorama = pano;
				if(callback != null)
				{
					callback(pano != null);
				}
			});
		}
	}
	private void _OnVR(GameObject g)
	{
		// closeVRDel is set only after ShowVertical, so VRViewModel.instance must exist by then.
		// Closing VR later shows this preview again.
		VRUtility.Enable(true, false);
		ViewManager.ShowVertical(ViewName.VR);
		ViewManager.Hide(ViewName.FullShotPreview);
		VRViewModel.instance.closeVRDel = () => {
			ViewManager.ShowVertical(ViewName.FullShotPreview);
		};
	}

	void _SetBtnGroupBg(int num)
	{
		if(_btnGroupBg == null)
		{
			Debug.LogError("组件丢失了！！");
			return;
		}
		// Each row is 135 units. With num = 4 and _headWidth = 25 the height is 25 + 135 × 5 =
		// 700; with num = 0 it is 160.
		_btnGroupBg.height = _headWidth + 135 * (num + 1);
	}
}
