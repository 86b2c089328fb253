/*
 * Slide-out main menu. Show activates the root and plays its position tween together with a fading
 * foreground; tapping the foreground hides the menu. The root is deactivated only after the hide
 * tween ends. Each menu button hides the menu and switches views through _ViewSwitch. _ViewSwitch
 * shows the new view, hides the one in _lastView and records it. Start may also show a navigation
 * hint after 0.12 seconds.
 */
using UnityEngine;
using System.Collections;
using com.sytelor;

public class Ipad_MainMenuPanel : MonoBehaviour
{
  public static Ipad_MainMenuPanel instance;
  [SerializeField]
  TweenPosition _tween;
  [SerializeField]
  TweenAlpha _fg;
  [SerializeField]
  GameObject _root;
  [SerializeField]
  Ipad_MainMenuBtn _cover;
  [SerializeField]
  Ipad_MainMenuBtn _product;
  [SerializeField]
  Ipad_MainMenuBtn _design;
  [SerializeField]
  Ipad_MainMenuBtn _orderCar;
  [SerializeField]
  Ipad_MainMenuBtn _my;

  bool _isShow;

  /// <summary>
  /// Starts as DesignView, which matches the design button highlighted in Start when nothing is
  /// selected yet.
  /// </summary>
  Ipad_ViewName _lastView = Ipad_ViewName.DesignView; // 上一个打开的视图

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
    _cover.clickEvent = _OnCover;
    _product.clickEvent = _OnProduct;
    _design.clickEvent = _OnDesign;
    _orderCar.clickEvent = _OnOrderCar;
    _my.clickEvent = _OnMy;
    EventDelegate.Add(_tween.onFinished, _OnClose);
    UIEventListener.Get(_fg.gameObject).onClick += delegate (GameObject g)
    {
      Hide();
    };

    // Only the appearance changes here, because the design view is taken as already open.
    if (Ipad_MainMenuBtn.last == null)
    {
      _design.ClickUI();
    }

    StartCoroutine(_ShowHint());
  }

  IEnumerator _ShowHint()
  {
    // When the guide is marked hidden, the coroutine waits one frame and ends without showing the
    // hint.
    if (LoginInfo.Read().IsHiddenNavGuide)
    {
      StopCoroutine("_ShowHint");
      yield return null;
      yield break;
    }
    yield return new WaitForSeconds(0.12f);
    Ipad_ViewManager.ShowHint(Ipad_ViewName.Prompt_MainMenu);
    StopCoroutine("_ShowHint");
  }

  public void Show()
  {
    if (_isShow)
    {
      return;
    }

    _root.SetActive( true );
    _isShow = true;
    _tween.Play(true);
    _fg.Play(true);
  }

  public void Hide()
  {
    if (!_isShow)
    {
      return;
    }

    _isShow = false;
    _tween.Play(false);
    _fg.Play(false);
  }

  void _OnClose()
  {
    // onFinished fires after show and hide alike, so the root is deactivated only after a hide.
    if (!_isShow)
    {
      _root.SetActive( false );
    }
  }

  void _OnCover()
  {
    Hide();
    _ViewSwitch(Ipad_ViewName.SceneCardCoverView);
  }

  void _OnProduct()
  {
    Hide();
    _ViewSwitch(Ipad_ViewName.ProductView);
    Ipad_Product.RefreshAllTag();
  }

  void _OnDesign()
  {
    Hide();
    _ViewSwitch(Ipad_ViewName.DesignView);
  }

  public void OnDesignUI()
  {
    _design.ClickUI();
    _lastView = Ipad_ViewName.DesignView;
  }

  void _OnOrderCar()
  {
    Hide();
    _ViewSwitch(Ipad_ViewName.CartView);
    Ipad_CartPanel.instance.OnOpen();
  }

  /// <summary>
  /// Unlike _OnMy, this does not hide the menu, and it highlights the my button without firing its
  /// clickEvent.
  /// </summary>
  public void OnMy()
  {
      _ViewSwitch(Ipad_ViewName.My);
      _my.ClickUI();
      Ipad_MyView.instance.SetUI();
      // With no sub-page chosen yet, the first is selected; otherwise the previously open sub-page
      // is restored.
      if (Ipad_MyViewBtn.last == null)
      {
          Ipad_MyView.instance.SelectFount();
      }
      else
      {
          Ipad_MyView.instance.ShowLastView();
      }
  }

  void _OnMy()
  {
    Hide();
    _ViewSwitch(Ipad_ViewName.My);
    Ipad_MyView.instance.SetUI();
    if (Ipad_MyViewBtn.last == null)
    {
      Ipad_MyView.instance.SelectFount();
    } else
    {
      Ipad_MyView.instance.ShowLastView();
    }
  }

  public void OnMyUI()
  {
    // Select fires clickEvent, which runs _OnMy, so the menu hides and the view switches before
    // _lastView is set again.
    _my.Select();
    _lastView = Ipad_ViewName.My;
  }

  /// <summary>
  /// 切换视图
  /// </summary>
  public void SwitchView(Ipad_ViewName view)
  {
    _ViewSwitch(view);
  }

  void _ViewSwitch(Ipad_ViewName view)
  {
    // Switching to the view already shown does nothing, and ClearChildView is not called either.
    if (view == _lastView)
    {
      return;
    }
    // When leaving the My view, its open sub-view is hidden first.
    if (_lastView == Ipad_ViewName.My)
    {
      Ipad_MyView.instance.HideLastView();
    }

    // The new view is shown before the old one is hidden.
    Ipad_ViewManager.Show(view, 1);
    Ipad_ViewManager.Hide(_lastView);
    _lastView = view;

    if (Ipad_MyView.instance != null)
    {
      Ipad_MyView.instance.ClearChildView();
    }
  }
}
