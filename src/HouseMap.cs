/*
 * Shows a floor-plan overlay for the current house model, with the current room's hotspot tinted,
 * and switches room scenes when a hotspot is clicked. Show fades and scales the overlay in. It
 * reloads the plan only when the model changed or nothing is loaded. _Hide plays both tweens back,
 * and the alpha tween's finish runs _Close, which deactivates the root only once _isShow is false.
 * A hotspot click chains a screen transition, an image save, closing the current room scene and
 * opening the chosen one through nested callbacks.
 */
using UnityEngine;
using System;
using Common.Tools;
using com.sytelor;
/// <summary>
/// 户型图
/// </summary>
public class HouseMap : MonoBehaviour
{
	public static HouseMap instance;

	#region Field
	[SerializeField]
	private GameObject	 _root;
	[SerializeField]
	private Transform    _parent;
	[SerializeField]
	private BgShowHide   _bg;
	[SerializeField]
	private TweenAlpha	 _tweenA;
	[SerializeField]
	private TweenScale	 _tweenS;

	private HouseSceneListItem _model;
	private bool _isShow;
	private UIButtonColor _lastHotSpot;
	/// <summary>
	/// Tint for the selected hotspot. _tweenFrom is the hover and pressed tint restored to a
	/// deselected hotspot, whose default colour goes back to white.
	/// </summary>
	private Color32 _hotSpotColor = new Color32(104, 255, 0, 255);
	private Color32 _tweenFrom    = new Color32(200, 200, 200, 255);

	#endregion

	#region Initialize
	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Start()
	{
		EventDelegate.Add(_tweenA.onFinished, _Close);
		_bg.clickEvent = _Hide;


	}
	#endregion

	#region Implement
	/// <summary>
	/// 显示户型图
	/// </summary>
	public void Show()
	{
		if(_isShow)
		{
			return;
		}
		// Reloading only for a different model or an empty parent lets reopening the same plan
		// reuse the loaded instance.
		if (_model != HouseImage.houseModel|| _parent.childCount < 1)
		{
			_model = HouseImage.houseModel;
			_Open();
		}

		_bg.Show();
		if (Preview.instance.isPreview)
		{
			// In preview the plan scales with screen width against 1440; a width of 720 gives a
			// scale of 0.5.
			_parent.parent.localScale = Vector3.one * UIManager.ScreenWidth / 1440;
		}
		else
		{
			_parent.parent.localScale = Vector3.one;
		}
		_root.SetActive(true);
		_tweenA.ResetToBeginning();
		_tweenA.Play(true);
		_tweenS.ResetToBeginning();
		_tweenS.Play(true);
		_isShow = true;

		// The background's anchor offsets are zeroed and reapplied on every show, so it matches
		// its anchor targets exactly.
		UIWidget widget = _bg.transform.GetComponent<UIWidget>();
		widget.leftAnchor.absolute = 0;
		widget.rightAnchor.absolute = 0;
		widget.topAnchor.absolute = 0;
		widget.bottomAnchor.absolute = 0;
		widget.ResetAnchors();
	}

	/// <summary>
	/// 隐藏
	/// </summary>
	private void _Hide()
	{
		if (!_isShow)
		{
			return;
		}
		_bg.Hide();
		_tweenA.Play(false);
		_tweenS.Play(false);
		_isShow = false;
	}

	/// <summary>
	/// 隐藏之后的销毁
	/// </summary>
	private void _OnClose()
	{
		_root.SetActive(false);
		_isShow = false;
	}

	/// <summary>
	/// close
	/// </summary>
	private void _Close()
	{
		if (!_isShow)
		{
			_root.SetActive(false);
			AutoRotate.instance.SetToAutorotate();
		}
	}
	
	/// <summary>
	/// 打开
	/// </summary>
	private void _Open()
	{
		if (_parent.childCount > 0)
		{
			// Only the first child is destroyed, so this clears the old plan only while _parent
			// holds at most one child.
			Destroy(_parent.GetChild(0).gameObject);
		}
		PopupManager.ShowLoading("加载中……", true, -15, 1, null);

		// The loading popup opened above is closed in this callback once the hotspots are wired.
		_model.OpenHouseScene(_parent,go=>
		{
			Transform trans = go.transform.GetChild(0);
			_lastHotSpot = null;

			// Every hotspot gets the click handler. The one whose name equals the current room
			// scene code is tinted and kept as _lastHotSpot.
			for (int i = 0; i < trans.childCount; i++)
			{
				UIEventListener.Get(trans.GetChild(i).gameObject).onClick += _ClickHotSpot;
				if (trans.GetChild(i).name == AppConfig.CurrentRoomSceneInstance.code)
				{
					_lastHotSpot = trans.GetChild(i).GetComponent<UIButtonColor>();
					_lastHotSpot.defaultColor = _hotSpotColor;
					_lastHotSpot.hover = _hotSpotColor;
					_lastHotSpot.pressed = _hotSpotColor;
				}
			}
			Loading.Close();
		});
	}
	
	/// <summary>
	/// 场景切换
	/// </summary>
	/// <param name="g"></param>
	private void _ClickHotSpot(GameObject g)
	{
		if (null != _lastHotSpot)
		{
			_lastHotSpot.defaultColor = Color.white;
			_lastHotSpot.hover = _tweenFrom;
			_lastHotSpot.pressed = _tweenFrom;
		}
		else
		{
			Debug.Log("空 了");
		}
		_lastHotSpot = g.GetComponent<UIButtonColor>();
		_lastHotSpot.defaultColor = _hotSpotColor;
		_lastHotSpot.hover = _hotSpotColor;
		_lastHotSpot.pressed = _hotSpotColor;

		if (null != _model)
		{
			// Deactivates the overlay at once, without the fade, before the transition starts.
			_OnClose();
			ScreenSprint.instance.Show(() =>
			{
				PopupManager.ShowLoading("加载中……", false, -15, 1, null);

				RoomSceneInfo.SaveImage(() =>
				{
					
					AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() =>
					{
						string roomSceneCode = g.GetComponent<HotSpotInfo>().RoomSceneCode;
						UIManager.curSceneName = roomSceneCode;
						
						_model.OpenRoomScene
						(
							roomSceneCode,
							(obj) =>
							{
								Loading.Close();
								ScreenSprint.instance.Hide(() =>
								{
									SceneHotspot.instance.InstSpot();
									Preview.instance.SetAutoRotate();
								});
							}
						);
					}, true);
					
				});
			});
		}
		else
		{
			PopupManager.Prompt("这个户型数据不存在，\n请查看后台数据！", 2, 1);
		}
	}

	#endregion

	public void Clear()
	{
		if (_parent.childCount > 0)
		{
			Destroy(_parent.GetChild(0).gameObject);
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

}
