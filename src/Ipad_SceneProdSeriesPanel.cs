/*
 * Fills a grid with category entries for the current series id, fetched through
 * ModelManager.OnGetGoodsCategory, reusing entries already created before instantiating new ones.
 * Clicking an entry sets the product panel's category and opens the breadcrumb level matching the
 * entry's index. When the category has children, the click also assigns seriesId, which reloads
 * the grid with those children. Show and Hide play the tweens forward or backward, and the root is
 * deactivated only when the position tween finishes while the panel is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class Ipad_SceneProdSeriesPanel : MonoBehaviour {
	
	public static Ipad_SceneProdSeriesPanel instance;//实例化自己
	
	[SerializeField]
	private Ipad_SceneProdSeries _prefab;//预置
	
	[SerializeField]
	private Transform _parent;//父节点
	
	[SerializeField]
	private UIGrid _grid;
	
	[Header("显示隐藏面板")]
	[SerializeField]
	private TweenAlpha _tweenA;
	
	[SerializeField]
	private TweenScale _tweenS;
	
	[SerializeField]
	private TweenPosition _tweenPos;
	
	[SerializeField]
	private TweenAlpha _bgTween;
	
	[SerializeField]
	private GameObject _root;

	private bool _isShow = false;

	private string _mSeriesId = "0";//要加载的系列ID	
	
	private List<Ipad_SceneProdSeries> _seriesItems = new List<Ipad_SceneProdSeries>();
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	/// <summary>
	/// Every assignment triggers a reload, even when the value is unchanged.
	/// </summary>
	public string seriesId
	{
		get{return _mSeriesId;}
		set{
			_mSeriesId = value;
			_InitSeries();
		}
	}

	void Start()
	{
		_AddEvent();
	}
	
	/// <summary>
	/// bundle加载完成后调用
	/// </summary>
	public void InitSeries()
	{
		_InitSeries();
	}

	/// <summary>
	/// 系列发生变化后调用
	/// </summary>	
	public void Refresh()
	{
		_InitSeries();
	}

	void _InitSeries()
	{
		ModelManager.OnGetGoodsCategory(AppConfig.IsLogined, (list)=>{
			// The child count of _parent is used as the number of entries in _seriesItems, which
			// only _Inst adds to. With 5 existing entries, a list of 3 refills the first 3 and
			// hides entries 3 and 4. A list of 7 refills all 5 and instantiates 2 more.
			int old_c = _parent.childCount;
			int new_c = (null == list) ? 0 : list.Count;
			
			if(old_c > new_c)
			{
				for(int i = 0; i < new_c; i++)
				{
					_seriesItems[i].Show();
					_seriesItems[i].InfoSet(list[i]);
					_seriesItems[i].clickEvent = _ClickEvent;
				}
				
				for(int i = new_c; i < old_c; i++)
				{
					_seriesItems[i].Hide();
				}
			}
			else
			{
				for(int i = 0; i < new_c; i++)
				{
					if(i < old_c)
					{
						_seriesItems[i].Show();
						_seriesItems[i].InfoSet(list[i]);
					}
					else
					{
						// New entries get clickEvent inside _Inst, while reused entries in this
						// branch keep the handler they already have.
						_Inst().InfoSet(list[i]);
					}
				}
			}
			
            _parent.GetComponent<UIGrid>().Reposition();
		}, _mSeriesId, false);
	}
	
	Ipad_SceneProdSeries _Inst()
	{
		var sp = Instantiate(_prefab);
		var go = sp.transform;
		go.parent = _parent;
		go.localScale = Vector3.one;
		sp.clickEvent = _ClickEvent;
		_seriesItems.Add(sp);
		return sp;
	}

	void _ClickEvent(string id, string name, bool hasChild, int index, string pid)
	{
		Ipad_SceneProdPanel.instance.categoryId = id;
        // Index 1 opens the first level and index 2 the second; any other value, including 0,
        // opens the third.
        if (index == 1)
        {
            Ipad_SceneProdRecodeCurSeries.instance.OpenFirst(name, pid);
        }
        else if (index == 2)
        {
            Ipad_SceneProdRecodeCurSeries.instance.OpenSecond(name, pid);
        }
        else
        {
            Ipad_SceneProdRecodeCurSeries.instance.OpenThird(name, pid);
        }

		// A leaf category updates only the category and the breadcrumb, leaving the grid as it is.
		if(false == hasChild)
		{
			return;	
		}
		
		seriesId = id;
	}
	
	//显示
	public void Show()
	{
		_isShow = true;
		_root.SetActive(true);
		_tweenA.Play(true);
		_tweenS.Play(true);
		_tweenPos.Play(true);
		_bgTween.Play(true);
	}
	//隐藏
	public void Hide()
	{
		_isShow = false;
		_tweenA.Play(false);
		_tweenS.Play(false);
		_tweenPos.Play(false);
		_bgTween.Play(false);
	}
	
	/// <summary>
	/// 添加回调
	/// </summary>
	void _AddEvent()
	{
		EventDelegate.Add(_tweenPos.onFinished, _Close);
		// Clicking the background hides the panel.
		UIEventListener.Get(_bgTween.gameObject).onClick += _OnClose;
	}
	
	/// <summary>
	/// 隐藏面板
	/// </summary>
	void _Close()
	{
		// This runs each time the position tween finishes in either direction, and the check
		// leaves the root active after the show tween.
		if(false == _isShow)
		{
			_root.SetActive(false);
		}
	}
	
	void _OnClose(GameObject g)
	{
		Hide();
	}
}
