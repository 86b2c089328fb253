/*
 * Fades a half-screen background in and out with one TweenAlpha, and destroys its own cached view
 * once a fade-out completes; the static instance lives from Awake to OnDestroy.
 */
using UnityEngine;

public class HalfBgPanel : MonoBehaviour
{
  public static HalfBgPanel instance;
  [SerializeField]
  TweenAlpha _tweenA;

  bool _isShow;

  void Awake()
  {
    instance = this;
  }

  void OnDestroy()
  {
    instance = null;
  }

  // Use this for initialization
  void Start()
  {
    EventDelegate.Add(_tweenA.onFinished, _Delete);
  }

  public void Show()
  {
    if (_isShow)
    {
      return;
    }
    _isShow = true;
    _tweenA.Play(true);
  }

  public void Hide()
  {
    if (!_isShow)
    {
      return;
    }
    _isShow = false;
    _tweenA.Play(false);
  }

  void _Delete()
  {
    // onFinished fires after both directions, so only a finished hide deletes the view.
    if (!_isShow)
    {
      Ipad_ViewManager.Delete(Ipad_ViewName.HalfBgPanel);
    }
  }
}
