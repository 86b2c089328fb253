/*
 * Pinch-zooms and horizontally drags the floor-plan root. OnEnable records the starting scale and
 * derives clamp bounds of 0.8 to 2 times it. Update applies each frame's pinch delta within those
 * bounds, and when zooming out it shifts the position back toward the centre. Drags move x only
 * and are clamped against a border computed from the scale change; _isNewX makes that border
 * recompute after each zoom. A double-click toggles between the start scale and double it.
 */
using UnityEngine;
using com.sytelor;

public class HouseMapZoom : MonoBehaviour
{
	#region Field
	[SerializeField]
	private Transform _root;
	[SerializeField]
	private GameObject _bg;
	private bool _isNewX;
	private float _borderMost;

	private Vector3 _startScale = Vector3.one;
	private float _maxSize = 2;
	private float _minSize = 0.8f;
	#endregion

	#region Initialize
	private void OnEnable()
	{
		_startScale  = _root.localScale;
		// With a start scale of 1.5 the bounds are 1.2 to 3.
		_maxSize    = _startScale.x * 2;
		_root.localPosition = Vector3.zero;
		_minSize = _startScale.x * 0.8f;
	}

	private void Start()
	{
		UIEventListener.Get(_bg).onDrag += _Drag;
		UIEventListener.Get(_bg).onDoubleClick += _Rest;
	}

	private void Update()
	{
		if (!TouchManager.HasScale)
		{
			return;
		}

		float scale = 0;
		scale = TouchManager.PinchScale;
		if (scale == 0)
		{
			return;
		}
		Vector3 scaleV3 = _root.localScale;
		// The pinch value is added to all three axes so scale stays uniform, and the clamp checks
		// only x.
		scaleV3 += Vector3.one * scale;
		if (scaleV3.x < _minSize)
		{
			scaleV3 = Vector3.one * _minSize;
		}
		else if (scaleV3.x >= _maxSize)
		{
			scaleV3 = Vector3.one * _maxSize;
		}
		_root.localScale = scaleV3;
		_isNewX = true;
		
		if (scale < 0)
		{
			//缩小
			float currentX = _root.localPosition.x;
			if (currentX == 0)
			{
				return;
			}
			if (currentX < 0)
			{
				// For x = -300 at scale 1: 720 - 300 - 562.5 = -142.5, so the root moves right by
				// half of 142.5, about 71.
				float restRightX = _root.localScale.x * 1440 * 0.5f + currentX - 562.5f;
				if (restRightX < 0)
				{
					_root.localPosition += Vector3.Lerp(Vector3.zero, new Vector3(-restRightX * 1, 0, 0), 0.5f);
				}
				float dir = _root.localScale.x - _startScale.x;
				if (dir < 0.01f && dir>-0.01f)
				{
					_root.localPosition = Vector3.Lerp(_root.localPosition, Vector3.zero, 0.5f);
				}
			}
			else
			{
				float restLeftX = _root.localScale.x * 1440 * 0.5f - currentX - 562.5f;
				if (restLeftX < 0)
				{
					_root.localPosition += Vector3.Lerp(Vector3.zero, new Vector3(restLeftX * 1, 0, 0), 0.5f);
				}
				float dir = _root.localScale.x - _startScale.x;
				if (dir < 0.01f && dir > -0.01f)
				{
					_root.localPosition = Vector3.Lerp(_root.localPosition, Vector3.zero, 0.5f);
				}
			}
		}
	}

	#endregion
	#region Implement
	private void _Drag(GameObject g, Vector2 v2)
	{
		_root.localPosition += Vector3.Slerp(Vector3.zero, new Vector3(v2.x, 0, 0), 0.5f);
		if (v2.x < 0)
		{
			if (_isNewX)
			{
				// The border is the scale growth times 720. Going from scale 1 to 1.5 gives 360,
				// and once x passes ±360 it is pulled halfway back toward it.
				_borderMost = Mathf.Abs(_root.localScale.x - _startScale.x) * 720;

				_isNewX = false;
			}
			if (_root.localPosition.x < -_borderMost)
			{
				_root.localPosition = Vector3.Slerp(_root.localPosition, new Vector3(-_borderMost, _root.localPosition.y, 0), 0.5f);
			}
		}
		else if (v2.x > 0)
		{
			if (_isNewX)
			{
				_borderMost = Mathf.Abs(_root.localScale.x - _startScale.x) * 720;
				_isNewX = false;
			}
			if (_root.localPosition.x >= _borderMost)
			{
				_root.localPosition = Vector3.Slerp(_root.localPosition, new Vector3(_borderMost, _root.localPosition.y, 0), 0.5f);
			}
		}
	}

	private void _Rest(GameObject g)
	{
		_root.localPosition = Vector3.zero;
		// Any scale other than the start resets to the start; the start scale doubles instead.
		if (_root.localScale.x != _startScale.x)
		{
			_root.localScale = _startScale;
		}
		else
		{
			_root.localScale = _startScale * 2;
		}
		_isNewX = true;
	}
	#endregion
}
