/*
 * Lets the user pinch, double-tap and drag the preview image inside a clipped scroll view. Each
 * Update, a non-zero pinch scale from TouchManager, multiplied by _Constant, is added to the
 * texture width; SizeRange clamps it between MinWidth and _MaxWidth, and MoveAxle picks the scroll
 * direction by which axes overflow the panel region. Adapt then pulls the panel back so no gap
 * shows past the image edge. Panel position and clip offset are moved together with opposite
 * signs.
 */
using UnityEngine;
using com.sytelor;

public class PictureZoom : MonoBehaviour
{
    [SerializeField]
    private UITexture _MainTex;
    [SerializeField]
    private UIScrollView _ScrollView;
    [SerializeField]
    // 显示的范围
    private Vector2 _PanelRegion;
    private UIPanel _Panel;

    private SpringPanel _SpringPanel;       // 弹簧效果, 在拖动的时候回有弹簧效果，放大缩小的时候要弹簧效果
    // 图片的宽度缩放参数
    private static int _MaxWidth = 3000;
    /// <summary>
    /// _MinWidth is settled lazily by the MinWidth getter; _MaxWidth is static and starts at 3000.
    /// </summary>
    private int _MinWidth;
    private int _Constant = 300;
    /// <summary>
    /// Set again in OnEnable, so the next MinWidth read captures a fresh value.
    /// </summary>
    private bool _isStart = true;           // 防止初始化文件时保存当前值
    private int _startWidth = 1080;

    public Vector2 panelRegion
    {
        set
        {
            _PanelRegion = value;
            // The clip region is resized at once as well as kept for Start and MoveAxle.
            _ScrollView.panel.baseClipRegion = new Vector4(0, 0, value.x, value.y);
        }
    }
    public int MinWidth
    {
        get
        {
            // On the first read after enabling, the minimum is the texture's width capped at 1080
            // and floored at 100; a 2048-wide texture gives 1080, a 64-wide one gives 100.
            if (_isStart)
            {
                var w = _MainTex.mainTexture.width;
                if (w > 1080)
                {
                    w = 1080;
                }
                _MinWidth = w;
                _isStart = false;
            }
            if (_MinWidth < 100)
            {
                _MinWidth = 100;
            }
            return _MinWidth;
        }
        set
        {
            // 只调用一次，保存初始值
            if (_isStart)
            {
                _MinWidth = _MainTex.width;
            }
            // 后面赋值的话会覆盖掉初始值
            if (_MinWidth < 100)
            {
                _MinWidth = 100;
            }
            _MinWidth = value;
            // _MaxWidth follows as ten times the assigned value, so 300 gives 3000.
            _MaxWidth = _MinWidth * 10;
        }
    }

    void OnEnable()
    {
        _isStart = true;
    }
    void OnDisable()
    {
        _isStart = false;
    }

    // Use this for initialization
    void Start()
    {
        // 保证图片不变形
        _MainTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        _Panel = _ScrollView.panel;
        _Panel.baseClipRegion = new Vector4(0, 0, _PanelRegion.x, _PanelRegion.y);
        _SpringPanel = _ScrollView.GetComponent<SpringPanel>();
        // The width at Start is the reference size for double-tap zoom.
        _startWidth = _MainTex.width;

    }

    // Update is called once per frame
    void Update()
    {
        ZoomImage();
    }

    // 通过双指缩放图片，直接赋值加上偏移量是有问题的，所以需要双指捏合时给出_Constant
    private void ZoomImage()
    {
        if (!TouchManager.HasScale) { return; }

        float pinch = 0;
        pinch = TouchManager.PinchScale;
        if (pinch == 0) { return; }
        // 判断图片大小来限定缩放的值
        SetImageSize((int)(pinch * _Constant));
    }

    // 双击缩放
    public void ZoomInDouble()
    {
        // 原始图片大小位置，缩放移动；缩放图片大小，返回原大小位置；
        if (_MainTex.width - 10 <= _startWidth && _MainTex.width + 10 >= _startWidth)
        {
            // A width within 10 pixels of the start width doubles it, for example 1080 to 2160;
            // any other width returns to the start width and recentres the panel. This path skips
            // the SizeRange clamp.
            _MainTex.width = _startWidth * 2;
        }
        else
        {
            _MainTex.width = _startWidth;
            _Panel.clipOffset = Vector2.zero;
            _Panel.transform.localPosition = Vector3.zero;
        }
    }

