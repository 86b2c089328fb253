/*
 * Shows a still image during a scene change and fades it out. Open displays the texture at full
 * alpha with the tween stopped, and Close replays the alpha tween from its start. When the tween
 * finishes, the overlay is deactivated only if no new Open came in meanwhile.
 */
using UnityEngine;

public class Ipad_SceneTransition : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private GameObject _obj;
    [SerializeField]
    private TweenAlpha _tween;

    private bool _isOpen = false;

    void Start()
    {
        EventDelegate.Add(_tween.onFinished, _Finish);
    }

    public void Open(Texture2D tex)
    {
        Debug.Log("888888888 " + _isOpen);
        if (_isOpen)
            return;

        Debug.Log("打开");

        _isOpen = true;
        _tween.enabled = false;
        _obj.SetActive(true);
        _image.alpha = 1;
        _image.ResetAnchors();
        _image.mainTexture = tex;
    }

    public void Close()
    {
        if (!_isOpen)
            return;

        _isOpen = false;
        _tween.ResetToBeginning();
        _tween.Play(true);
    }

    void _Finish()
    {
        if (!_isOpen)
            _obj.SetActive(false);
    }
}
