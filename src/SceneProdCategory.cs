/*
 * Shows one category row: InfoSet binds a GoodsCategoryItem, restores the highlight if its id is
 * the last selected one, and asks the model asynchronously whether it has children to show or hide
 * the arrow. Static fields hold the selected row, its id and its model across all rows. A click
 * moves the highlight and passes the id, name and child flag to clickEvent.
 */
using System;
using UnityEngine;
using com.sytelor;

public class SceneProdCategory : MonoBehaviour {
	public Action<string, string, bool> clickEvent;
	[SerializeField] private UILabel _name;
	[SerializeField] private GameObject _arrow;
	[SerializeField] private UISprite _select;
	[SerializeField] private UISprite _bg;

	private GameObject _mObj;
	private GameObject _obj {
		get {
			if(null == _mObj) {
				_mObj = this.gameObject;
			}
			return _mObj;
		}
	}

	private GoodsCategoryItem _model;
	private bool _hasChild;

	private static string _lastId;
	private static SceneProdCategory _last;
	private static GoodsCategoryItem _mCurrentModel;
	public static GoodsCategoryItem currentModel { get { return _mCurrentModel; } }

	private UISprite _mArrowSp;
	private UISprite _arrowSp {
		get {
			if(null == _mArrowSp) {
				_mArrowSp = _arrow.GetComponent<UISprite>();
			}
			return _mArrowSp;
		}
	}

	/// <summary>
	/// Destroying any row clears the shared selection for every row.
	/// </summary>
	void OnDestroy() {
		_lastId = string.Empty;
		_last = null;
		_mCurrentModel = null;
	}

	private void OnClick() {
		_mCurrentModel = _model;
		this._OnSelect();
		if(null != clickEvent) {
			clickEvent(_model.id, _model.name, _hasChild);
		}
	}

	public void InfoSet(GoodsCategoryItem model) {
		_model = model;
		// Stays false until HasChild answers, so a click before that reports no children.
		_hasChild = false;

		_name.text = model.name;

		if(_lastId == model.id) {
			this._ShowSelect();
			_last = this;
		}
		else {
			this._HideSelect();
		}

		_bg.ResetAnchors();
		model.HasChild((has)=>{
			// The entry with id "0" never counts as having children.
			if(model.id == "0") {
				_hasChild = false;
			}
			else {
				_hasChild = has;
			}
			this._SwitchArrow(_hasChild);
		});
	}

	public void _OnSelect() {
		if(null != _last) {
			_last._HideSelect();
		}
		this._ShowSelect();
		_last = this;
		_lastId = _model.id;
	}

	private void _ShowSelect() {
		_select.color = UIManager.Select;
		_select.ResetAnchors();
	}

	/// <summary>
	/// Starts true, so the first request to show the arrow changes nothing; _SwitchArrow touches
	/// the object only when the value changes.
	/// </summary>
	private bool _showArrow = true;
	private void _HideSelect() {
		_select.color = UIManager.Color47;
	}

	private void _SwitchArrow(bool isShow) {
		if(_showArrow == isShow) {
			return;
		}

		_showArrow = isShow;
		_arrow.SetActive(isShow);
		_arrowSp.ResetAnchors();
	}

	/// <summary>
	/// Tracks activity so Show and Hide call SetActive only on a change; starts true.
	/// </summary>
	private bool _isShow = true;
	public void Show() {
		if(_isShow) {
			return;
		}
		_isShow = true;
		_obj.SetActive(true);
	}

	public void Hide() {
		if(!_isShow) {
			return;
		}
		_isShow = false;
		_obj.SetActive(false);
	}
}
