/*
 * Edits the grout gap of a tile area's renderer: width by slider, colour from a fetched seam
 * colour list, gap type (solid, staggered, curved) and gap image direction (horizontal, vertical,
 * cross). PavingManager's area-setting event stores the renderer in _cacheMaterial and, when tile
 * gaps are enabled, opens the panel. Opening reads the renderer's current values back into the
 * controls. Closing plays the tweens backwards, and _TweenFinish deactivates the root only after a
 * close. A direction change can swap the gap texture for an image downloaded through
 * PavingManager, whose name is derived from the current texture name.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;
using Logic;
using Common.Tools;

public class TileGapPanel : MonoBehaviour
{
	public static TileGapPanel instance;
	#region Field
	[SerializeField]
	private GameObject         _root;
	[SerializeField]
	private TweenAlpha         _tweenAlpha;
	[SerializeField]
	private TweenScale         _tweenScale;
	[SerializeField]
	private TweenPosition      _tweenPos;
	[SerializeField]
	private GameObject         _bg;
	[SerializeField]
	private GameObject         _close;
	[SerializeField]
	private UISlider           _slider;
	[SerializeField]
	private UILabel            _sliderValue;
	[SerializeField]
	private TweenScale         _bgSprite;
	[SerializeField]
	private TweenScale         _brickColorGroup;
	[SerializeField]
	private UISprite           _currentColor;
	[HeaderAttribute("砖缝新增部分")]
	[SerializeField]
	private GameObject _normalBtn;
	[SerializeField]
	private GameObject _vBtn;
	[SerializeField]
	private GameObject _uBtn;
	[SerializeField]
	private UILabel _gapDorectionTitle;
	[SerializeField]
	private GameObject _maxWidth;
	private UISprite _sliderFg;
	private UISprite _sliderBg;

	
	[HeaderAttribute("砖缝图部分")]
	[SerializeField]
	private GameObject _horizontal;
	[SerializeField]
	private GameObject _vertical;
	[SerializeField]
	private GameObject _cross;

	[HeaderAttribute("砖缝颜色名称")]
	[SerializeField]
	private UILabel            _colorName;
	private UISprite _last;

	/// <summary>
	/// Raised from _CloseSetting; openEvent is raised from _OnBrickSetting after the panel opens.
	/// </summary>
	public Action              backEvent;
	public Action              openEvent;
	private Renderer           _cacheMaterial;

	/// <summary>
	/// True while the colour list is collapsed, so the next tap on the current colour expands it.
	/// </summary>
	private bool               _isOpenMoreColor = true;
	private bool               _isClose;
	[SerializeField]
	private Transform          _parent;
	[SerializeField]
	private BrickColor         _prefab;
	
	
	/// <summary>
	/// Material texture property read as the current gap image when the direction changes.
	/// </summary>
	private const string       _cGapTex            = "_GapTex";

	/// <summary>
	/// When true, the next expand rebuilds the colour buttons from the fetched list. It is cleared
	/// after a successful build, so later expands reuse those buttons.
	/// </summary>
	public bool       isUpdateGapColor = true;
	#endregion
	
	#region Initialize
	private void Awake()
	{
		instance = this;
	}
	
	private void OnDestroy()
	{
		if (null != PavingManager.Instance)
		{
			PavingManager.Instance.onAreaSettingEvent -= _OnBrickSetting;
		}
		instance = null;
	}

	private void Start()
	{
		UIEventListener.Get(_bg).onClick       += _CloseSetting;
		UIEventListener.Get(_close).onClick    += _CloseSetting;
		EventDelegate.Add(_tweenAlpha.onFinished, _TweenFinish);
		EventDelegate.Add(_slider.onChange, _SetBrickSize);

		UIEventListener.Get(_currentColor.gameObject).onClick += _SwitchMoreColor;
		// A static delegate, so colour picks go to whichever panel ran Start last.
		BrickColor._selectDel = _SetBrickColor;

		PavingManager.Instance.onAreaSettingEvent += _OnBrickSetting;

		//砖缝方向
		UIEventListener.Get(_normalBtn).onClick += _ClickNormalBtn;
		UIEventListener.Get(_uBtn).onClick += _ClickUBtn;
		UIEventListener.Get(_vBtn).onClick += _ClickVBtn;
		_sliderFg = _slider.transform.Find("Fg").GetComponent<UISprite>();
		_sliderBg = _slider.transform.Find("Bg").GetComponent<UISprite>();

		//砖缝样式
		UIEventListener.Get(_horizontal).onClick += _ClickHorizontal;
		UIEventListener.Get(_vertical).onClick += _ClickVertical;
		UIEventListener.Get(_cross).onClick += _ClickCross;

	}
	
	#endregion

	#region Operation Methods
	/// <summary>
	/// 砖型选中
	/// </summary>
	/// <param name="render"></param>
	private void _OnBrickSetting(Renderer render)
	{
		// The renderer is cached even when tile gaps are disabled, so later calls act on the most
		// recent area.
		_cacheMaterial = render;
		if (AppConfig.IsEnableTileGap)
		{
			OpenBrickSetting();
			if (null != openEvent)
			{
				openEvent();
			}
		}

	}

	public void OpenBrickSetting()
	{
		_isClose = false;
		_root.SetActive(true);
		_tweenAlpha.Play(true);
		_tweenPos.Play(true);
		_tweenScale.Play(true);
		
		// Restoring type and direction runs the click handlers, which write the same values back
		// to the renderer and may start a gap image download.
		SetGapTitleInfo();
		SetGapImageInfo();
		_InitBrickColor();
		_InitBrickSize();
	}

	private void _CloseSetting(GameObject g)
	{
		_isClose = true;
		_tweenAlpha.Play(false);
		_tweenPos.Play(false);
		_tweenScale.Play(false);
		// Collapses the colour list too, so it reopens collapsed.
		_CloseMoreColor(g);
		PavingManager.Instance.OnAdjustEnded();
		if (null != backEvent)
		{
			backEvent();
		}
		
	
	}
	private void _TweenFinish()
	{
		// _isClose separates the backward finish from the forward one, since both raise
		// onFinished.
		if (_isClose)
		{
			_root.SetActive(false);
			_isClose = false;
		}
	}

	private void _InitBrickSize()
	{
		float size = _cacheMaterial.GetGapWidth();
		_slider.value = size;
		// Width is shown times ten with one decimal, so 0.25 reads "2.5 ". _SetBrickSize formats
		// without "f1", so while dragging the label can show more digits.
		_sliderValue.text = (size * 10).ToString("f1") + " ";
	}

	private void _SetBrickSize()
	{
		float value = _slider.value;
		_sliderValue.text = (value * 10).ToString() + " ";
		_cacheMaterial.SetGapWidth(value);
	}
	
	/// <summary>
	/// 切换更多颜色显示状态。
	/// </summary>
	/// <param name="g"></param>
	private void _SwitchMoreColor(GameObject g)
	{
		if (_isOpenMoreColor)
		{
			_OpenMoreColor(g);
		}
		else
		{
			_CloseMoreColor(g);
		}

	}

	private void _InitBrickColor()
	{
		// The list fetch is asynchronous. The name is found by matching the renderer's colour
		// against each item's colour, and it stays empty when no item matches.
		_currentColor.color = _cacheMaterial.GetGapColor().ToColor32();
		ModelInfo.GetSeamColorList(kv =>
		{
			if (kv.Key)
			{
				SeamColorItem sc = kv.Value.list.Find(item =>
				{
					return item.GetColor().Equals(_currentColor.color.ToColor32());
				});
				if (null != sc)
				{
					_colorName.text = sc.name;
				}
				else
				{
					_colorName.text = string.Empty;
				}
			}
			else
			{
				PopupManager.Prompt(kv.Value.errmsg, 2.0f, 1f);
			}
		});
	}
	private void _SetBrickColor(Color32 color)
	{
		_cacheMaterial.SetGapColor(color.ToColor());
		_currentColor.color = color.ToColor();
		// The name is read from BrickColor._last rather than derived from the colour argument.
		_colorName.text = BrickColor._last.GetName();
	}

	/// <summary>
	/// 打开更多砖型颜色
	/// </summary>
	/// <param name="g"></param>
	private void _OpenMoreColor(GameObject g)
	{
		if (!_isOpenMoreColor)
		{
			return;
		}
		_isOpenMoreColor = false;
		_brickColorGroup.Play(true);
		// The arrow turns 180 degrees on each open and each close, and the two guards keep it in
		// step with _isOpenMoreColor.
		_currentColor.transform.Find("Arrow").Rotate(0, 0, 180);
		BrickColor.SetSelect(_currentColor.color);
		_InstBrickColor();
	}
	private void _CloseMoreColor(GameObject g)
	{
		if (_isOpenMoreColor)
		{
			return;
		}
		_isOpenMoreColor = true;
		_brickColorGroup.Play(false);
		_currentColor.transform.Find("Arrow").Rotate(0, 0, 180);
	}
	private void _InstBrickColor()
	{
		if (!isUpdateGapColor)
		{
			return;
		}
		ModelInfo.GetSeamColorList(kv =>
		{
			if (kv.Key)
			{
				// Destroy takes effect at frame end, so childCount stays fixed across this loop
				// and each old child is reached by index.
				for (int i = 0, c = _parent.childCount; i < c; i++)
				{
					Destroy(_parent.GetChild(i).gameObject);
				}
				Resources.UnloadUnusedAssets();
				GC.Collect();
				List<SeamColorItem> list = kv.Value.list;
				for (int i = 0, c = list.Count; i < c; i++)
				{
					BrickColor bc = Instantiate(_prefab);
					Transform trans = bc.transform;
					// Each button is parented and reset to unit scale before the grid repositions
					// them all.
					trans.parent = _parent;
					trans.localScale = Vector3.one;
					bc.InfoSet(list[i].GetColor(), list[i].name);
				}
				_parent.GetComponent<UIGrid>().Reposition();
				isUpdateGapColor = false;
			}
			else
			{
				PopupManager.Prompt(kv.Value.errmsg, 2.0f, 1f);
			}
		});
	}
	

	private void _ClickHorizontal(GameObject go)
	{
		Debug.Log("点击横");
		UISprite currentSprite = _horizontal.transform.Find("Select").GetComponent<UISprite>();
		// A repeat click on the selected direction returns early, so no texture work repeats.
		if (_last == currentSprite)
		{
			return;
		}
		SetBorder(currentSprite);
		SetGapDirection((int) GapDirectionType.Horizontal);
	}

	private void _ClickVertical(GameObject go)
	{
		Debug.Log("点击竖");
		UISprite currentSprite = _vertical.transform.Find("Select").GetComponent<UISprite>();
		if (_last == currentSprite)
		{
			return;
		}
		SetBorder(currentSprite);
		SetGapDirection((int) GapDirectionType.Vertical);
	}

	private void _ClickCross(GameObject go)
	{
		Debug.Log("点击十字");
		UISprite currentSprite = _cross.transform.Find("Select").GetComponent<UISprite>();
		if (_last == currentSprite)
		{
			return;
		}
		SetBorder(currentSprite);
		SetGapDirection((int) GapDirectionType.Cross);
	}

	private void SetBorder(UISprite sprite)
	{
		sprite.alpha = 1;
		// Only one Select sprite is visible at a time: the new one at alpha 1, the previous one at
		// 0.
		if (_last != null && _last != sprite)
		{
			_last.alpha = 0;
		}
		_last = sprite;
	}

	private void SetGapDirection(int type)
	{
		_cacheMaterial.SetGapImageType(type);
		Texture tex = _cacheMaterial.sharedMaterial.GetTexture(_cGapTex);
		if (CheckNeedUpdateGapImage(type, tex))
		{
			string name = tex.name;
			if (!tex.name.Contains(".png"))
			{
				name += ".png";
			}
			string reName = ResetGapImageName(name, type);
			Debug.Log("最终名:"+reName);
			PavingManager.Instance.DownloadImage(tex2D =>
			{
				tex2D.name = reName;
				_cacheMaterial.SetGapTexture(tex2D);
			}, reName);
		}
	}

	private bool CheckNeedUpdateGapImage(int type, Texture tex)
	{
		if (tex == null)
		{
			Debug.Log("没有砖缝图，完蛋了");
			return false;
		}
		Debug.Log("砖缝类型："+type);
		Debug.Log("起始名称："+tex.name);
		string textureName = tex.name;
		if (!tex.name.Contains(".png"))
		{
			textureName += ".png";
		}
		// False means keep the current texture: cross wants neither Horizon nor Vertical in the
		// name, horizontal wants Horizon, vertical wants Vertical. A null texture also returns
		// false, so nothing is downloaded.
		if (type == (int) GapDirectionType.Cross && (!textureName.Contains(AppConfig.Horizon) && !textureName.Contains(AppConfig.Vertical)))
		{
			Debug.Log("1111111111111111111111");
			return false;
		}
		else if (type == (int) GapDirectionType.Horizontal && textureName.Contains(AppConfig.Horizon))
		{
			Debug.Log("222222222222222222222222222");
			return false;
		}
		else if (type == (int) GapDirectionType.Vertical && textureName.Contains(AppConfig.Vertical))
		{
			Debug.Log("33333333333333333333333333333");
			return false;
		}
		return true;
	}

	private string ResetGapImageName(string name, int type)
	{
		string reName = string.Empty;
		if (name.Contains("_v"))
		{
			Debug.Log("包含版本号");
			reName = GetGapImageName(type, name, "_v");
		}
		else
		{
			Debug.Log("不包含版本号");
			reName = GetGapImageName(type, name, null);
		}
		return reName;
	}

	private string GetGapImageName(int type, string name, string extension)
	{
		string reName = string.Empty;
		if (type == (int) GapDirectionType.Cross)
		{
			Debug.Log("44444444444444444444444444444");
			if (name.Contains(AppConfig.Horizon))
			{
				// Cross strips whichever marker is present. With neither present reName would stay
				// empty, but CheckNeedUpdateGapImage already returns false for that case.
				reName = name.Replace(AppConfig.Horizon, string.Empty);
			}
			else if (name.Contains(AppConfig.Vertical))
			{
				reName = name.Replace(AppConfig.Vertical, string.Empty);
			}
		}
		else if (type == (int) GapDirectionType.Horizontal)
		{
			Debug.Log("5555555555555555555555555555555");
			if (name.Contains(AppConfig.Vertical))
			{
				Debug.Log("这里的名称:"+name);
				// Swaps Vertical for Horizon only where it sits directly before the extension text
				// and a dot.
				reName = name.Replace($"{AppConfig.Vertical}{extension}.", $"{AppConfig.Horizon}{extension}.");
				Debug.Log("替换后的名称:"+reName);
			}
			else
			{
				Debug.Log("这里的名称:"+$"{extension}.");
				Debug.Log("这里的名称:"+$"{AppConfig.Horizon}{extension}.");
				// With extension null the pattern is just ".", so Horizon is inserted before every
				// dot; "grout.png" becomes grout followed by Horizon and then ".png".
				reName = name.Replace($"{extension}.", $"{AppConfig.Horizon}{extension}.");
				Debug.Log("替换后的名称:"+reName);
			}
		}
		else if (type == (int) GapDirectionType.Vertical)
		{
			Debug.Log("66666666666666666666666666666");
			if (name.Contains(AppConfig.Horizon))
			{
				reName = name.Replace($"{AppConfig.Horizon}{extension}.", $"{AppConfig.Vertical}{extension}.");
			}
			else
			{
				reName = name.Replace($"{extension}.", $"{AppConfig.Vertical}{extension}.");
			}
		}
		return reName;
	}

	private void _ClickNormalBtn(GameObject go)
	{
		SetTitleName(null);
		SetSliderInfo(true);
		_cacheMaterial.SetGapType((int) GapType.Solid);
	}
	private void _ClickUBtn(GameObject go)
	{
		SetTitleName("方向");
		SetSliderInfo(false);
		_cacheMaterial.SetGapType((int) GapType.Curved);
	}

	private void _ClickVBtn(GameObject go)
	{
		SetTitleName("切割方向");
		SetSliderInfo(false);
		_cacheMaterial.SetGapType((int) GapType.Staggered);
	}

	private void SetTitleName(string name)
	{
		_gapDorectionTitle.text = name;
	}

	private void SetSliderInfo(bool isShow)
	{
		// Solid mode shows the colour picker with the shorter slider; staggered and curved hide it
		// and widen the slider.
		_currentColor.gameObject.SetActive(isShow);
		if (isShow)
		{
			_maxWidth.transform.localPosition = new Vector3(447, _maxWidth.transform.localPosition.y,
				_maxWidth.transform.localPosition.z);
			_sliderFg.width = 815;
			_sliderBg.width = 815;
			_brickColorGroup.gameObject.SetActive(true);
		}
		else
		{
			_maxWidth.transform.localPosition = new Vector3(564, _maxWidth.transform.localPosition.y,
				_maxWidth.transform.localPosition.z);
			_sliderFg.width = 939;
			_sliderBg.width = 939;
			_brickColorGroup.gameObject.SetActive(false);
		}
		// Redraws the slider after its sprite widths change.
		_slider.ForceUpdate();
	}

	private void SetGapTitleInfo()
	{
		int type =  _cacheMaterial.sharedMaterial.GetGapType();
		Debug.Log(type);
		switch (type)
		{
			case (int) GapType.Solid:
				_normalBtn.GetComponent<UIToggle>().value = true;
				// Passing this panel's gameObject only satisfies the click signature; the handlers
				// ignore the argument.
				_ClickNormalBtn(gameObject);
				break;
			case (int) GapType.Staggered:
				_vBtn.GetComponent<UIToggle>().value = true;
				_ClickVBtn(gameObject);
				break;
			case (int) GapType.Curved:
				_uBtn.GetComponent<UIToggle>().value = true;
				_ClickUBtn(gameObject);
				break;
			// An unknown gap type only sets the solid toggle without running its handler, so the
			// title and slider layout stay as they were.
			default:
				_normalBtn.GetComponent<UIToggle>().value = true;
				break;
		}
	}

	private void SetGapImageInfo()
	{
		int gapImageType = _cacheMaterial.sharedMaterial.GetGapImageType();
		switch (gapImageType)
		{
			case (int) GapDirectionType.Cross:
				_ClickCross(gameObject);
				break;
			case (int) GapDirectionType.Horizontal:
				_ClickHorizontal(gameObject);
				break;
			case (int) GapDirectionType.Vertical:
				_ClickVertical(gameObject);
				break;
			// An unknown direction falls back to cross and runs its full handler.
			default:
				_ClickCross(gameObject);
				break;
		}
	}
	#endregion
}
