/*
 * A header menu with two dropdowns, space and style. Clicking a header highlights it, fetches its
 * options from ModelInfo, and fills a grid of MyDesignCategory buttons taken from the shared
 * MyDesignCategory.list. Opening one dropdown resets the other, so at most one header is active.
 * Picking an option stores its id in MyDesign.instance, sets the header text and closes the panel.
 * _Open and _Close play the scale tween and the dimmed background forwards or backwards, guarded
 * by _isOpen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.sytelor;

//我的设计头部菜单
public class MyDesignMenu : MonoBehaviour {
	[SerializeField]
	private Transform _parent;
	[SerializeField]
	private MyDesignCategory _prefab;
	[SerializeField]
	private UISprite _fg;
	[SerializeField]
	private TweenAlpha _halfBg;

	[Header ("空间")]
	[SerializeField]
	private UILabel _space;

	[SerializeField]
	private UISprite _spaceIcon;

	private Transform _mSpaceIconTrans;

	private bool _isSpace;

	[Header ("风格")]
	[SerializeField]
	private UILabel _style;

	[SerializeField]
	private UISprite _styleIcon;

	private Transform _mStyleIconTrans;

	private bool _isStyle;

	[SerializeField]
	private TweenScale _tween;

	private bool _isOpen;

	
	void Start () {
		UIEventListener.Get (_space.gameObject).onClick += _ClickSpace;
		UIEventListener.Get (_style.gameObject).onClick += _ClickStyle;

		// The background tap uses the GameObject overload of _Close, which also resets both
		// headers.
		UIEventListener.Get(_halfBg.gameObject).onClick += _Close;
	}

	#region 空间
	private Transform _spaceIconTrans {
		get {
			if (null == _mSpaceIconTrans) {
				_mSpaceIconTrans = _spaceIcon.transform;
			}

			return _mSpaceIconTrans;
		}
	}

	private void _SetSpaceText(string s) {
		_space.text = s;
		_spaceIcon.ResetAnchors();
	}

	private void _ClickSpace(GameObject g) {
		// A second click on the active header closes the panel. Otherwise the menu switches to
		// space and drops style.
		if (_isSpace) {
			_RestSpace();
			_Close ();
		} else {
			_SelectSpace ();
			_Open ();
			_RestStyle ();
		}
	}

	private void _SelectSpace() {
		if (_isSpace) {
			return;
		}
		_isSpace = true;
		_space.color = UIManager.Select;
		_spaceIcon.color = UIManager.Select;
		_spaceIconTrans.rotation = new Quaternion (180, 1, 0, 0);

		_InitSpace ();
	}

	private void _RestSpace() {
		if (!_isSpace) {
			return;
		}
		_isSpace = false;
		_space.color = UIManager.Color102;
		_spaceIcon.color = UIManager.Color102;
		_spaceIconTrans.rotation = new Quaternion (0, 1, 0, 0);
	}

	private void _InitSpace() {
		// Key is the success flag. An empty or missing list hides every button and sets the
		// background height to zero. A failure shows errmsg for 2 seconds.
		ModelInfo.GetRoomType(kv => {
			if (kv.Key) {
				if (null == kv.Value || null == kv.Value.list || kv.Value.list.Count < 1) {
					_CloseAllMenuBtn();
					return;
				}

				List<RoomSceneTypeItem> list = kv.Value.list;
				_SetFg(list.Count);
				for(int i = 0, count = list.Count; i < count; i++) {
					// The current spaceId is passed as lastId so the matching button can show as
					// chosen.
					_Inst(count, i, list[i].id, list[i].name, MyDesign.instance.spaceId, _ClickSpaceBtn);
				}
				// The grid is repositioned after buttons were reused, added or closed, so the
				// layout leaves no gaps.
				_ItemSort();
			} else {
				PopupManager.Prompt(kv.Value.errmsg, 2f, 1f, false, null, 0);
			}
		}, false);
	}



	private void _ClickSpaceBtn(string id, string name) {
		MyDesign.instance.spaceId = id;
		_Close();
		_SetSpaceText(name);
		_RestSpace();
	}

	#endregion

	#region 风格

	private Transform _styleIconTrans {
		get {
			if (null == _mStyleIconTrans) {
				_mStyleIconTrans = _styleIcon.transform;
			}

			return _mStyleIconTrans;
		}
	}

	private void _SetStyleText(string s) {
		_style.text = s;
		_styleIcon.ResetAnchors();
	}

	private void _ClickStyle(GameObject g) {
		if (_isStyle) {
			_RestStyle();
			_Close ();
		} else {
			_SelectStyle ();
			_Open ();
			_RestSpace ();
		}
	}

	private void _SelectStyle() {
		if (_isStyle) {
			return;
		}
		_isStyle = true;
		_style.color = UIManager.Select;
		_styleIcon.color = UIManager.Select;
		_styleIconTrans.rotation = new Quaternion (180, 1, 0, 0);

		_InitStyle ();
	}

	private void _RestStyle() {
		if (!_isStyle) {
			return;
		}
		_isStyle = false;
		_style.color = UIManager.Color102;
		_styleIcon.color = UIManager.Color102;
		_styleIconTrans.rotation = new Quaternion (0, 1, 0, 0);
	}

	private void _InitStyle() {		
		ModelInfo.GetSceneStyle(kv => {
			// Unlike _InitSpace, the empty check runs before the success flag. A failed reply with
			// no list therefore hides the buttons instead of prompting.
			if (null == kv.Value || null == kv.Value.list || kv.Value.list.Count < 1) {
				_CloseAllMenuBtn();
				return;
			}
			if (kv.Key) {
				List<SceneStyleItem> list = kv.Value.list;
				_SetFg(list.Count);
				for(int i = 0, count = list.Count; i < count; i++) {
					_Inst(count, i, list[i].id, list[i].name, MyDesign.instance.styleId, _ClickStyleBtn);
				}
				_ItemSort();
			} else {
				PopupManager.Prompt(kv.Value.errmsg, 2f, 1f, false, null, 0);
			}
		}, false);
	}

	private void _ClickStyleBtn(string id, string name) {
		MyDesign.instance.styleId = id;
		_Close();
		_SetStyleText(name);
		_RestStyle();
	}
	#endregion
	/// <summary>
	/// Reuses pooled buttons. With a pool of 5 and 3 items, indexes 0 to 2 are reused, and at index
	/// 2 the loop closes buttons 3 and 4. With a pool of 2 and 3 items, indexes 0 and 1 are reused
	/// and index 2 creates a new button.
	/// </summary>
	private void _Inst(int dataCount, int index, string id, string name, string lastId, Action<string, string> clickEvent) {
		int count = MyDesignCategory.list.Count;
		if (count > dataCount) {
			MyDesignCategory.list[index].InfoSet(id, name, lastId, clickEvent);
			if (index == dataCount - 1) {
				for (int i = dataCount; i < count; i++) {
					MyDesignCategory.list [i].Close ();
				}
			}
		} else if (index < count) {
			MyDesignCategory.list[index].InfoSet(id, name, lastId, clickEvent);
		} else {
			_Inst().InfoSet(id, name, lastId, clickEvent);
		}
	}

	private MyDesignCategory _Inst() {
		MyDesignCategory obj = Instantiate(_prefab);
		Transform trans = obj.transform;
		// Setting parent keeps the world transform, so the local scale is reset to one afterwards.
		trans.parent = _parent;
		trans.localScale = Vector3.one;

		return obj;
	}

	private void _CloseAllMenuBtn() {
		_SetFg();
		for (int i = 0, count = MyDesignCategory.list.Count; i < count; i++) {
			MyDesignCategory.list [i].Close ();
		}
	}

	private void _ItemSort() {
		_parent.GetComponent<UIGrid> ().Reposition ();
	}

	private void _SetFg() {
		_fg.height = 0;
	}

	private void _SetFg(int count) {
		// Three buttons per row. For example, 7 items give ceil(7/3) = 3 rows, so the height is 32
		// + 3 × 114 = 374.
		int line = Mathf.CeilToInt (count / 3f);
		_fg.height = 32 + line * 114;
	}

	private void _Open() {
		// The guard stops a repeated call from replaying the tween. Play(true) runs forwards and
		// Play(false) runs backwards.
		if (_isOpen) {
			return;
		}
		_isOpen = true;
		_tween.Play (true);

		_halfBg.Play (true);
	}

	private void _Close() {
		if (!_isOpen) {
			return;
		}
		_isOpen = false;
		_tween.Play (false);

		_halfBg.Play (false);
	}

	private void _Close(GameObject g) {
		_Close ();
		_RestSpace ();
		_RestStyle ();
	}
	

}
