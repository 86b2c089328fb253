/*
 * Filter bar for the scene list, with space, style, accessory area, download state, sort and a
 * recommended toggle. Clicking a filter loads its options, from ModelInfo for the first three and
 * from fixed lists for the rest. The options fill a shared pool of Ipad_SceneMenu items through
 * _Inst, then the grid is laid out, the background is sized and the popup opens. Picking an option
 * writes it to Ipad_DesignView.instance, updates the filter label and closes the popup.
 * SetSpaceSelect and SetStyleSelect also reset every other filter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.sytelor;
public class Ipad_SceneMenuPanel : MonoBehaviour {
	public static Ipad_SceneMenuPanel instance;
	[SerializeField]
	Transform _parent;
	[SerializeField]
	Ipad_SceneMenu _prefab;
	[SerializeField]
	Ipad_SceneFilter _space;
	[SerializeField]
	Ipad_SceneFilter _style;
	[SerializeField]
	Ipad_SceneFilter _area;
	[SerializeField]
	Ipad_SceneFilter _download;
	[SerializeField]
	Ipad_SceneFilter _sort;
	[SerializeField]
	GameObject _recommend;
	[SerializeField]
	UISprite _fg;
	[SerializeField]
	TweenAlpha _closeBg;
	bool _isRecommend;
	UIWidget _mRecommendText;

	[SerializeField]
	TweenScale _tween;
	bool _isOpen;

	void Awake()
	{
		instance = this;
	}
	void OnDestroy()
	{
		instance = null;
	}
	void Start()
	{
		//空间排序
		_space.clickEvent = _InitSpace;
		//风格排序
		_style.clickEvent = _InitStyle;
		//面积
		_area.clickEvent = _InitArea;
		//下载状态
		_download.clickEvent = _InitDownload;
		//排序
		_sort.clickEvent = _InitSort;
		//仅在装修推荐购物车展示
		UIEventListener.Get(_recommend.gameObject).onClick += _ClickRecommend;

		// Clicking the dimmed background closes the popup.
		UIEventListener.Get(_closeBg.gameObject).onClick += (g) => {
			_Close();
		};
	}
	void _InitSpace()
	{
		ModelInfo.GetRoomType((kv)=>{
			// kv.Key marks a successful request. A success with an empty list hides all menu items
			// and collapses the background instead of opening.
			if(kv.Key)
			{
				var len = kv.Value!=null&&kv.Value.list!=null && kv.Value.list.Count>0;
				if(!len)
				{
					_CloseAllMenuBtn();
					return;
				}
				var list = kv.Value.list;

				_SetFg(list.Count);
				for(int i = 0,max = list.Count;i<max;i++)
				{
					var f = list[i];
                    // The current sceneSpaceId is passed as lastId for every item.
                    _Inst(max, i, f.id, f.name, Ipad_DesignView.instance.sceneSpaceId, null, true,_ClickSpace);
				}
				_ItemSort();
				_Open();
			}
			else
			{
				PopupManager.Prompt("没有空间类型数据");
			}
		});
	}
	public void SetSpaceSelect(string id,string name)
	{
		CloseLast();
		_RestStyleName();
		_RestArea();
		RestSortUI();
		RestDownloadUI();
		RestRecommendUI();
        // Id "1" restores the default label and unselected look.
        if (id == "1")
        {
            name = "空间";
            _space.RestUI();
        }
        else
        {
            _space.SelectUI();
        }
        
		_space.setName = name;
		Ipad_DesignView.instance.sceneSpaceId = id;
		_Close();
	}

	void _ClickSpace(string id,string name)
	{
		Debug.Log("space "+id+"   "+name);
		// Changes only the space. The other filters keep their values, unlike SetSpaceSelect.
		SetSpaceName(id,name);
		CloseLast();
		Ipad_DesignView.instance.sceneSpaceId = id;
		_Close();
	}
	public void SetSpaceName(string id,string name)
	{
		if(id=="1")
		{
			name ="空间";
			_space.RestUI();
		}
		_space.setName = name;
	}
	void _RestSpaceUI()
	{
		_space.setName = "空间";
		_space.RestUI();
	}

	void _InitStyle()
	{
		ModelInfo.GetSceneStyle((kv)=>{
			if(kv.Key)
			{
				var len = kv.Value!=null&&kv.Value.list!=null && kv.Value.list.Count>0;
				if(!len)
				{
					_CloseAllMenuBtn();
					return;
				}
				var list = kv.Value.list;
				
				_SetFg(list.Count);
				if(Ipad_DesignView.instance == null)
				{
					Debug.LogError("design is null");
				}
				Debug.Log("styleID = "+Ipad_DesignView.instance.sceneStyleId);
				for(int i = 0,max = list.Count;i<max;i++)
				{
					var f = list[i];
                    _Inst(max, i, f.id, f.name, Ipad_DesignView.instance.sceneStyleId, null, true, _ClickStyle);
				}
				_ItemSort();
				_Open();
			}
			else
			{
				PopupManager.Prompt("没有风格类型数据");
			}
		});
	}
	public void SetStyleSelect(string id,string name)
	{
		CloseLast();
		_RestSpaceUI();
		_RestArea();
		RestSortUI();
		RestDownloadUI();
		RestRecommendUI();
        if (id == "1")
        {
            name = "风格";
            _style.RestUI();
        }
        else
        {
            _style.SelectUI();
        }
		
		_style.setName = name;
		Ipad_DesignView.instance.sceneStyleId = id;
		_Close();
	}
	

	void _ClickStyle(string id,string name)
	{
		Debug.Log("style "+id+"  "+name);
		SetStyleName(id,name);
		CloseLast();
		Ipad_DesignView.instance.sceneStyleId = id;
		_Close();
	}

	public void SetStyleName(string id,string name)
	{
		if(id=="1")
		{
			name = "风格";
			_style.RestUI();
		}
		_style.setName = name;
	}
	void _RestStyleName()
	{
		_style.setName = "风格";
		_style.RestUI();
	}
	
	void _InitArea()
	{
		ModelInfo.GetRoomAccessory((kv)=>{
			// Emptiness is checked before kv.Key here. A failed request with no list therefore
			// closes the menu without showing a prompt.
			var len = kv.Value!=null&&kv.Value.list!=null && kv.Value.list.Count>0;
			if(!len)
			{
				_CloseAllMenuBtn();
				return;
			}
			if(kv.Key)
			{
				var list = kv.Value.list;
				_SetFg(list.Count);
				
				for(int i = 0,max = list.Count;i<max;i++)
				{
					var f = list[i];
                    // The only multi-select list. It passes lastId "1" and the current areaIdList,
                    // and reports the chosen ids through _CkickArea.
                    _Inst(max, i, f.id, f.name, "1", Ipad_DesignView.instance.areaIdList, false, null, _CkickArea);
				}
				_ItemSort();
				_Open();
			}
			else
			{
				PopupManager.Prompt("配饰列表没有数据");
			}
		});
	}
	void _CkickArea(List<string> id)
	{
		Debug.Log("area "+id.Count);
		Ipad_DesignView.instance.areaIdList = id;
		CloseLast();
		// The label is built from at most three selected names. For "ab", "cdefgh" and "ij" it
		// becomes "ab、", then "cdef\n", then "ij".
		var max = Ipad_SceneMenu.nameList.Count;
		
		string n= string.Empty;
		if(max == 0)
		{
			n = "配饰";
			_area.RestUI();
		}
		else if(max == 1)
		{
			n = Ipad_SceneMenu.nameList[0];
		}
		else if(max == 2)
		{
			var s1 = _SubStr(Ipad_SceneMenu.nameList[0],"、");
			var s2 = _SubStr(Ipad_SceneMenu.nameList[1]);
			n = s1 + s2;
		}
		else if(max >= 3)
		{
			var s1 = _SubStr(Ipad_SceneMenu.nameList[0]+"、");
			var s2 = _SubStr(Ipad_SceneMenu.nameList[1]+"、");
			var s3 = _SubStr(Ipad_SceneMenu.nameList[2]);
			n = s1+s2+s3;
		}
		_area.setName = n;
		_Close();
	}
	/// <summary>
	/// Strings over four characters are cut to four and end in a newline, dropping the suffix.
	/// Shorter ones get the suffix appended.
	/// </summary>
	string _SubStr(string s,string last="")
	{
		if(s.Length>4)
		{
			return s.Substring(0,4)+"\n";
		}
		else
		{
			return s+last;
		}
	}

	void _RestArea()
	{
		_area.setName = "配饰";
		Ipad_SceneMenu.areaIdList.Clear();
	}
	void _InitDownload()
	{
		_SetFg(3);
        // Fixed options with ids "0" to "2".
        _Inst(3, 0, "0", "全部", Ipad_DesignView.instance.sceneDownload, null, true, _CkickDownlod);
        _Inst(3, 1, "1", "未下载", Ipad_DesignView.instance.sceneDownload, null, true, _CkickDownlod);
        _Inst(3, 2, "2", "已下载", Ipad_DesignView.instance.sceneDownload, null, true, _CkickDownlod);
		_ItemSort();
		_Open();
	}
	void _CkickDownlod(string id,string name)
	{
		Debug.Log("download "+id+"   "+name);
		// Id "0" restores the default label.
		if(id == "0")
		{
			_download.RestUI();
			_download.setName = "下载状态";
		}
		else
		{
			_download.setName = name;
		}
		
		CloseLast();
		
		Ipad_DesignView.instance.sceneDownload = id;
		_Close();
	}
	
	public void RestDownloadUI()
	{
		_download.RestUI();
		_download.setName = "全部";
	}
	void _InitSort()
	{
		_SetFg(3);
        _Inst(3, 0, "1", "发布时间", Ipad_DesignView.instance.sceneSort, null, true, _CkickSort);
        _Inst(3, 1, "2", "最高人气", Ipad_DesignView.instance.sceneSort, null, true, _CkickSort);
        _Inst(3, 2, "3", "面积大小", Ipad_DesignView.instance.sceneSort, null, true, _CkickSort);
		_ItemSort();
		_Open();
	}
	void _CkickSort(string id,string name)
	{
		Debug.Log("排序 "+id+"   "+name);
		_sort.setName = name;
		Ipad_DesignView.instance.sceneSort = id;
		_Close();
	}
	public void RestSortUI()
	{
		_sort.setName = "排序";
	}

	UIWidget _recommendText
	{
		get
		{
			if(null == _mRecommendText)
			{
				_mRecommendText = _recommend.GetComponent<UIWidget>();
			}
			return _mRecommendText;
		}
	}
	void _ClickRecommend(GameObject g)
	{
		// Toggles the recommended filter and recolours its label, then closes the popup and resets
		// the last filter's look.
		_isRecommend = !_isRecommend;
		Ipad_DesignView.instance.isRecommend = _isRecommend;
		if(_isRecommend)
		{
			_recommendText.color = UIManager.Select;
		}
		else
		{
			_recommendText.color = UIManager.Color47;
		}
		_Close();
		Ipad_SceneFilter.RestLastUI();
	}
	public void RestRecommendUI()
	{
		if(_isRecommend)
		{
			_recommendText.color = UIManager.Color47;
			_isRecommend = false;
		}
	}


    /// <summary>
    /// Reuses pooled items. If the pool is larger than the data, each index is filled, and at the
    /// last index the surplus items are closed; a pool of 10 with 3 items closes items 3 to 9.
    /// Indices past the pool get a new instance. Items must be filled in index order so the closing
    /// step runs.
    /// </summary>
    void _Inst(int dataCount, int index, string id, string name, string lastId, List<string> idList, bool single, Action<string, string> singleSelect = null, Action<List<string>> multiSelect = null)
    {
		int listCount = Ipad_SceneMenu.list.Count;
		if(listCount>dataCount)
		{
            Ipad_SceneMenu.list[index].InfoSet(id, name, lastId, idList, single, singleSelect, multiSelect);
			if(index == dataCount - 1)
			{
				for(int i = dataCount;i<listCount;i++)
				{
					Ipad_SceneMenu.list[i].Close();
				}
			}
		}
        else if (index < listCount)
        {
            Ipad_SceneMenu.list[index].InfoSet(id, name, lastId, idList, single, singleSelect, multiSelect);
        }
		else
		{
            _Inst().InfoSet(id, name, lastId, idList, single, singleSelect, multiSelect);
		}
    }
	
    Ipad_SceneMenu _Inst()
	{
		// The new item is parented under the grid with its scale reset, because reparenting can
		// change it.
		var obj = Instantiate(_prefab) as Ipad_SceneMenu;
		var tsf = obj.transform;
		tsf.parent = _parent;
		tsf.localScale = Vector3.one;
		return obj;
	}
	void _ItemSort()
	{
		_parent.GetComponent<UIGrid>().Reposition();
	}
	void _CloseAllMenuBtn()
	{
		_SetFg();
		for(int i = 0,max = Ipad_SceneMenu.list.Count;i<max;i++)
		{ 
			Ipad_SceneMenu.list[i].Close();
		}
	}

	void _SetFg()
	{
		_fg.height = 0;
	}
	void _SetFg(int count)
	{
		// Eight items per row, 84 units each plus 32. Nine items give 2 rows and a height of 200.
		int rowCount = Mathf.CeilToInt(count/8f);
		_fg.height =32 + rowCount * 84;
	}
	void _Open()
	{
		if(_isOpen)
		{
			return;
		}
		// The background is activated before the tweens start. _Close leaves it active, and
		// _FinishClose hides it only if the popup is still closed.
		_closeBg.gameObject.SetActive(true);
		_isOpen = true;
		_tween.Play(true);
		_closeBg.Play(true);
	}
	public void CloseLast()
	{
		// Calls Click on the last SceneClassification, if there is one.
		if(null != SceneClassification.last)
		{
			SceneClassification.last.Click();
		}
	}
	void _Close()
	{
		if(!_isOpen)
		{
			return;
		}
		_isOpen = false;
		
		_tween.Play(false);
		_closeBg.Play(false);
	}

	void _FinishClose()
	{
		if(!_isOpen)
		{
			_closeBg.gameObject.SetActive(false);
		}
	}
}
