/*
 * Orbits a camera in place from single-finger drags, zooms by field of view from the mouse wheel
 * or a pinch, and slowly turns the view on its own after a pause. Drags and auto-rotation only
 * write the goal angles _xDeg and _yDeg and _desiredRotation. LateUpdate then eases the real
 * rotation toward that goal each frame and reports through the static IsRotating whether it is
 * still moving. Zoom changes either the one camera on this object or every child camera, chosen by
 * AppConfig.IsNewScene in Start. All input is ignored while touching UI, while paving is dragged,
 * or while tile offset editing is on.
 */
using UnityEngine;
using com.sytelor;

public class PanoramaCameraController : MonoBehaviour {
	// 创建类用于滑动条调整起点与终点视野范围
	[System.Serializable]
	public class FovRange {
		public float min = 35f;
		public float max = 90f;
	}

	// 全景相机的滑动条控制扩大缩小的视野范围
	[SerializeField] private FovRange _FovRange;
	// 全景相机的目标位置
	public	 Transform target;
	// 全景相机视野的远近范围
	public	 float distance;
	// 全景相机视野的x,y转角
	float _xDeg;
	float _yDeg;
	// 全景相机的上个时间的转角、当前的转角、下个时间的转角
	Quaternion _currentRotation;
	Quaternion _desiredRotation;
	Quaternion _rotation;
	// 全景相机上次操作的时间
	private float _lastTime;
	// 全景相机的相机，在加载场景中，知道所有的相机的情况下赋值
	Camera _camera;
	// 全景相机的所有相机
	Camera[] _cameras;
	// 全景相机视野的x,y转角的速度
	public float xSpeed = 100f;
	public float ySpeed = 100f;
	// 全景相机视野的y转角的范围
	public int yMinLimit = -90;
	public int yMaxLimit = 90;
	// 全景相机视野的远近范围速度
	public int zoomRate = 40;
	// 全景相机视野范围有变化的正在变化中的时候的变化程度变化比例
	public float zoomDampening = 5f;
	// 全景相机视野变化
	const float FOV_CONSTRAINT = 30f;
	// 全景相机自动旋转前的等待时间
	private float _duration = 3f;

	/// <summary>
	/// Stays true until the rotation is within 0.1 degrees of the goal, so other code can tell the
	/// view is still settling.
	/// </summary>
	public static bool IsRotating { get; private set; }

	void Start () {
		IsRotating = true;
		// Picks the zoom mode once: new scenes zoom every child camera, others only this object's
		// camera; _Scale checks the matching field.
		if (AppConfig.IsNewScene) {
			_cameras = GetComponentsInChildren<Camera>();
		} else {
			_camera = GetComponent<Camera>();	
		}
		// Overwrites the inspector values, so zoom always stays within 35 to 90 degrees.
		_FovRange.max = 90;
		_FovRange.min = 35;
		Init();
	}

	void OnEnable () {
		Init();
	}

	/// <summary>
	/// Runs from both OnEnable and Start and resets the goal angles to the present rotation, so
	/// enabling never snaps the view back to an older goal. A missing target is replaced by a child
	/// whose local position is zeroed, so it sits at the camera itself.
	/// </summary>
	public void Init () {
		if (!target) {
			Transform tform = new GameObject("Camera Target").transform;
			tform.position = transform.position + transform.forward * distance;
			tform.SetParent(transform);
			tform.localPosition = Vector3.zero;
			tform.localRotation = Quaternion.identity;
			tform.localScale = Vector3.one;
			target = tform;
		}
		_rotation = transform.rotation;
		_currentRotation = transform.rotation;
		_desiredRotation = transform.rotation;
		_xDeg = _desiredRotation.eulerAngles.y;
		_yDeg = _desiredRotation.eulerAngles.x;
	}

