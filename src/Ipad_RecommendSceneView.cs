/*
 * A pager showing up to five recommended cases for a style or a space. InstStyleList and
 * InstSpaceList fetch a case list, and _SetItem fills the fixed five Ipad_RecommendScene slots,
 * caps _dataCount at 5, keeps the first case's id and the style-or-space kind, then resets scroll
 * and text. The previous and next buttons move the SpringPanel 820 units per page, based on the
 * centered page's index, and turn the arrows off at the ends; UICenterOnChild's onCenter updates
 * the arrows after a drag. "Open more" switches to the design view and passes the remembered id
 * and name to the scene menu.
 */
using System.Collections.Generic;
using UnityEngine;

using com.sytelor;

public class Ipad_RecommendSceneView : MonoBehaviour {

	public static Ipad_RecommendSceneView instance;

	[SerializeField]
	private GameObject _back;
	[SerializeField]
	private GameObject _openMore;
	[SerializeField]
	private GameObject _toLast;
	[SerializeField]
	private GameObject _toNext;

	[SerializeField]
	private UILabel _title;
	[SerializeField]
	private UILabel _content;

	[SerializeField]
	private UIPanel _panel;
	[SerializeField]
	private UIScrollView _scroll;
	[SerializeField]
	private SpringPanel _springPanel;
	[SerializeField]
	private UICenterOnChild _centerChild;

	/// <summary>
	/// Number of pages shown, from 0 to 5; the last valid page index is _dataCount - 1.
	/// </summary>
	private int _dataCount;
	/// <summary>
	/// The first case's style_id or space_id, or "1" when the list is empty; _OnOpenMore passes it
	/// on.
	/// </summary>
	private string _curSpaceOrStyleId;
	private string _curSpaceOrStyleName;
	private bool _isStyle;

	/// <summary>
	/// Mirror the arrows' active state: next starts shown and previous hidden.
	/// </summary>
	private bool _isToNext = true;
	private bool _isToLast;
	
	[SerializeField]
	private Ipad_RecommendScene[] _sceneImageList;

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
		UIEventListener.Get(_back).onClick += _OnBack;
		UIEventListener.Get(_toLast).onClick += _OnToLast;
		UIEventListener.Get(_toNext).onClick += _OnToNext;
		UIEventListener.Get(_openMore).onClick += _OnOpenMore;

