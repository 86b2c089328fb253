/*
 * A category button in a product-category list. All instances share one selection: _last is the
 * highlighted button, curId is the selected id, and _lastDic remembers the last clicked id for
 * each group so that a rebuilt list can highlight it again. CurGroupCacheId(group) has to run
 * before InfoSet, so that each row is compared with that group's remembered id. A click clears the
 * previous highlight, records the id, highlights this row and passes (id, name, hasChild) to
 * clickEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using com.sytelor;

public class Ipad_ProdCategory : MonoBehaviour
{
	/// <summary>
	/// Across all instances at most one button is highlighted; _Select stores itself here, and
	/// _Click and RestLast clear it.
	/// </summary>
	private static Ipad_ProdCategory _last = null;

	/// <summary>
	/// Maps a group number to the id last clicked in that group; CurGroupCacheId reads it back.
	/// </summary>
	private static Dictionary<int, string> _lastDic = new Dictionary<int, string>();

	/// <summary>
	/// InfoSet compares each row's id with this to decide its highlight.
	/// </summary>
	public static string curId = string.Empty;


	public Action<string, string, bool> clickEvent;


	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private GameObject _select;
	[SerializeField]
	private GameObject _arrow;

	private GoodsCategoryItem _model;

	/// <summary>
	/// Set by the HasChild callback, which can arrive later, so this stays false until it answers.
	/// </summary>
	private bool _hasChild;
	
	private GameObject _mObj;
	private GameObject _obj
	{
		get
		{
			if (null == _mObj)
			{
				_mObj = gameObject;
			}
			return _mObj;
		}
	}
	
	/// <summary>
	/// InfoSet overwrites the inspector value with the panel's group.
	/// </summary>
	[SerializeField]
	private int _group = 1;
	

	/// <summary>
	/// Forgets this group's remembered id, then asks Unity to unload unused assets and run a
	/// collection.
	/// </summary>
	private void OnDestroy()
	{
		if (_lastDic.ContainsKey(_group) && _lastDic[_group] != null)
		{
			_lastDic.Remove(_group);
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}

	private void OnClick()
	{
		_Click();
	}

	public void Click()
	{
		_Click();
	}

	private void _Click()
	{
		if (null != _last)
		{
			_last._Rest();
		}
		curId = _model.id;
		if (_lastDic.ContainsKey(_group))
		{
			_lastDic[_group] = _model.id;
		}
		else
		{
			_lastDic.Add(_group, _model.id);
		}
		_Select();
		if (null != _model && null != clickEvent)
		{
			clickEvent(_model.id, _model.name, _hasChild);
		}
	}

	public void InfoSet(GoodsCategoryItem model,int group)
	{
		_model = model;
		_group = group;
		_name.text = model.name;
		_hasChild = false;
		if (model.id == curId)
		{
			_Select();
		}
		else
		{
			_Rest();
		}
		// Id "0" never shows an arrow and never asks for children.
		if (model.id == "0")
		{
			_hasChild = false;
			_arrow.SetActive(false);
			return;
		}
		model.HasChild(has =>
		{
			_hasChild = has;
			_arrow.SetActive(has);
		});
	}

	/// <summary>
	/// Example: if "15" was last clicked in group 2, curId becomes "15"; a group with no entry gets
	/// an empty string.
	/// </summary>
	public static void CurGroupCacheId(int group)
	{
		if (_lastDic.ContainsKey(group) && _lastDic[group] != null)
		{
			curId = _lastDic[group];
		}
		else
		{
			curId = string.Empty;
		}
	}

	private bool _isShow = true;

	/// <summary>
	/// _isShow starts true to match an active object, so repeated Show or Hide calls skip
	/// SetActive.
	/// </summary>
	public void Show()
	{
		if (_isShow)
		{
			return;
		}
		_obj.SetActive(true);
		_isShow = true;
	}

	public void Hide()
	{
		if (!_isShow)
		{
			return;
		}
		_obj.SetActive(false);
		_isShow = false;
	}

	private bool _isSelect;
	
	private void _Select()
	{
		// Set even when this button is already selected.
		_last = this;
		if (_isSelect)
		{
			return;
		}
		_select.SetActive(true);
		_isSelect = true;
	}

	private void _Rest()
	{
		if (!_isSelect)
		{
			return;
		}
		_select.SetActive(false);
		_isSelect = false;
	}

	/// <summary>
	/// Clears the highlight and the remembered ids of every group.
	/// </summary>
	public static void RestLast()
	{
		if (null != _last)
		{
			_last._Rest();
		}
		_lastDic.Clear();
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
