/*
 * Covers the screen with a screenshot while scenes change. Open shows it at once at full alpha,
 * Close fades it with a TweenAlpha, and _Finish hides it when the fade ends. _isOpen makes
 * repeated Open or Close calls no-ops.
 */
using UnityEngine;
using com.sytelor;
using com.sytelor.panorama.utils;
using ixvorix.art;

public class SceneTransition : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private GameObject _obj;
    [SerializeField]
    private TweenAlpha _tween;

    /// <summary>
    /// 是否打开
    /// </summary>
    private bool _isOpen;

    void Start()
    {
        EventDelegate.Add(_tween.onFinished, _Finish);
    }


    /// <summary>
    /// 打开并设置截图
    /// </summary>
    /// <param name="tex"></param>
    public void Open(Texture2D tex)
    {
        Debug.Log("888888888 " + _isOpen);
        if (_isOpen) return;
        Debug.Log("打开");
        _isOpen = true;

        // The tween is disabled so a fade from an earlier Close stops and can't lower the alpha
        // set next.
        _tween.enabled = false;
        _obj.SetActive(true);
        _image.alpha = 1;
        _image.ResetAnchors();
        _image.mainTexture = tex;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        if (!_isOpen) return;
        _isOpen = false;

        _tween.ResetToBeginning();
        _tween.Play(true);
    }

    void _Finish()
    {
        // If the overlay was reopened before the fade finished, it stays visible.
        if (!_isOpen) _obj.SetActive(false);
    }
}