		_centerChild.onCenter += _CenterOn;
	}
	
	private void _OnBack(GameObject g)
	{
		Ipad_ViewManager.Show(Ipad_ViewName.CoverView);
		Ipad_ViewManager.Delete(Ipad_ViewName.RecommendSceneView);
	}

	private void _OnOpenMore(GameObject g)
	{
		Ipad_ViewManager.Show(Ipad_ViewName.DesignView);
		Ipad_ViewManager.Hide(Ipad_ViewName.RecommendSceneView);
		// If the main menu does not exist yet, the nav-guide flag is recorded and the menu is
		// shown before OnDesignUI is called.
		if (null == Ipad_MainMenuPanel.instance)
		{
			LoginInfo.RecordIsHiddenNavGuide(true);
			Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel);
		}
		Ipad_MainMenuPanel.instance.OnDesignUI();
		
		Ipad_ImageListType.instance.OnSingle();
		Ipad_DesignView.instance.RestAllFilter();
		if (_isStyle)
		{
			Ipad_SceneMenuPanel.instance.SetStyleSelect(_curSpaceOrStyleId, _curSpaceOrStyleName);
		}
		else
		{
			Ipad_SceneMenuPanel.instance.SetSpaceSelect(_curSpaceOrStyleId, _curSpaceOrStyleName);
		}
		
	}

	private void _OnToLast(GameObject g)
	{
		// Recenter first, so centeredObject is the page nearest the view. Example: centered on
		// page 2, index becomes 1 and the target x is -820; from page 1 the index is clamped to 0
		// and the previous arrow is hidden.
		_centerChild.Recenter();
		_ShowHideToNext(true);
		int index = _centerChild.centeredObject.GetComponent<Ipad_RecommendScene>().index;
		index--;
		if(index <= 0)
		{
			index = 0;
			_ShowHideToLast(false);
		}
		// Pages are 820 units apart, so page n is reached at x = -n * 820.
		_springPanel.target = new Vector3(-index * 820, 0f, 0f);
		_springPanel.enabled = true;
	}
	
	private void _OnToNext(GameObject g)
	{
		_centerChild.Recenter();
		_ShowHideToLast(true);

		
		int index = _centerChild.centeredObject.GetComponent<Ipad_RecommendScene>().index;
		index++;
		// Clamp at the last shown page, _dataCount - 1, and hide the forward arrow there.
		if(index >= _dataCount - 1)
		{
			index = _dataCount - 1;
			_ShowHideToNext(false);
		}
		// Example: with _dataCount 3 and page 1 centered, index 2 reaches the limit, the next
		// arrow hides and the target x is -1640.
		_springPanel.target = new Vector3(-index * 820, 0f, 0f);
		_springPanel.enabled = true;
	}
	
	private void _ShowHideToLast(bool isShow)
	{
		if (isShow == _isToLast)
		{
			return;
		}
		_isToLast = isShow;
		_toLast.SetActive(isShow);
	}

	private void _ShowHideToNext(bool isShow)
	{
		if (isShow == _isToNext)
		{
			return;
		}
		_isToNext = isShow;
		_toNext.SetActive(isShow);
	}
	
	/// <summary>
	/// Example with _dataCount 4: page 0 shows only next, page 3 shows only previous, and pages 1
	/// and 2 show both.
	/// </summary>
	private void _CenterOn(GameObject g)
	{
		int index = g.GetComponent<Ipad_RecommendScene>().index;
		if(index == 0)
		{
			_ShowHideToLast(false);
			_ShowHideToNext(true);
		} 
		else if(index >= _dataCount - 1)
		{
			_ShowHideToNext(false);
			_ShowHideToLast(true);
		}
		else 
		{
			_ShowHideToLast(true);
			_ShowHideToNext(true);
		}
		
	}


	public void InstStyleList(string id)
	{
		ModelManager.OnGetLibraryStyleCaseListById(AppConfig.IsLogined, id, list =>
		{
			_SetItem(list.case_list,list.title,list.description);
		});
	}

	private void _SetItem(List<StyleCaseListItem> list,string title,string describe)
	{
		_isStyle = true;
		// Example: 8 cases give _dataCount 5 and fill slots 0 to 4; 3 cases hide slots 3 and 4. A
		// null or empty list hides all slots, sets the id to "1" and closes Loading.
		_dataCount = null == list ? 0 : Mathf.Min(list.Count, 5);
		if (null == list || list.Count < 1)
		{
			_HideAllItem();
			_curSpaceOrStyleId = "1";
			Loading.Close();
			return;
		}
		_curSpaceOrStyleId = list[0].style_id;
		// The loop always runs five times, so _sceneImageList needs five entries.
		for (int i = 0; i < 5; i++)
		{
			if (i < list.Count)
			{
				_sceneImageList[i].Show();
				_sceneImageList[i].InfoSet(list[i]);
			}
			else
			{
				_sceneImageList[i].Hide();
			}
		}
		_SetInfo(title,describe);
		Loading.Close();
	}
	
	public void InstSpaceList(string id)
	{
		ModelManager.OnGetLibrarySpaceCaseListById(AppConfig.IsLogined, id, list =>
		{
			_SetItem(list.case_list,list.title,list.description);
		});
	}

	/// <summary>
	/// Same as the style overload except that _isStyle is false and the id comes from space_id.
	/// </summary>
	private void _SetItem(List<SpaceCaseListItem> list,string title,string describe)
	{
		_isStyle = false;
		_dataCount = null == list ? 0 : Mathf.Min(list.Count, 5);
		if (null == list || list.Count < 1)
		{
			_curSpaceOrStyleId = "1";
			_HideAllItem();
			Loading.Close();
			return;
		}
		_curSpaceOrStyleId = list[0].space_id;
		for (int i = 0; i < 5; i++)
		{
			if (i < list.Count)
			{
				_sceneImageList[i].Show();
				_sceneImageList[i].InfoSet(list[i]);
			}
			else
			{
				_sceneImageList[i].Hide();
			}
		}
		_SetInfo(title,describe);
		Loading.Close();
	}

	private void _HideAllItem()
	{
		for (int i = 0; i < 5; i++)
		{
			_sceneImageList[i].Hide();			
		}
	}
	
	/// <summary>
	/// Snaps back to the first page by resetting the scroll, clearing the clip offset and zeroing
	/// the local position before the texts are set.
	/// </summary>
	private void _SetInfo(string title,string describe)
	{
		_scroll.ResetPosition();
		_scroll.panel.clipOffset = Vector2.zero;
		_scroll.transform.localPosition = Vector3.zero;

		_title.text = title;
		_content.text = describe;
	}

	/// <summary>
	/// The name is kept only for _OnOpenMore to pass to the scene menu.
	/// </summary>
	public void SetCurFilterIdVsName(string n)
	{
		_curSpaceOrStyleName = n;
	}
}
