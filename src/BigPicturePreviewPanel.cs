/*
 * Shows a picture full screen after it flies out from a source widget, grows it to the screen
 * limit, and shrinks it back when closed. InitPicture copies the source widget's texture and size,
 * puts the tweened texture at the source's spot, and plays a position tween to zero while the
 * background fades in. LoadBigPicture then swaps in the full image and picks a width- or
 * height-driven step delegate, which Update runs each frame while _startZoom is set; when the
 * limit is reached PictureZoom is enabled for pinch and double-tap. A single tap reverses the
 * tween, fades the background, and hands Update to _ZoomOut. _Close, hooked to the tween's finish,
 * then deletes the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigPicturePreviewPanel : MonoBehaviour
{
    public static BigPicturePreviewPanel _instance;
    #region ---- 成员 ----

    [SerializeField]
    private Transform _mTexParent;         // 原图片_父物体
    /// <summary>
    /// When the serialized parent is missing this falls back to this component's own transform and
    /// caches it, so the warning is logged once.
    /// </summary>
    private Transform _texParent { get { if (null == _mTexParent) { _mTexParent = transform; Debug.Log("图片父物体丢失，会导致图片位置不正确"); } return _mTexParent; } }
    private UIPanel _mPanel;        // 原图片_父物体_UIPanel
    private UIPanel _panel { get { if (null == _mPanel) { _mPanel = _texParent.GetComponent<UIPanel>(); } return _mPanel; } set { _mPanel = value; } }

    [HeaderAttribute("最大尺寸")]
    [SerializeField]
    private int _maxWidth = 1920;           // 最大宽度
    [SerializeField]
    private int _maxHeight = 1080;          // 最大高度

    [SerializeField]
    private UITexture _tex;                 // 图片_uitexture
    [SerializeField]
    private TweenPosition _mTweenPos;       // 图片_位置
    private Transform _mTweenPosTrans;      // 图片_位置_transform
    [SerializeField]
    private PictureZoom _pictureZoom;       // 图片_放大缩小

    [HeaderAttribute("背景")]
    [SerializeField]
    private UISprite _bg;                   // 背景_uisprite
    [SerializeField]
    private TweenAlpha _bgAlpha;            // 背景透明渐变

    /// <summary>
    /// _initWidth and _initHeight start at the source size and grow during zoom-in as step
    /// counters, while the two original fields keep the size that _ZoomOut returns to.
    /// </summary>
    private int _initWidth;                 // 当前宽度
    private int _initHeight;                // 当前高度
    private int _OriginalWidth;             // 初始宽度
    private int _originalHeight;            // 初始高度
   
    private bool _startZoom = false;         // 线性缩放开始
    private System.Action _zoomDel;

    [HeaderAttribute("缩放系数")]
    [SerializeField]
    private int _zoomValue = 10;            // 缩放系数
    private float _mRatio;
    private int _ZoomMax;                   // 缩放最大值

    private float _currentRatio = 1;        // 当前比例

    private float _time;
    private bool _isDouble;

    private bool _isClose;
    private bool _isOpenBg;

    public System.Action _closeDel;

    public UISprite _background { get { return _bg; } set { _bg = value; } }
    /// <summary>
    /// Write-only; it sets the alpha the background fades to and is ignored when no TweenAlpha is
    /// assigned.
    /// </summary>
    public float _bgAlphaTo { set { if (null != _bgAlpha) { _bgAlpha.to = value; } } }
    #endregion ---- 成员 ----

    void Awake()
    {
        _instance = this;
    }
    void OnDestroy()
    {
        _instance = null;
    }
    void Start()
    {
        // 背景点击关闭
        UIEventListener.Get(_bg.gameObject).onClick +=(GameObject g)=>{ _CloseBigPicture(); };
        // Taps on the background and on the picture both go through _CloseBigPicture, which tells
        // a single tap from a double tap.
        UIEventListener.Get(_tex.gameObject).onClick += (GameObject g) => { _CloseBigPicture(); };
        // 只需监听位置就行了
        EventDelegate.Add(_tweenPos.onFinished, _Close);
    }

    /// <summary>
    /// 初始化只预览图片
    /// </summary>
    /// <param name="tex">具有相同aspectratio的原图。限定了要显示的图片（坐标位置，和显示比例）</param>
    /// <param name="isPortrait">图片显示的方向，竖屏fullscreen</param>
    public void InitPicture(UIWidget tex, bool isPortrait)
    {
        _bg.ResetAnchors();
        // 设置最大值
        if (isPortrait)
        {
            // In portrait the screen size is scaled by UIManager.ScreenWidthRadio, while in
            // landscape the screen's height and width are swapped into max width and height.
            _maxWidth = (int)(UIManager.ScreenWidth / UIManager.ScreenWidthRadio);
            _maxHeight = (int)(UIManager.ScreenHeight / UIManager.ScreenWidthRadio);
        }  // 竖版
        else
        {
            _maxWidth = (int)UIManager.ScreenHeight;
            _maxHeight = (int)UIManager.ScreenWidth;
        }    // 横版

        // 图片放大和缩小的尺寸
        _pictureZoom.panelRegion = new Vector2(_maxWidth, _maxHeight);

        // 播放缩放动画的时候图片还是会超过原来的图片，小于现在图片的时候才会关闭
         _tweenPos.enabled = false;

        #region -- 图片缩放初始参数 --
        // 记录初始高宽
        _initWidth = tex.width;
        _OriginalWidth = tex.width;
        _initHeight = tex.height;
        _originalHeight = tex.height;

        /*
        原本这里是保证有相同的坐标系：因为这里的宽度是相对于_texParent的宽度的。最后需要做的是保证tex一定是0，0根据keepAspectRatio *保证了parent和tex有相同的比例。
        * 如果不保证tex.height和parent.height相同，那么tex会在panel里面被上下裁剪，因为panel设置了clip
          当keepAspectRatio = AspectRatioSource.Free时，parent的height和tex的height，是对应的。
        * 设置tex.width导致会改变它的高度    这一行最后的高度不是tex原来的高度。
            但是由于比例不变和位置（都是0，0）相同，所以通过调整前要保存一份原高度并让keepAspectRatio=Free（它的高度就能变为调整后的高度）这样就能使得裁剪正常的显示了。
            这里还有一个位置的要求，就是parent和tex的初始位置要相同（这样最后在保证tex位置为0，0时，parent也是0，0）
        */
        _tex.keepAspectRatio = UIWidget.AspectRatioSource.Free;

        // 保证图片不变满width调整
        _tex.mainTexture = tex.mainTexture;
        // Both sides are set while the aspect is Free so they take the source values exactly;
        // switching to BasedOnWidth afterwards makes every later width change drive the height.
        _tex.width = _initWidth;
        _tex.height = _initHeight;
        _tex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

        // clip和位置初始化
        _panel.clipOffset = Vector2.zero;
        // Clip offset and parent position start at zero so the tween's target of zero is the
        // centred, finished state.
        _texParent.transform.localPosition = Vector3.zero;
        #endregion

        // 设置初始状态，0，0是预览完成的状态  这里指的tex和parent之间的位置坐标系都是相同的
        Vector3 startPos = _texParent.InverseTransformPoint(tex.transform.position);
        // The start position is the source widget's world position converted into the parent's
        // space, so the picture appears to lift off from where it was shown.
        _tweenPosTrans.localPosition = startPos;

        // 将初始化动画压到下一帧，不然的话会读不到tweenposition的form值，然后图片就会过去。。
        _TweenPosPlay(startPos);
        _OpenBg();
    }
    /// <summary>
    /// Stores the from and to values now and, per the comment above, plays the tween 0.04 s later.
    /// </summary>
    private void _TweenPosPlay(Vector3 startPos)
    {
        _tweenPos.from = startPos;
        _tweenPos.to = Vector3.zero;
        Invoke("_TweenPosPlay", 0.04f);
    }
    private void _TweenPosPlay()
    {
        _tweenPos.Play(true);
    }

    void Update()
    {
        // Update does nothing unless a zoom is running; _zoomDel is set by _GetBigPictureRatio for
        // zoom-in and by _InvokeClose for zoom-out.
        if (!_startZoom) { return; }
        if (null != _zoomDel) { _zoomDel(); }
    }

    /// <summary>
    /// Expects InitPicture to have run first, since the zoom steps start from the sizes it
    /// recorded.
    /// </summary>
    public void LoadBigPicture(Texture2D image)
    {
        _tex.mainTexture = image;
        _GetBigPictureRatio(image);
        _startZoom = true;
    }

    /// <summary>
    /// Computed from the max sizes current at the first read and cached afterwards.
    /// </summary>
    private float _ratio { get { if (_mRatio == 0) { _mRatio = (float)_maxWidth / (float)_maxHeight; } return _mRatio; } }
    private void _GetBigPictureRatio(Texture2D tex)
    {
        int width = tex.width;
        int height = tex.height;
        // 根据屏幕宽度，高度来确定线性缩放的增加值
        _currentRatio = (float)width / (float)height;
        // With a 1080 by 1920 limit, _ratio is 0.5625; a 1600 by 900 image (1.78) grows on width
        // toward 1080, and from a 300-pixel start the step is (1080 - 300) / 10 = 78 pixels a
        // frame, about ten frames. A 500 by 1000 image (0.5) grows on height instead.
        if (_currentRatio >= _ratio)
        {
            _ZoomMax = _maxWidth;
            _zoomValue = (_ZoomMax - _initWidth) / 10;
            // If the source is already within 10 pixels of the limit or above it, integer division
            // gives zero or less, so a step of 10 is used and the first frame reaches the limit.
            _zoomValue = _zoomValue <= 0 ? 10 : _zoomValue;
            _zoomDel = _ZoomInOnWidth;
        }
        else
        {
            _ZoomMax = _maxHeight;
            _zoomValue = (_ZoomMax - _initHeight) / 10;
            _zoomValue = _zoomValue <= 0 ? 10 : _zoomValue;
            _zoomDel = _ZoomInOnHeight;
        }
    }

    // 当图片为码时，宽度超过了手机屏幕的 _maxWidth
    private void _ZoomInOnWidth()
    {
        _initWidth += _zoomValue;
        _tex.width = _initWidth;
        if (_initWidth >= _ZoomMax)
        {
            // Clamps to the limit, stops Update, and only then lets PictureZoom take over pinch
            // input.
            _tex.width = _ZoomMax;
            _startZoom = false;
            _AwakeZoomPicture();
        }
    }

    // 当图片为景，高度超过了手机屏幕的 _maxHeight
    private void _ZoomInOnHeight()
    {
        _initHeight += _zoomValue;
        // Only width is set; BasedOnWidth derives the height. For example, a tracked height of
        // 1000 with ratio 0.5 gives a width of 500.
        _tex.width = (int)(_initHeight * _currentRatio);
        if (_initHeight >= _ZoomMax)
        {
            _tex.width = (int)(_ZoomMax * _currentRatio);
            _startZoom = false;
            _AwakeZoomPicture();
        }
    }

    // 关闭图片预览
    private void _CloseBigPicture()
    {
        // 单击再invoke，双击invoke会被停止

        if (Input.touchCount != 1) { return; }
        // A second tap within 0.3 s of the last recorded tap zooms through PictureZoom and sets
        // _isDouble so the close queued by the first tap is skipped; this tap does not update
        // _time.
        if (Time.realtimeSinceStartup - _time <= 0.3f)
        {
            _pictureZoom.ZoomInDouble();
            _isDouble = true;
            return;
        }

        _time = Time.realtimeSinceStartup;
        // The close waits 0.34 s, just past the double-tap window, so a second tap can cancel it.
        Invoke("_InvokeClose", 0.34f);
    }

    // 关闭状态

    private void _InvokeClose()
    {
        // Consumes the flag that a double tap set during the wait.
        if (_isDouble) { _isDouble = false; return; }

        // Restarts Update, which now runs _ZoomOut, and sets _isClose so the tween's finish
        // callback deletes the view.
        _startZoom = true;
        _isClose = true;
        _panel.clipOffset = Vector2.zero;
        _texParent.transform.localPosition = Vector3.zero;
        // 关闭时为了保证位置的移动比大小的变化快一点，可以隔一定时间做位置的移动
        _tweenPos.to = _tweenPosTrans.localPosition;
        // Setting to to the current position and playing backwards moves the picture from where it
        // sits back to the source position recorded in from.
        _tweenPos.Play(false);

        _CloseBg();

        // 关闭时无法修改宽度（无法设置局部变量的值），只能通过计数器来实现逐渐缩小了。
        _zoomDel = _ZoomOut;
        // PictureZoom is disabled so pinches cannot change the width while it shrinks.
        _DisabelZoomPicture();

        if (null != _closeDel) { _closeDel(); }
        // 清理调用磁盘文件时所占的内存
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void _ZoomOut()
    {
        // Each frame takes _zoomValue off the height and that times the image ratio off the width;
        // once the height is at or below the original, both snap back to the original size and the
        // delegate is cleared so Update idles.
        _tex.width -= (int)(_zoomValue * _currentRatio);
        _tex.height -= _zoomValue;

        if (_tex.height <= _originalHeight)
        {
            _tex.width = _OriginalWidth;
            _tex.height = _originalHeight;
            _startZoom = false;
            _zoomDel = null;
         }
    }

    // 关闭管理
    private void _Close()
    {
        // _Close also fires when the opening tween finishes; the flag makes it act only after a
        // close has started.
        if (!_isClose) { return; }
        _tex.mainTexture = UIManager.defauleGray;
        _isClose = false;
        if (UIManager.isIpad)
        {
            Ipad_ViewManager.Delete(Ipad_ViewName.BigPicturePreview);
        }
        else
        {
            ViewManager.Delete(ViewName.BigPicturePreview);
        }
    }
    // 打开背景，关闭背景
    private void _OpenBg()
    {
        // The flags keep repeated opens or closes from replaying the fade.
        if (_isOpenBg) { return; }
        _isOpenBg = true;
        _bgAlpha.Play(true);
    }

    private void _CloseBg()
    {
        if (!_isOpenBg) { return; }
        _isOpenBg = false;
        _bgAlpha.Play(false);
    }

    private void _AwakeZoomPicture()
    {
        if (null != _pictureZoom) { _pictureZoom.enabled = true; }
    }
    private void _DisabelZoomPicture()
    {
        if (null != _pictureZoom) { _pictureZoom.enabled = false; }
    }

    private Transform _tweenPosTrans { get { if (null == _mTweenPosTrans) { _mTweenPosTrans = _tweenPos.transform; } return _mTweenPosTrans; } }
    /// <summary>
    /// Falls back to the TweenPosition on the picture itself when none is assigned.
    /// </summary>
    private TweenPosition _tweenPos { get { if (null == _mTweenPos) { _mTweenPos = _tex.GetComponent<TweenPosition>(); } return _mTweenPos; } }
}
