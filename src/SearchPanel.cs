/*
 * Runs a search input with a history list. Submitting, or picking a history entry, passes the text
 * to searchEvent together with a callback; on success that callback saves the text to the history
 * for the current SearchHistoryState. The history list is rebuilt from SearchHistory when the
 * panel opens, when the input is tapped or cleared, and when an entry is deleted. The rebuild
 * reuses pooled item objects and creates more as needed. Cancelling removes the panel through the
 * view manager that matches the panel type, then runs cancelEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// Search panel.
/// </summary>
public class SearchPanel : MonoBehaviour
{
	public static SearchPanel instance;
	private SearchHistoryState	_searchType;
	public Action<string, Action<bool>>	searchEvent;
	public Action 	cancelEvent;
	[SerializeField]
	private UIInput	_search;
	[SerializeField]
	private GameObject	_clear;
	[SerializeField]
	private GameObject	_cancel;
	[SerializeField]
	private Transform	_anchor;

	[SerializeField]
	private SearchHistoricalItem _prafab;
	[SerializeField]
	private Transform	_parent;
	[SerializeField]
	private GameObject	_historyPanel;
	private GameObject 	_mObj;
	private bool		_isShowClear;

	private SearchType	_panelType;

	/// <summary>
	/// Maps each history item's transform to its component, so the children of _parent can be
	/// looked up by transform. Every child of _parent is expected to be registered here.
	/// </summary>
	private Dictionary<Transform, SearchHistoricalItem> _cacheItem = new Dictionary<Transform, SearchHistoricalItem>();
	/// <summary>
	/// Starts true, so showing the history panel does nothing until a search has hidden it once.
	/// </summary>
	private bool _isShowHistoryPanel = true;
	
	void Awake()
	{
		instance = this;
	}
	void OnDestroy()
	{
		instance = null;
	}
    GameObject _obj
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
	void Start()
	{
		UIEventListener.Get(_clear).onClick += _OnClear;
		UIEventListener.Get(_cancel).onClick += _OnCancel;
		UIEventListener.Get(_search.gameObject).onClick += g => {
			_ShowHistoryPanel();
			_InstHistoryList();
		};
		// Submitting runs the search, and each edit shows or hides the clear button depending on
		// whether the text is empty.
		EventDelegate.Add(_search.onSubmit, OnSearch);
		EventDelegate.Add(_search.onChange, () => {
			_SwitchClearBtn(!string.IsNullOrEmpty(_search.value));
		});
	}

	// 搜索输入框打开
    public void Open(SearchHistoryState type, string promit, SearchType panelType = SearchType.Phone)
	{
		_obj.SetActive(true);
		_panelType = panelType;
		_searchType = type;
		_InstHistoryList();
		_SetSearchPromit(promit);
    }
    // 搜索输入框显示
    public void Show()
    {
		_obj.SetActive(true);
    }
    // 搜索输入框隐藏
    public void Hide()
    {
        _obj.SetActive(false);
    }

    // 搜索按钮
    public void OnSearch()
	{
		Debug.Log("搜索条件 ： " + _search.value);
		if(searchEvent != null)
		{
			// The handler reports success through _AddToHistory, and only then is the query saved.
			searchEvent(_search.value, _AddToHistory);
		}
		_HideHistoryPanel();
	}
	/**搜索输入框**/
	// 设置搜索输入框提示
	private void _SetSearchPromit(string s)
	{
		_search.label.text = s;
	}

	// 添加符合条件的历史记录
	private void _AddToHistory(bool b)
	{
		// A failed search or empty text is never saved.
		if(!b || string.IsNullOrEmpty(_search.value))
		{
			return;
		}
		SearchHistory.AddInfoToHistory(_searchType, _search.value);
	}

	// 显示或隐藏清除按钮
	private void _SwitchClearBtn(bool show)
	{
		// Keeps the last state, so SetActive is called only when visibility actually changes.
		if(show == _isShowClear)
		{
			return;
		}
		_isShowClear = show;
		_clear.SetActive(show);
	}

	private void _OnClear(GameObject g)
	{
		_search.value = string.Empty;
		// The input is focused again and the full history is shown after clearing.
		_search.isSelected = true;
		_ShowHistoryPanel();
		_InstHistoryList();
	}

	private void _OnCancel(GameObject g)
	{
		switch(_panelType)
		{
			case SearchType.Phone:
				ViewManager.Delete(ViewName.SearchPanel);
				break;
			case SearchType.Ipad:
				Ipad_ViewManager.Delete(Ipad_ViewName.SearchPanel);
				break;
			case SearchType.Ipad1:
				Ipad_ViewManager.Delete(Ipad_ViewName.SearchPanel_Ipad);
				break;
		}
		if(cancelEvent != null)
		{
			cancelEvent();
		}
		Debug.Log("取消");
	}
	/**搜索输入框end**/

	/**历史记录**/
	// 获取列表数据，并赋值到item信息
	private void _InstHistoryList()
	{
		StartCoroutine(_InstHistory(SearchHistory.GetHistory(_searchType)));
	}

	IEnumerator _InstHistory(List<string> list)
	{
		int dataCount = list.Count;
		int childCount = _parent.childCount;
		// Example: with 3 entries and 5 children, children 0 to 2 get the data and 3 to 4 are
		// hidden. With 5 entries and 3 children, the 3 are reused and 2 new items are created.
		// Surplus items are hidden and kept, not destroyed.
		if(childCount > dataCount)
		{
			for(int i = 0; i < dataCount; i++)
			{
				SearchHistoricalItem item = _cacheItem[_parent.GetChild(i)];
				item.InfoSet(i, _searchType, list[i]);
				item.Show();
			}

			for(int i = dataCount; i < childCount; i++)
			{
				SearchHistoricalItem item = _cacheItem[_parent.GetChild(i)];
				item.Hide();
			}
		}
		else
		{
			for(int i = 0; i < dataCount; i++)
			{
				if(i < childCount)
				{
					SearchHistoricalItem item = _cacheItem[_parent.GetChild(i)];
					item.InfoSet(i, _searchType, list[i]);
					item.Show();
				}
				else
				{
					_InstHistory().InfoSet(i, _searchType, list[i]);
				}
			}
		}
		_parent.GetComponent<UIGrid>().Reposition();
		// The grid is laid out at once and then again after 0.2 seconds.
		yield return new WaitForSeconds(0.2f);
		_parent.GetComponent<UIGrid>().Reposition();
	}

	// 实例化范本
	private SearchHistoricalItem _InstHistory()
	{
		SearchHistoricalItem item = Instantiate(_prafab);
		Transform trans = item.transform;
		// The item is parented first, then its local position and scale are reset so it starts at
		// the grid origin at unit scale.
		trans.parent = _parent;
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		// 绑定历史记录点击事件
		item.clickEvent = _SelectHistory;
		// 绑定删除历史记录事件
		item.deleteEvent = _InstHistoryList;
		_cacheItem.Add(trans, item);
		return item;
	}

	// 历史记录
	private void _SelectHistory(string s)
	{
		Debug.Log("历史 " + s);
		_search.value = s;
		OnSearch();
	}
	/**历史记录end**/

	private void _ShowHistoryPanel()
	{
		if(_isShowHistoryPanel)
		{
			return;
		}
		_isShowHistoryPanel = true;
		_historyPanel.SetActive(_isShowHistoryPanel);
	}

	private void _HideHistoryPanel()
	{
		if(!_isShowHistoryPanel)
		{
			return;
		}
		_isShowHistoryPanel = false;
		_historyPanel.SetActive(_isShowHistoryPanel);
	}
}