	void LateUpdate () {
		if (TouchManager.IsOverUI || PavingManager.IsDraging || AppConfig.IsEnableTileOffset)
			return;
		if (AppConfig.IsAutoRotateCamera) {
			_AutoRotate();
		}
		_Scale();
		// 添加上限等控制，避免转的太疯狂
		if (TouchManager.IsSingleTouchMoved) {
			//yaw horizontal
            _xDeg -= TouchManager.SoloDragDelta.x * xSpeed * 0.02f;
			// Example: a drag of 5 along x at speed 100 subtracts 10 degrees; Repeat keeps yaw
			// within 0 to 360.
			_xDeg = Mathf.Repeat(_xDeg, 360f);
			//pitch vertical
			_yDeg += TouchManager.SoloDragDelta.y * ySpeed * 0.02f;
			// Pitch is held to yMinLimit..yMaxLimit, -90 to 90 by default.
			_yDeg = ClampAngle(_yDeg , yMinLimit , yMaxLimit);
			_desiredRotation = Quaternion.Euler(_yDeg , _xDeg , 0);
			// Resets the idle clock that _AutoRotate waits on.
			_lastTime = Time.realtimeSinceStartup;
		}
		// the camera current rotation
		_currentRotation = transform.rotation;
		// lerp from the last rotation , depend speed
		_rotation = Quaternion.Lerp(_currentRotation , _desiredRotation , Time.deltaTime * zoomDampening);
		transform.rotation = _rotation;
		if (Quaternion.Angle(_currentRotation,	_desiredRotation) < .1f)
			IsRotating = false;
		else
			IsRotating = true;
	}

	/// <summary>
	/// Folds angles beyond ±360 back by one turn before clamping; for example 370 becomes 10.
	/// </summary>
	static float ClampAngle (float angle , float min , float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F; 
		return Mathf.Clamp (angle , min , max);
	}

	private void _AutoRotate () {
		// Waits until 3 seconds have passed since the last drag or zoom.
		if (Time.realtimeSinceStartup - _lastTime <= _duration) return;
		// With level pitch, yaw creeps by 0.05 degrees per frame; otherwise the goal is first
		// eased back toward zero pitch at the current yaw.
		if (Mathf.Abs(transform.localEulerAngles.x) <= 0.01f) {
			_xDeg += 0.05f;
			_desiredRotation = Quaternion.Euler(_yDeg, _xDeg, 0);
		} else {
			_desiredRotation = Quaternion.Lerp(_desiredRotation, Quaternion.Euler(0, _xDeg, 0), Time.deltaTime);
			// eulerAngles.x runs 0 to 360, so 350 maps to -10, keeping _yDeg in the signed range
			// that drags clamp.
			if (_desiredRotation.eulerAngles.x > 180) {
				_yDeg = _desiredRotation.eulerAngles.x - 360;
			} else {
				_yDeg = _desiredRotation.eulerAngles.x;
			}
		}
	}

	void _Scale () {
		// Returns when the camera or cameras for the current mode are missing or no scale gesture
		// is active.
		if ((!AppConfig.IsNewScene && _camera == null) || (AppConfig.IsNewScene && _cameras == null) || _FovRange == null || !TouchManager.HasScale) return;
		if (PlatformManager.IsStandlonePlatform && Input.GetAxis("Mouse ScrollWheel") != 0f) {
			if (AppConfig.IsNewScene) {
				SetAllCameraScala(1);
			} else {
				// Example: a wheel value of 0.1 changes FOV by 30 * -0.1 = -3 degrees, zooming in,
				// then clamps to the range.
				_camera.fieldOfView += FOV_CONSTRAINT * -Input.GetAxis("Mouse ScrollWheel");
				_lastTime = Time.realtimeSinceStartup;
				_camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, _FovRange.min, _FovRange.max);
			}
		} else if (Lean.Touch.LeanTouch.PinchScale != 1)  {
			if (AppConfig.IsNewScene) {
				SetAllCameraScala(2);
			} else {
				_camera.fieldOfView += FOV_CONSTRAINT * -TouchManager.PinchScale;
				_lastTime = Time.realtimeSinceStartup;
				_camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, _FovRange.min, _FovRange.max);
			}
		}
	}

	/// <summary>
	/// Type 1 reads the mouse wheel and any other value the pinch; each camera gets the same step
	/// and its own clamp.
	/// </summary>
	void SetAllCameraScala(int type) {
		float value = 0f;
		if (type == 1) {
			value = -Input.GetAxis("Mouse ScrollWheel");
		} else {
			value = -TouchManager.PinchScale;
		}
		for (int i = 0; i < _cameras.Length; i++) {
			_cameras[i].fieldOfView += value * FOV_CONSTRAINT;
			_lastTime = Time.realtimeSinceStartup;
			_cameras[i].fieldOfView = Mathf.Clamp(_cameras[i].fieldOfView, _FovRange.min, _FovRange.max);
		}
	}
}
