/*
 * Shows a screenshot as a full-screen overlay and fades it out again. Show either captures the
 * screen itself or takes a given texture. Hide plays the alpha tween, and _Close, hooked to the
 * tween's end in Start, deactivates the overlay, drops the texture, frees unused assets and runs
 * the optional closeAction. _obj is assigned in Start, so Show and Close rely on Start having run.
 */
using System;
using com.sytelor;
using UnityEngine;

/// <summary>
/// 截屏
/// </summary>
public class ScreenSprint : MonoBehaviour
{
    public static ScreenSprint instance;

    #region 脚本参数

    public Action closeAction;

    private GameObject _obj;
    [SerializeField] private UITexture _image;
    [SerializeField] private TweenAlpha _tween;

    private bool _isShow; //正在显示

    #endregion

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
        _obj = gameObject;
        EventDelegate.Add(_tween.onFinished, _Close);
        _obj.SetActive(false);
    }







    /// <summary>
    /// 前端截屏
    /// </summary>
    public void Show(Action callBack)
    {

        _isShow = true;

        ScreenshotUtility.CaptureScreen((image) =>
        {
            _obj.SetActive(true);
            _image.alpha = 1;
            _image.mainTexture = image;

            // On iPad the texture is sized to the screen in pixels. Elsewhere, zero anchor offsets
            // stretch it over its anchor target.
            if (UIManager.isIpad)
            {
                _image.width = (int)UIManager.ScreenWidth;
                _image.height = (int)UIManager.ScreenHeight;
            }
            else
            {
                _image.leftAnchor.absolute = 0;
                _image.rightAnchor.absolute = 0;
                _image.topAnchor.absolute = 0;
                _image.bottomAnchor.absolute = 0;
                _image.ResetAnchors();
            }

            if (callBack != null)
            {
                callBack();
            }

        }, false);
    }


    /// <summary>
    /// 应用后端截屏
    /// </summary>
    public void Show(Texture2D image)
    {
        Debug.Log("------------------------");
        _isShow = true;
        _obj.SetActive(true);

        _image.alpha = 1;
        _image.mainTexture = image;
        _image.leftAnchor.absolute = 0;
        _image.rightAnchor.absolute = 0;
        _image.topAnchor.absolute = 0;
        _image.bottomAnchor.absolute = 0;
        _image.ResetAnchors();
    }


    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide(Action callBack)
    {
        _isShow = false;
        _tween.ResetToBeginning();
        // ResetToBeginning before Play restarts the fade from its first frame, even if an earlier
        // fade was still running.
        _tween.Play(true); //立即生效
        closeAction = callBack;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        _isShow = false;
        _tween.ResetToBeginning();
        _tween.Play(true); //立即生效
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Close()
    {
        // Hides at once, without the fade, without resetting the texture and without running
        // closeAction.
        _obj.SetActive(false);
    }


    private void _Close()
    {

        // Show may have been called again while the fade ran. In that case the overlay stays
        // visible and closeAction is kept.
        if (!_isShow)
        {
            _obj.SetActive(false);
            _image.mainTexture = UIManager.defauleGray;
            Resources.UnloadUnusedAssets();
            GC.Collect();

            if (closeAction != null)
            {
                // The callback is cleared before it runs, so it fires once, and a Hide(callBack)
                // made inside it is not wiped out.
                Action action = closeAction;
                closeAction = null;
                action();
            }
        }

    }


}
