/*
 * Generic show and hide. Each assigned position, scale, alpha and foreground tween plays forward
 * to show and in reverse to hide. The root is activated before a show. It is deactivated once the
 * hide finishes.
 */
using UnityEngine;

/// <summary>
/// 展示隐藏
/// </summary>
public class Ipad_ShowHideTween : MonoBehaviour
{
  [SerializeField]
  TweenPosition _tweenPos;
  [SerializeField]
  TweenScale _tweenS;
  [SerializeField]
  TweenAlpha _tweenA;
  [SerializeField]
  GameObject _root;
  [SerializeField]
  TweenAlpha _fgTween;
  bool _isShow;


  void Start()
  {
    // The close handler goes on one tween only, chosen in the order alpha, scale, position. That
    // tween's duration decides when the root is turned off, and the foreground tween never
    // triggers it.
    if (_tweenA != null)
    {
      EventDelegate.Add(_tweenA.onFinished, _Close);
    }
    else if (_tweenS != null)
    {
      EventDelegate.Add(_tweenS.onFinished, _Close);
    }
    else if (_tweenPos != null)
    {
      EventDelegate.Add(_tweenPos.onFinished, _Close);
    }
  }

  public void Show()
  {
    // Repeated Show or Hide calls in the same state are ignored, so tweens are not restarted.
    if (_isShow)
    {
      return;
    }

    if (_root != null)
    {
      _root.SetActive(true);
    }
    _isShow = true;
    _TweenPlay();
  }

  public void Hide()
  {
    if (!_isShow)
    {
      return;
    }
    _isShow = false;
    _TweenPlay();
  }

  void _TweenPlay()
  {
    if (null != _tweenPos)
    {
      _tweenPos.Play(_isShow);
    }
    if (null != _tweenS)
    {
      _tweenS.Play(_isShow);
    }
    if (_tweenA != null)
    {
      _tweenA.Play(_isShow);
    }
    if (_fgTween != null)
    {
      _fgTween.Play(_isShow);
    }
  }

  void _Close()
  {
    if (!_isShow && _root != null)
    {
      _root.SetActive(false);
    }
  }

}
