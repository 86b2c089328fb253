using Lean.Touch;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 触摸输入：单指按下、移动、静止和拖动量，双指（PC 上为滚轮）缩放，以及 UI 遮挡和射线检测。手指来自 LeanTouch
    /// </summary>
    public sealed class TouchManager
    {
        private const string _SCROLL_WHEEL = "Mouse ScrollWheel";

        private static LeanFinger _SoloFinger
        {
            get { return LeanTouch.Fingers.Count == 1 ? LeanTouch.Fingers[0] : null; }
        }

        /// <summary>
        /// 单指刚按下
        /// </summary>
        public static bool IsSingleTouchBegan
        {
            get { return _SoloFinger != null && _SoloFinger.Down; }
        }

        /// <summary>
        /// 单指按住并移动
        /// </summary>
        public static bool IsSingleTouchMoved
        {
            get { return _SoloFinger != null && _SoloFinger.Set && !_SoloFinger.Down && _SoloFinger.ScreenDelta != Vector2.zero; }
        }

        /// <summary>
        /// 单指按住不动
        /// </summary>
        public static bool IsSingleTouchStationary
        {
            get { return _SoloFinger != null && _SoloFinger.Set && !_SoloFinger.Down && _SoloFinger.ScreenDelta == Vector2.zero; }
        }

        /// <summary>
        /// 单指本帧的移动量（像素）
        /// </summary>
        public static Vector2 SoloDragDelta
        {
            get { return LeanTouch.SoloDragDelta; }
        }

        /// <summary>
        /// 本帧是否有缩放操作
        /// </summary>
        public static bool HasScale
        {
            get { return LeanTouch.Fingers.Count >= 2 || Input.GetAxis(_SCROLL_WHEEL) != 0f; }
        }

        /// <summary>
        /// 本帧的缩放增量：0 为不变，张开双指或向前滚动为正
        /// </summary>
        public static float PinchScale
        {
            get
            {
                if (LeanTouch.Fingers.Count >= 2)
                {
                    return LeanTouch.PinchScale - 1f;
                }
                return Input.GetAxis(_SCROLL_WHEEL);
            }
        }

        /// <summary>
        /// 触点是否在 UI 上
        /// </summary>
        public static bool IsOverUI
        {
            get { return UICamera.isOverUI; }
        }

        /// <summary>
        /// 从触点（没有手指时为鼠标位置）发出射线，返回碰到的物体，没有碰到返回 null
        /// </summary>
        public static RaycastHit? GetRaycastHit(Camera camera, int layerMask)
        {
            if (camera == null)
            {
                return null;
            }
            Vector2 position = LeanTouch.Fingers.Count > 0 ? LeanTouch.Fingers[0].ScreenPosition : (Vector2)Input.mousePosition;
            RaycastHit hit;
            if (Physics.Raycast(camera.ScreenPointToRay(position), out hit, Mathf.Infinity, layerMask))
            {
                return hit;
            }
            return null;
        }
    }
}
