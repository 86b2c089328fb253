/*
 * A list entry for a goods category that shows the category name, an arrow when the category has
 * children, and a selection marker. The static _last and _lastId track which entry was last shown
 * as selected, across every instance. InfoSet binds a model and restores the marker when the
 * model's id equals _lastId. A click moves the marker to this entry and then passes id, name and
 * child flag to clickEvent. The id "0" is the all entry and the value the selection resets to.
 */
using System;
using com.sytelor;
using UnityEngine;

public class Category : MonoBehaviour {
    public Action<string, string, bool> clickEvent;

	[SerializeField] private UILabel _name;

	[SerializeField] private GameObject _arrow;

	[SerializeField] private GameObject _select;

	private GameObject _mObj;

	private GoodsCategoryItem _model;

	private bool _hasChild;

	/// <summary>
	/// Starts true, so a first _SwitchArrow(true) returns early and leaves the arrow object as it
	/// already is.
	/// </summary>
	private bool _showArrow = true;

	private bool _isShow = true;
	
	/// <summary>
	/// Shared by all entries, so selecting one entry can clear the marker on another.
	/// </summary>
	private static Category _last;

	public string nameText {
		get {
			return _name.text;
		}
	}

	private GameObject _obj {
		get {
			if (null == _mObj) {
				_mObj = gameObject;
			}

			return _mObj;
		}
	}

    static string _lastId = "0";//默认值“0”作为全部 ，刷新选择需还原
    public static string lastId {
        get {
            return _lastId;
        }
    }

    /// <summary>
    /// Destroying any entry resets the shared id to "0", so a rebuilt list starts with the all
    /// entry selected.
    /// </summary>
    void OnDestroy()
    {
        _lastId = "0";
    }

	private void OnClick() {
        _OnSelect ();
		if (null != clickEvent) {
			// Needs InfoSet to have run first, because the arguments come from _model.
			clickEvent (_model.id, _model.name, _hasChild);
		}
	}

	public void InfoSet(GoodsCategoryItem model) {
		_model = model;
		_hasChild = false;
		_name.text = model.name;
        // A matching id re-records this entry as _last, so the next selection elsewhere can clear
        // its marker.
        if (_lastId == model.id)
        {
            _ShowSelect();
        }
        else
        {
            _HideSelect();
        }

        if (model.id == "0")
        {
            _hasChild = false;
            _SwitchArrow(false);
        } else
        {
            // HasChild answers through a callback. Until it runs, _hasChild stays false, and a
            // click in that gap reports no children.
            model.HasChild(has => {
                _hasChild = has;
                _SwitchArrow(has);
            });
        }
        
    }

    private void _OnSelect() {
		if (null != _last) {
			_last._HideSelect ();
		}
		_ShowSelect ();
	}

    public void Select()
    {
        if (_last != null)
            _last._HideSelect();
        _select.SetActive(true);
        _last = this;
        _lastId = _model.id;
    }

	private void _ShowSelect() {
		_select.SetActive (true);
		_last = this;
        _lastId = _model.id;
    }

	private void _HideSelect() {
		_select.SetActive (false);
	}

	private void _SwitchArrow(bool isShow) {
		if (_showArrow == isShow) {
			return;
		}
		_showArrow = isShow;
		_arrow.SetActive (isShow);
	}

	public void Show() {
		if (_isShow) {
			return;
		}
		_isShow = true;
		_obj.SetActive (true);
	}

	public void Hide() {
		if (!_isShow) {
			return;
		}
		_isShow = false;
		_obj.SetActive (false);
	}

	/// <summary>
	/// Clears the marker and resets the id to "0". _last still points at the old entry.
	/// </summary>
	public static void CancelLastSelect() {
		if (null != _last) {
			_last._HideSelect ();
		}
        _lastId = "0";
    }
}