    private void SetImageSize(int sizeNum)
    {
        // 保证图片不变形
        _MainTex.width += sizeNum;
        // 获取图片大小判断时候需要SpringPanel
        SizeRange();
        // Read after the clamp; the height follows the width through the BasedOnWidth aspect set
        // in Start.
        int width = _MainTex.width;
        int height = _MainTex.height;
        // 通过加速缩放图片，做偏移量
        float locx = _Panel.transform.localPosition.x;
        float locy = _Panel.transform.localPosition.y;
        MoveAxle(width, height, locx, locy);
    }

    // 判断began的最大最小值
    private void SizeRange()
    {
        int width = _MainTex.width;
        if (width <= MinWidth)
        {
            _MainTex.width = MinWidth;
            return;
        }
        if (width >= _MaxWidth)
        {
            _MainTex.width = _MaxWidth;
            return;
        }
    }

    private void MoveAxle(int texWidth, int texHeight, float px, float py)
    {
        // Overflow on both axes allows free dragging; on one axis, the other axis is recentred and
        // movement is locked to the overflowing one.
        if (texWidth > _PanelRegion.x)
        {
            if (texHeight > _PanelRegion.y)
            {
                // 拖动效果
                _ScrollView.movement = UIScrollView.Movement.Unrestricted;
                Adapt(px, texWidth, _PanelRegion.x, AdaptX);
                Adapt(py, texHeight, _PanelRegion.y, AdaptY);
                return;
            }
            _Panel.transform.localPosition = new Vector3(_Panel.transform.localPosition.x, 0, 0);
            _Panel.clipOffset = new Vector2(_Panel.clipOffset.x, 0);
            Adapt(px, texWidth, _PanelRegion.x, AdaptX);
            _ScrollView.movement = UIScrollView.Movement.Horizontal;

            return;
        }
        if (texHeight > _PanelRegion.y)
        {
            _Panel.transform.localPosition = new Vector3(0, _Panel.transform.localPosition.y, 0);
            _Panel.clipOffset = new Vector2(0, _Panel.clipOffset.y);
            _ScrollView.movement = UIScrollView.Movement.Vertical;
            Adapt(py, texHeight, _PanelRegion.y, AdaptY);
            return;
        }

        // When the image fits both ways it is centred.
        _Panel.transform.localPosition = Vector3.zero;
        _Panel.clipOffset = Vector2.zero;
    }

    /// <summary>
    /// 弹簧效果
    /// </summary>
    /// <param name="pos">坐标</param>
    /// <param name="texSize">图片尺寸</param>
    /// <param name="region">显示范围</param>
    /// <param name="adapt">调节坐标与视图对齐</param>
    private void Adapt(float pos, int texSize, float region, System.Action<float> adapt)
    {
        // The spring is turned off so it does not fight the manual correction.
        _SpringPanel.enabled = false;
        // With a 2000-pixel image in a 1080 region the limit is 460: position 600 is pulled back
        // to 460, -500 to -460, and anything within plus or minus 460 is left alone.
        float limitDistance = (texSize - region) * 0.5f;
        if (pos > 0)
        {
            // 纠正负数向正调整的正确点
            float distance = pos - limitDistance;
            if (distance > 0)
            {
                adapt(pos - distance);
            }
        }
        else
        {
            // 纠正正数向负调整的正确点
            float distance = -pos - limitDistance;
            if (distance > 0)
            {
                adapt(pos + distance);
            }
        }
    }

    private void AdaptX(float posX)
    {
        _Panel.transform.localPosition = new Vector3(posX, _Panel.transform.localPosition.y, 0);
        // Clip offset moves opposite to panel position, keeping the visible window in step with
        // the content.
        _Panel.clipOffset = new Vector2(-posX, _Panel.clipOffset.y);
    }

    private void AdaptY(float posY)
    {
        _Panel.transform.localPosition = new Vector3(_Panel.transform.localPosition.x, posY, 0);
        _Panel.clipOffset = new Vector2(_Panel.clipOffset.x, -posY);
    }

    void OnPress(bool pressed)
    {
        if (_ScrollView && enabled && NGUITools.GetActive(gameObject))
        {
            _ScrollView.Press(pressed);
            // After release, the scroll view is found again among the parents.
            if (!pressed) _ScrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Drags pass to the scroll view only while this object is active.
        if (_ScrollView && NGUITools.GetActive(this)) _ScrollView.Drag();
    }
}
