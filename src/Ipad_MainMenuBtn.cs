/*
 * Radio-style menu button: selecting one restores the previous selection's colours and icon
 * through the shared static _last, then highlights itself; Click, Select and a tap also fire
 * clickEvent, while ClickUI only changes appearance.
 */
using UnityEngine;

public class Ipad_MainMenuBtn : MonoBehaviour
{
  public System.Action clickEvent;

  [SerializeField]
  UISprite _icon;
  [SerializeField]
  UILabel _name;

  [SerializeField]
  bool _changeIcon;
  [SerializeField]
  string _iconName1;
  [SerializeField]
  string _iconName2;

  public static Ipad_MainMenuBtn last { get { return _last; } }

  /// <summary>
  /// Static, so one selection is shared by every button of this type across all menus.
  /// </summary>
  [SerializeField]
  static Ipad_MainMenuBtn _last;

  void OnClick()
  {
    _Select();
  }

  public void Click()
  {
    _Select();
  }

  public void ClickUI()
  {
    _SelectUI();
  }

  public void Select()
  {
    _Select();
  }

  void _Select()
  {
    _SelectUI();

    if (null != clickEvent)
    {
      clickEvent();
    }
  }

  void _SelectUI()
  {
    if (_last != null)
    {
      _last._Rest();
    }
    _name.color = UIManager.Select;
    // With _changeIcon, the selected sprite is swapped in and tinted white so the sprite's own
    // colours show; otherwise the icon is tinted with the select colour.
    if (_changeIcon)
    {
      _icon.spriteName = _iconName2;
      _icon.color = Color.white;
    }
    else
    {
      _icon.color = UIManager.Select;
    }

    _last = this;
  }

  void _Rest()
  {
    _name.color = UIManager.Color47;
    _icon.color = UIManager.Color47;
    if (_changeIcon)
    {
      _icon.spriteName = _iconName1;
    }
  }
}
