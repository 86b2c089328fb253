/*
 * Main cover screen with style and space tabs. Each tab click resets the scroll view to its origin
 * and requests the library image list. The callback fills a fixed pool of Ipad_Cover tiles and
 * hides the tiles beyond the list length. Start wires the tab events before clicking the style
 * tab, so the style list loads at once.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class Ipad_Main : MonoBehaviour
{
  [SerializeField]
  UIScrollView _scroll;
  [SerializeField]
  Ipad_Cover[] _imageList;

  [SerializeField]
  Ipad_CoverType _style;
  [SerializeField]
  Ipad_CoverType _space;

  [Header("打开左侧菜单")]
  [SerializeField]
  GameObject _openMenu;

  void Start()
  {
    _AddEvent();
    // Click invokes clickEvent, so this must follow _AddEvent or nothing would load.
    _style.Click();

    UIEventListener.Get(_openMenu).onClick += _OnOpenMenu;
  }

  /// <summary>
  /// 初始化风格列表
  /// </summary>
  void _InitStyleList()
  {
    ModelManager.OnGetLibraryImageList(true, delegate (List<ImageListItem> list)
    {
      _GetIngo(list, true);
    }, false);
  }

  /// <summary>
  /// 初始化空间列表
  /// </summary>
  void _InitSpaceList()
  {
    ModelManager.OnGetLibraryImageList(false, delegate (List<ImageListItem> list)
     {
       _GetIngo(list, false);
     }, false);
  }

  void _GetIngo(List<ImageListItem> list, bool isStyle)
  {
    // Visibility is set before the data is filled, so only tiles that receive an item stay shown.
    _SetImageListItemNum(list.Count);
    for (int i = 0; i < list.Count; i++)
    {
      _imageList[i].InfoSet(list[i], isStyle);
    }
  }

  void _RestImageListPos()
  {
    // Scroll state, clip offset and transform are all cleared so a newly loaded list starts at its
    // first tile.
    _scroll.ResetPosition();
    _scroll.panel.clipOffset = Vector2.zero;
    _scroll.transform.localPosition = Vector3.zero;
  }

  void _SetImageListItemNum(int num)
  {
    // With 5 tiles and 3 items, tiles 0 to 2 are shown and tiles 3 and 4 are hidden.
    for (int i = 0, imax = _imageList.Length; i < imax; i++)
    {
      if (i < num)
      {
        _imageList[i].ShowHide(true);
      }
      else
      {
        _imageList[i].ShowHide(false);
      }
    }
  }

  void _AddEvent()
  {
    _style.clickEvent = _InstStyle;
    _space.clickEvent = _InstSpace;
  }

  void _InstStyle()
  {
    _RestImageListPos();
    _InitStyleList();
  }

  void _InstSpace()
  {
    _RestImageListPos();
    _InitSpaceList();
  }

  void _OnOpenMenu(GameObject g)
  {
    Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel);
    Ipad_MainMenuPanel.instance.Show();
  }
}
