/*
 * Pops up a picture with confirm and cancel buttons. OnOpen records the source transform and the
 * confirm action, plays alpha, scale and position tweens from that transform, and fits the texture
 * inside a square the size of the widget's larger side. Either button fades the pop-up out through
 * _Close. Button listeners are attached only on the first OnOpen.
 */
using UnityEngine;
using System;

public class Ipad_ShareQRCode : MonoBehaviour {

    [SerializeField] UITexture _image;

    [SerializeField] GameObject _cancel;
    [SerializeField] GameObject _sure;

    [SerializeField] TweenAlpha _tweenA;
    [SerializeField] TweenScale _tweenS;
    [SerializeField] TweenPosition _tweenPos;

    Transform _startPos;
    Action _confirmAction;

    bool _isOpen;
    bool _isStart = true;

    public void OnOpen(Texture2D tex, Action confirm, Action cancel, Transform trans = null)
    {
        _startPos = trans;
        _confirmAction = confirm;

        _Open();


        if (tex != null)
        {
            _image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            _image.mainTexture = tex;

            // w is taken before MakePixelPerfect resizes the widget. Example: a 300×200 widget
            // gives w 300, and a 600×900 texture becomes 300×450, which is too tall, so it ends at
            // 200×300.
            int w = (_image.width >= _image.height ? _image.width : _image.height);
            _image.MakePixelPerfect();

            _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _image.width = w;
            // 保证不会超出背景
            if (_image.height > w)
            {
                _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _image.height = w;
            }
        }

        // Listeners attach once. The sure handler reads _confirmAction when clicked, so a later
        // confirm is used, but only if the first one was non-null; cancel stays the one from the
        // first call.
        if (_isStart)
        {
            UIEventListener.Get(_sure).onClick += _Close;
            UIEventListener.Get(_cancel).onClick += _Close;

            if (null != _confirmAction)
            {
                UIEventListener.Get(_sure).onClick += delegate (GameObject g) {
                    _confirmAction();
                };
            }

            if (null != cancel)
            {
                UIEventListener.Get(_cancel).onClick += delegate (GameObject g) {
                    cancel();
                };
            }

            _isStart = false;
        }
    }

    void _Destroy()
    {
        if (_isOpen)
            return;
        // Destroy is deferred to the end of the frame, so the texture reset and asset unload below
        // still run.
        Destroy(gameObject);
        _image.mainTexture = UIManager.defauleGray;
        Resources.UnloadUnusedAssets();
    }

    void _Open()
    {
        if (_isOpen)
        {
            return;
        }
        _isOpen = true;

        _tweenA.Play(true);
        _tweenS.Play(true);

        Vector3 targetPos = Vector3.zero;
        if (null != _startPos)
        {
            // Start point in the parent's local space, taken from the source transform's world
            // position.
            targetPos = transform.parent.InverseTransformPoint(_startPos.position);
        }

        // Moved to the start point at once, matching the tween's from value.
        transform.localPosition = targetPos;

        _tweenPos.from = targetPos;
        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
    }

    void _Close(GameObject g)
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tweenA.Play(false);
    }
}
