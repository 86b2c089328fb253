/*
 * Lets the user edit the tiling of the material on this object's renderer by touch: drag to shift
 * its texture offset, pinch to rescale it, or tap to turn it 45 degrees. A gesture acts only when
 * the main camera's touch ray hits this object and its enable flag is set; the Only and Support
 * methods set all three flags at once. Offset and scale work only while
 * AppConfig.IsEnableTileOffset is on, and rotation only while offset editing is off and tile
 * rotation is on. Nothing happens during auto-rotation. After each change the object is passed to
 * RoomSceneInfo.SaveSchemeInfo.
 */
using UnityEngine;
using Lean.Touch;

namespace com.sytelor {
	public class PavingAreaController : MonoBehaviour {

		/// <summary>
		/// UV of the previous hit, set when a touch begins and advanced on each move, so a drag
		/// adds only the change since the last frame.
		/// </summary>
		Vector2 _lastHitUV;
		Renderer _renderer;
		Transform _transform;

		[SerializeField] bool _enableOffset;
		[SerializeField] bool _enableScale;
		[SerializeField] bool _enableRotation;

		public bool SupportOffset {
			get { return _enableOffset; }
		}

		public bool SupportScale {
			get { return _enableScale; }
		}

		public bool SupportRotation {
			get { return _enableRotation; }
		}

		float _maxScale = 5.0f;
		float _minScale = 0.5f;

		void Start() {
			_transform = transform;
			_renderer = _transform.GetComponent<Renderer>();
		}

		void LateUpdate () {
			if (AppConfig.IsAutoRotateCamera)
				return;
			// One gesture per frame: touch began wins over move, and move wins over pinch.
			if (AppConfig.IsEnableTileOffset) {
				if (TouchManager.IsSingleTouchBegan && _enableOffset) {
					_OnMoveBegan();
				} else if (TouchManager.IsSingleTouchMoved && _enableOffset) {
					_OnMoved();
				} else if (TouchManager.HasScale && _enableScale) {
					_OnScale();
				}
			} else {
				if (AppConfig.IsEnableTileRotation) {
					if (TouchManager.IsSingleTouchBegan && _enableRotation) {
						var hit = _GetMainCameraRaycastHit();
						if (hit != null && hit.HasValue) {
							if (hit.Value.transform == _transform) {
								// sharedMaterial is changed, so every renderer using that material
								// turns as well.
								ShaderUtility.AddToGlobalRotation(_renderer.sharedMaterial, 45);
								RoomSceneInfo.SaveSchemeInfo(_renderer.gameObject);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each setter replaces all three flags, overriding the inspector values.
		/// </summary>
		public void OnlySupportScale () {
			_enableScale = true;
			_enableOffset = false;
			_enableRotation = false;
		}
		public void OnlySupportOffset () {
			_enableScale = false;
			_enableOffset = true;
			_enableRotation = false;
		}
		public void OnlySupportRotation () {
			_enableScale = false;
			_enableOffset = false;
			_enableRotation = true;
		}
		public void SupportOffsetAndScale () {
			_enableScale = true;
			_enableOffset = true;
			_enableRotation = false;
		}
		public void SupportOffsetAndRotation () {
			_enableScale = false;
			_enableOffset = true;
			_enableRotation = true;
		}
		public void SupportRST () {
			_enableScale = true;
			_enableOffset = true;
			_enableRotation = true;
		}

		// 获取主摄像机发射出的射线
		private RaycastHit? _GetMainCameraRaycastHit() {
			if (Camera.main != null && !TouchManager.IsOverUI) {
				// Rays hit only the Default and Mesh layers; returns null when there is no main
				// camera or the touch is over UI.
				int layerMask = 1 << LayerMask.NameToLayer("Default") |
								1 << LayerMask.NameToLayer("Mesh");
				return TouchManager.GetRaycastHit(Camera.main, layerMask);
			}
			return null;
		}
		private void _OnMoveBegan() {
			if (_GetMainCameraRaycastHit().HasValue){
				if (_GetMainCameraRaycastHit().Value.transform == _transform) {
					_lastHitUV = _GetMainCameraRaycastHit().Value.textureCoord;
				}
			}
		}
		private void _OnMoved() {
			if (_GetMainCameraRaycastHit().HasValue){
				if (_GetMainCameraRaycastHit().Value.transform == _transform) {
					var hitUV = _GetMainCameraRaycastHit().Value.textureCoord;
					// Example: UV moving from (0.40, 0.50) to (0.45, 0.50) gives delta (-0.05, 0),
					// which is added to the offset.
					var delta = _lastHitUV - hitUV;
					// move vector.
					var mat = _renderer.sharedMaterial;
					ShaderUtility.SetGlobalOffset(mat, ShaderUtility.GetGlobalOffset(mat) + delta);
					_lastHitUV = hitUV;
					RoomSceneInfo.SaveSchemeInfo(_renderer.gameObject);
				}
			}
		}
		private void _OnScale() {
			if (_GetMainCameraRaycastHit().HasValue){
				if (_GetMainCameraRaycastHit().Value.transform == _transform) {
					var mat = _renderer.sharedMaterial;

					float oriScale = ShaderUtility.GetGlobalScaleWithoutLerp(mat);
					Vector2 oriOffset = ShaderUtility.GetGlobalOffset(mat);

					// Example: PinchScale 1 gives deltaScale -0.1; with scale 1.0 and offset (0.2,
					// 0.4), the scale becomes 0.9 and the offset gains (-0.02, -0.04).
					float deltaScale = TouchManager.PinchScale * -0.1f;
					float deltax = deltaScale * oriOffset.x;
					float deltay = deltaScale * oriOffset.y;

					float tarScale = oriScale + deltaScale;
					// Outside 0.5 to 5 the material is left as it is, but the save below still
					// runs.
					if (tarScale >= _minScale && tarScale <= _maxScale) {
						ShaderUtility.SetGlobalScaleWithoutLerp(mat, tarScale);
						ShaderUtility.SetGlobalOffset(mat, oriOffset + new Vector2(deltax, deltay));
					}

					RoomSceneInfo.SaveSchemeInfo(_renderer.gameObject);
				}
			}
		}
	}
}
