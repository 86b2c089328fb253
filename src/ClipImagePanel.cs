/*
 * Shows a texture fitted to a clipping panel and lets the user pinch-zoom it, resize a crop frame
 * by its corners and edges, and move the frame by its center. The frame is then read back from the
 * screen as a new Texture2D and handed to getImageBack. Start wires every handle and button, and
 * Open sizes the image and sets the frame to cover it. Each press handler picks a pivot and stores
 * drag limits in the frame's local space, which the matching drag handler then reads, so a press
 * must come before its drags. Confirm, close and the static DestroyObj all end by destroying the
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class ClipImagePanel : MonoBehaviour 
{
    /// <summary>
    /// Receives the cropped texture from _ClipingImage; when unset, the pixels are still read but
    /// nothing receives them.
    /// </summary>
    public System.Action<Texture2D> getImageBack;

    /// <summary>
    /// Assigned only after IEOpen's delay and cleared in _DestroyObj, so DestroyObj does nothing
    /// for a panel opened less than 0.1 s earlier.
    /// </summary>
    public static ClipImagePanel instance;

    [Header("图片")]
    [SerializeField] private UITexture _orgnImage;
    /// <summary>
    /// _leftTop and _rightBtom are converted into the frame's local space when a handle is pressed;
    /// the results are the limits that drags may not pass.
    /// </summary>
    [SerializeField] private Transform _leftTop;
    [SerializeField] private Transform _rightBtom;
    [SerializeField] private UIPanel _panel;
    private Transform _mOrgnImageTrans;

    [Header("裁剪框")]
    [SerializeField] private UITexture _border;
    [SerializeField] private GameObject _borderLT;
    [SerializeField] private GameObject _borderRT;
    [SerializeField] private GameObject _borderLB;
    [SerializeField] private GameObject _borderRB;
    [SerializeField] private Transform _borderT;
    [SerializeField] private Transform _borderL;
    [SerializeField] private Transform _borderB;
    [SerializeField] private Transform _borderR;
    [SerializeField] private GameObject _center;
    /// <summary>
    /// Limits in the frame's local space, written by the press handlers and read by the drag
    /// handlers; each is valid only for the gesture that set it.
    /// </summary>
    private float _borderLeft;
    private float _borderRight;
    private float _borderTop;
    private float _borderBottom;
    private Transform _mBdTrans;

    [Header("底部按钮")]
    [SerializeField] private GameObject _close;
    [SerializeField] private GameObject _rest;
    [SerializeField] private GameObject _confirm;

    private float _panelW = 2048; //最大宽和高，图片后期如更改在这两个参数上更改
    private float _panelH = 1536;
    /// <summary>
    /// Upper bound for the zoom in _Zoom: 1 when the image was shrunk to fit, otherwise the factor
    /// that makes the image fill the panel on its limiting side.
    /// </summary>
    private float _maxSize = 1;

    /// <summary>
    /// Bounds for the frame's center position; these defaults are replaced on every press of the
    /// center.
    /// </summary>
    private float _moveLeft = -100;
	private float _moveRight = 100;
	private float _moveTop = 100;
	private float _moveBottom = -100;

	/// <summary>
	/// Handlers are wired once here; Open can be called any number of times afterwards.
	/// </summary>
	private void Start()
    {
        _AddEvent();
        _AddEvent1();
	}

	/// <summary>
	/// Pinch zoom is polled every frame rather than driven by an event.
	/// </summary>
	private void Update()
	{
		_Zoom();
	}

	//********************************************************model******************************
	private Transform _orgnImagTrans
    {
        get
        {
            if(null == _mOrgnImageTrans)
            {
                _mOrgnImageTrans = _orgnImage.transform;
            }
            return _mOrgnImageTrans;
        }
    }
    
    public void Open(Texture2D image)
    {
        StartCoroutine(IEOpen(image));      
    }

    /// <summary>
    /// Resets the zoom, then fits the image inside the panel's clip region while keeping its aspect
    /// ratio. With a 2048x1536 region, a 4096x2048 image gets width 2048 and height 4096's ratio
    /// applied, 2048*2048/4096 = 1024. A 4000x4000 image first gets c = 2048, which is at least
    /// 1536, so it becomes 1536x1536.
    /// </summary>
    private IEnumerator IEOpen(Texture2D image)
    {
        yield return new WaitForSeconds(0.1f);

        instance = this;

        // The zoom lives on the parent's scale, so restoring it before sizing stops a previous
        // zoom from carrying over.
        _orgnImagTrans.parent.localScale = Vector3.one;

        // z and w of the final clip region are its width and height; they replace the field
        // defaults.
        _panelW = _panel.finalClipRegion.z;
        _panelH = _panel.finalClipRegion.w;

        int iw = image.width;
        int ih = image.height;
        if (iw >= _panelW)
        {
            _orgnImage.width = (int)_panelW;
            // Height the image would have at full panel width, truncated to an int.
            int c = (int)(ih * _panelW / iw);
            _maxSize = 1;
            if (c >= _panelH)
            {
                _orgnImage.height = (int)_panelH;
                _orgnImage.width = (int)(iw * _panelH / ih);
            }
            else
            {
                _orgnImage.height = c;
            }            
        }
        else
        {
            // Images narrower than the panel are only shrunk when too tall, and then zoom may not
            // go past 1.
            if (ih >= _panelH)
            {
                _maxSize = 1;
                _orgnImage.height = (int)_panelH;
                _orgnImage.width = (int)(iw * _panelH / ih);
            }
            else
            {
                _orgnImage.width = iw;
                _orgnImage.height = ih;

                // Cross-multiplied form of iw/ih >= panelW/panelH, which avoids a division. For a
                // 1024x512 image, 1024*1536 >= 512*2048, so _maxSize = 2048/1024 = 2.
                if (iw * _panelH >= ih * _panelW)
                {
                    _maxSize = _panelW / iw;
                }
                else
                {
                    _maxSize = _panelH / ih;
                }
            }           
        }    
        _orgnImage.mainTexture = image;
        // The crop frame starts out covering the whole displayed image.
        _InitBorder(_orgnImage.width, _orgnImage.height);
    }
    
    /// <summary>
    /// Adds the pinch delta to the parent's scale and clamps it to the range 0.5 to _maxSize. For
    /// example, 0.9 plus 0.2 with _maxSize 1 gives 1.1, which snaps to 1. X and y always receive
    /// equal increments, so checking x for the floor and y for the ceiling covers both axes.
    /// </summary>
    private void _Zoom()
    {
        if (!TouchManager.HasScale)
            return;

        float scale = 0;
        scale = TouchManager.PinchScale;
        if (scale == 0)
            return;

        Vector3 s = _orgnImagTrans.parent.localScale;

        s += new Vector3(scale, scale, 0);

        if(s.x < 0.5f)
        {
            _orgnImagTrans.parent.localScale = new Vector3(0.5f, 0.5f, 1);
        }
        else if(s.y >= _maxSize)
        {
            _orgnImagTrans.parent.localScale = Vector3.one * _maxSize;
        }
        else
        {
            _orgnImagTrans.parent.localScale = s;
        }
    }

    //----------------------------------------------------------------边框
    private Transform _bdTrans
    {
        get
        {
            if(null == _mBdTrans)
            {
                _mBdTrans = _border.transform;
            }
            return _mBdTrans;
        }
    }
    /// <summary>
    /// Setting the Center pivot first makes the new size spread evenly around the origin where the
    /// frame is placed.
    /// </summary>
    private void _InitBorder(int w, int h)
    {
        _border.pivot = UIWidget.Pivot.Center;
        _bdTrans.localPosition = Vector3.zero;

        _border.width = w;
        _border.height = h;
    }
    //得到裁剪框的矩形区域
    private Rect _BorderRect()
    {
        Vector3 lb = UICamera.mainCamera.WorldToScreenPoint(_borderLB.transform.position);
        Vector3 rt = UICamera.mainCamera.WorldToScreenPoint(_borderRT.transform.position);

        int w = (int)(rt.x - lb.x);
        int h = (int)(rt.y - lb.y);

        return new Rect(lb.x, lb.y, w, h);
    }

    //----------------------------------------------四角
    private void _AddEvent()
    {
        UIEventListener.Get(_borderLT.gameObject).onPress += _PressBorderLT;
        UIEventListener.Get(_borderLT.gameObject).onDrag += _DragBorderLT;

        UIEventListener.Get(_borderRT).onPress += _PressBorderRT;
        UIEventListener.Get(_borderRT).onDrag += _DragBorderRT;

        UIEventListener.Get(_borderLB).onPress += _PressBorderLB;
        UIEventListener.Get(_borderLB).onDrag += _DragBorderLB;

        UIEventListener.Get(_borderRB).onPress += _PressBorderRB;
        UIEventListener.Get(_borderRB).onDrag += _DragBorderRB;

        UIEventListener.Get(_borderT.gameObject).onPress += _PressBorderTop;
        UIEventListener.Get(_borderT.gameObject).onDrag += _DragBorderTop;

        UIEventListener.Get(_borderL.gameObject).onPress += _PressBorderLeft;
        UIEventListener.Get(_borderL.gameObject).onDrag += _DragBorderLeft;

        UIEventListener.Get(_borderB.gameObject).onPress += _PressBorderBottom;
        UIEventListener.Get(_borderB.gameObject).onDrag += _DragBorderBottom;

        UIEventListener.Get(_borderR.gameObject).onPress += _PressBorderRight;
        UIEventListener.Get(_borderR.gameObject).onDrag += _DragBorderRight;

        UIEventListener.Get(_center).onDrag += _DragCenter;
        UIEventListener.Get(_center).onPress += _PressCenter;
    }

    /// <summary>
    /// On press, the opposite corner becomes the pivot so a change of width moves only the left and
    /// top sides, and height follows width through the aspect ratio. On release, the aspect ratio
    /// is unlocked, the size is made even and the pivot returns to center.
    /// </summary>
    private void _PressBorderLT(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.BottomRight;
            _border.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            Vector3 p = _bdTrans.InverseTransformPoint(_leftTop.position);
            _borderLeft = p.x;
            _borderTop = p.y;
        }
        else
        {
            _border.keepAspectRatio = UIWidget.AspectRatioSource.Free;

            _SetBdFinal();
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

	/// <summary>
	/// Only drags whose x and y differ in sign or are zero are used, such as up-left or down-right;
	/// same-sign diagonals are ignored. Width falls by t, so a leftward t widens the frame.
	/// </summary>
	private void _DragBorderLT(GameObject g, UnityEngine.Vector2 v2)
	{
	    if (!TouchManager.IsSingleTouchMoved) {
	        return;
	    }
	    if(v2.x * v2.y > 0)
        {
            return;
        }
        // Rounds the step to an even int: -3.7 becomes (-3+1)/2*2 = -2, 4.2 becomes (4+1)/2*2 = 4,
        // and 5 becomes 6.
        int t = ((int)v2.x + 1) / 2 * 2;
        float p = _borderL.localPosition.x;

        // When the left side would pass its limit, the step is cut so the side lands on the limit.
        // If the top then sits above its limit, width shrinks by the height overshoot times
        // width/height.
        if(p + t <= _borderLeft)
        {
            t = (int)(_borderLeft - p);
            _border.width -= t;

            float p2 = _borderT.localPosition.y;
            if (p2 > _borderTop)
            {
                _border.width -= (int)((p2 - _borderTop) * _border.aspectRatio);

                if(_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
                return;
            }
            else
            {
                if (_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
            }
            return;
        }

        float p3 = _borderT.localPosition.y;
        if(p3 > _borderTop)
        {
            // When the top is already past its limit, this path takes one extra unit off beyond
            // the overshoot.
            _border.width -= (int)((p3 - _borderTop) * _border.aspectRatio) + 1;
            if (_Odevity(_border.width))
            {
                _border.width -= 1;
            }
            return;
        }            


        _border.width -= t;
        // Each path ends by taking an odd width down to even.
        if(_Odevity(_border.width))
        {
            _border.width -= 1;
        }        
    }

    /// <summary>
    /// Pivot at the bottom-left corner, so only the right and top sides move; limits come from
    /// _rightBtom's x and _leftTop's y.
    /// </summary>
    private void _PressBorderRT(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.BottomLeft;
            _border.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            _borderRight = _bdTrans.InverseTransformPoint(_rightBtom.position).x;
            _borderTop = _bdTrans.InverseTransformPoint(_leftTop.position).y;
        }
        else
        {
            _border.keepAspectRatio = UIWidget.AspectRatioSource.Free;

            _SetBdFinal();
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

    /// <summary>
    /// Drags are used only when x and y share a sign or one is zero, such as up-right or down-left.
    /// Width rises by t, and the overshoot of the top side is trimmed the same way as for the
    /// top-left corner.
    /// </summary>
    private void _DragBorderRT(GameObject g, Vector2 v2)
    {
        if (!TouchManager.IsSingleTouchMoved)
        {
            return;
        }

        if(v2.x * v2.y < 0)
        {
            return;
        }

        int t = ((int)v2.x + 1) / 2 * 2;
        float p = _borderR.localPosition.x;
        if(p + t > _borderRight)
        {
            t = (int)(_borderRight - p);
            _border.width += t;

            float p2 = _borderT.localPosition.y;
            if (p2 > _borderTop)
            {
                _border.width -= (int)((p2 - _borderTop) * _border.aspectRatio);

                if (_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
                return;
            }
            else
            {
                if (_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
            }
            return;
        }

        float p3 = _borderT.localPosition.y;
        if (p3 > _borderTop)
        {
            _border.width -= (int)((p3 - _borderTop) * _border.aspectRatio);
            if (_Odevity(_border.width))
            {
                _border.width -= 1;
            }
            return;
        }

        _border.width += t;
        if (_Odevity(_border.width))
        {
            _border.width -= 1;
        }  
    }

    /// <summary>
    /// Pivot at the top-right corner, so the left and bottom sides move.
    /// </summary>
    private void _PressBorderLB(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.TopRight;
            _border.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            _borderLeft = _bdTrans.InverseTransformPoint(_leftTop.position).x;
            _borderBottom = _bdTrans.InverseTransformPoint(_rightBtom.position).y;
        }
        else
        {
            _border.keepAspectRatio = UIWidget.AspectRatioSource.Free;

            _SetBdFinal();
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

    /// <summary>
    /// Uses same-sign drags such as down-left. A bottom overshoot is negative (p2 - _borderBottom),
    /// so adding it times the aspect ratio narrows the frame.
    /// </summary>
    private void _DragBorderLB(GameObject g, Vector2 v2)
    {
        if (!TouchManager.IsSingleTouchMoved)
        {
            return;
        }

        if (v2.x * v2.y < 0)
        {
            return;
        }

        int t = ((int)v2.x + 1) / 2 * 2;
        float p = _borderL.localPosition.x;
        if (p + t <= _borderLeft)
        {
            t = (int)(_borderLeft - p);
            _border.width -= t;

            float p2 = _borderB.localPosition.y;
            if (p2 < _borderBottom)
            {
                _border.width += (int)((p2 - _borderBottom) * _border.aspectRatio);

                if (_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
                return;
            }
            else
            {
                if (_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
            }
            return;
        }

        float p3 = _borderB.localPosition.y;
        if (p3 < _borderBottom)
        {
            _border.width += (int)((p3 - _borderBottom) * _border.aspectRatio);
            if (_Odevity(_border.width))
            {
                _border.width -= 1;
            }
            return;
        }

        _border.width -= t;
        if(_Odevity(_border.width))
        {
            _border.width -= 1;
        }
    }

    /// <summary>
    /// Pivot at the top-left corner, so the right and bottom sides move.
    /// </summary>
    private void _PressBorderRB(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.TopLeft;
            _border.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            Vector3 p = _bdTrans.InverseTransformPoint(_rightBtom.position);

            _borderRight = p.x;
            _borderBottom = p.y;
        }
        else
        {
            _border.keepAspectRatio = UIWidget.AspectRatioSource.Free;

            _SetBdFinal();
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

    /// <summary>
    /// Uses opposite-sign drags such as down-right, combining the right-side clamp with the
    /// bottom-overshoot trim.
    /// </summary>
    private void _DragBorderRB(GameObject g, Vector2 v2)
    {
        if (!TouchManager.IsSingleTouchMoved)
        {
            return;
        }

        if (v2.x * v2.y > 0)
        {
            return;
        }

        int t = ((int)v2.x + 1) / 2 * 2;
        float p = _borderR.localPosition.x;
        if (p + t > _borderRight)
        {
            t = (int)(_borderRight - p);
            _border.width += t;

            float p2 = _borderB.localPosition.y;
            if (p2 < _borderBottom)
            {
                _border.width += (int)((p2 - _borderBottom) * _border.aspectRatio);
                if (_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
                return;                
            }
            else
            {
                if (_Odevity(_border.width))
                {
                    _border.width -= 1;
                }
            }
            return;
        }

        float p3 = _borderB.localPosition.y;
        if (p3 < _borderBottom)
        {
            _border.width += (int)((p3 - _borderBottom) * _border.aspectRatio);
            if (_Odevity(_border.width))
            {
                _border.width -= 1;
            }
            return;            
        }

        _border.width += t;
        if (_Odevity(_border.width))
        {
            _border.width -= 1;
        }
    }

    //-------------------------------------------------------四条边
    private void _PressBorderTop(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.Bottom;

            _borderTop = _bdTrans.InverseTransformPoint(_leftTop.position).y;
        }
        else
        {
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

    private void _DragBorderTop(GameObject g, Vector2 v2)
    {
        if (!TouchManager.IsSingleTouchMoved)
        {
            return;
        }

        int t = ((int)v2.y + 1) / 2 * 2;
        float p = _borderT.localPosition.y;
        // If the step would carry the top side past its limit, height grows by just the distance
        // left to it.
        if (t + _borderT.localPosition.y > _borderTop)
        {
            _border.height += (int)(_borderTop - p);
            return;
        }

        _border.height += t;
    }

    private void _PressBorderBottom(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.Top;

            _borderBottom = _bdTrans.InverseTransformPoint(_rightBtom.position).y;
        }
        else
        {
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

    private void _DragBorderBottom(GameObject g, Vector2 v2)
    {
        if (!TouchManager.IsSingleTouchMoved)
        {
            return;
        }

        // Height falls by t, so a downward (negative) t makes the frame taller until the bottom
        // side reaches its limit.
        int t = ((int)v2.y + 1) / 2 * 2;
        float p = _borderB.localPosition.y;
        if (p + t < _borderBottom)
        {
            _border.height -= (int)(_borderBottom - p);
            return;
        }

        _border.height -= t;
    }

    private void _PressBorderLeft(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.Right;

            _borderLeft = _bdTrans.InverseTransformPoint(_leftTop.position).x;
        }
        else
        {
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

    private void _DragBorderLeft(GameObject g, Vector2 v2)
    {
        if (!TouchManager.IsSingleTouchMoved)
        {
            return;
        }

        int t = ((int)v2.x + 1) / 2 * 2;
        float p = _borderL.localPosition.x;
        // A leftward t is negative, so subtracting it widens the frame, clamped where the left
        // side meets its limit.
        if (p + t < _borderLeft)
        {
            _border.width -= (int)(_borderLeft - p);
            return;
        }

        _border.width -= t;
    }

    private void _PressBorderRight(GameObject g, bool press)
    {
        if (press)
        {
            _border.pivot = UIWidget.Pivot.Left;

            _borderRight = _bdTrans.InverseTransformPoint(_rightBtom.position).x;
        }
        else
        {
            // Among the edges, only this release evens the size before the pivot returns to
            // center.
            _SetBdFinal();
            _border.pivot = UIWidget.Pivot.Center;
        }
    }

    private void _DragBorderRight(GameObject g,Vector2 v2)
    {
        if (!TouchManager.IsSingleTouchMoved)
        {
            return;
        }

        int t = ((int)v2.x + 1) / 2 * 2;
        float p = _borderR.localPosition.x;
        // If the step would pass the right limit, width grows by just the remaining distance.
        if (p + t > _borderRight)
        {
            _border.width += (int)(_borderRight - p);
            return;
        }

        _border.width += t;
    }

    //-----------------------------------------------------------------------------中间
    private void _PressCenter(GameObject g, bool press)
    {
        if (press)
        {
            // The frame's center may move half the size difference on each side of the origin; for
            // a 1000-wide image and a 600-wide frame, that is -200 to 200.
            _moveRight = (_orgnImage.width - _border.width) * 0.5f;
			_moveLeft = -_moveRight;
			_moveTop = (_orgnImage.height - _border.height) * 0.5f;
			_moveBottom = -_moveTop;
        }
    }

	/// <summary>
	/// Cuts each axis of the drag so the new local position stays within the bounds from
	/// _PressCenter. For example, with pos.x 150, v2.x 80 and _moveRight 200, v2.x becomes 50 and
	/// the frame stops at 200.
	/// </summary>
	private void _DragCenter(GameObject g, UnityEngine.Vector2 v2)
	{
		if (!TouchManager.IsSingleTouchMoved)
        {
			return;
		}
		Vector3 pos = _bdTrans.localPosition;
        if (v2.x > 0)
		{
			if (pos.x + v2.x > _moveRight)
			{
				v2.x = _moveRight - pos.x;
			}
		}
		else
		{
			if (pos.x + v2.x < _moveLeft)
			{
				v2.x = _moveLeft - pos.x;
			}
		}
		if (v2.y > 0)
		{
			if (pos.y + v2.y > _moveTop)
			{
				v2.y = _moveTop - pos.y;
			}
		}
		else
		{
			if (pos.y + v2.y < _moveBottom)
			{
				v2.y = _moveBottom - pos.y;
			}
		}

		_bdTrans.localPosition += new Vector3(v2.x, v2.y, 0);
	}

    /// <summary>
    /// Rounds width and height up to even numbers, so half of each is whole when the pivot goes
    /// back to center. This runs on release of each corner and of the right edge.
    /// </summary>
    private void _SetBdFinal()
    {
        if(_Odevity(_border.width))
        {
            _border.width += 1;
        }
        if(_Odevity(_border.height))
        {
            _border.height += 1;
        }
    }

	//***********************************裁剪图片
	private IEnumerator _ClipingImage()
	{
		// Hides the frame so its lines are not in the captured pixels. Waiting for the end of the
		// frame lets ReadPixels read the finished render.
		_border.gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
	    var rect = _BorderRect();

        rect = new Rect(rect.x, rect.y, rect.width, rect.height);

		// The texture size is floored from the rect, uses RGB without alpha or mipmaps, and is
		// filled from the rect starting at its own origin. Apply uploads the pixels.
		Texture2D tex2D = new
		Texture2D(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), TextureFormat.RGB24, false);
		tex2D.ReadPixels(rect, 0, 0);
		tex2D.Apply();
        if(null != getImageBack)
        {
            getImageBack(tex2D);
        }

        // The frame is shown again, but the panel is destroyed right after the callback.
        _border.gameObject.SetActive(true);
        _DestroyObj();
	}

    //******************************************************************按钮
    private void _AddEvent1()
    {
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_rest).onClick += _OnRest;
        UIEventListener.Get(_confirm).onClick += _OnConfirm;
    }

    private void _OnClose(GameObject g)
    {
        Debug.Log("关闭");
        _DestroyObj();
    }

    private void _OnRest(GameObject g)
    {
        // Puts the frame back to full size at the center of the displayed image.
        _orgnImagTrans.localScale = Vector3.one;
        _InitBorder(_orgnImage.width, _orgnImage.height);
    }

    private void _OnConfirm(GameObject g)
    {
        StartCoroutine(_ClipingImage());
    }

    //*************************************
    public static void DestroyObj()
    {
        if (null != instance)
        {
            instance._DestroyObj();
        }
    }
    private void _DestroyObj()
    {
        // The displayed texture is swapped for UIManager.defaule before the object is destroyed;
        // unused assets are then unloaded and a collection is forced.
        _orgnImage.mainTexture = UIManager.defaule; 
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        instance = null;
    }

    /// <summary>
    /// Returns true for odd numbers: 7*0.5 = 3.5 differs from 3, while 8*0.5 = 4 equals 4. Negative
    /// values work the same way, since -3 gives -1.5 against -1.
    /// </summary>
    private bool _Odevity(int num)
    {
        float r = num * 0.5f;
        int k = (int)r;
        if (r == k)
        {
            return false;
        }
        return true;
    }
}
