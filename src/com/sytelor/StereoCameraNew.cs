/*
 * Gives the camera a side-by-side stereo mode with a right-eye camera and a GyroController,
 * starting in full-screen view. EnableVR switches layout, screen sleep, frame rate, gyro and
 * auto-rotation together. The saved auto-rotate value lives in instance fields, so each component
 * keeps its own.
 */
using UnityEngine;

namespace com.sytelor {
    public class StereoCameraNew : MonoBehaviour {
        public Camera cameraR;
        Camera _cameraL;
        GyroController _gyro;

        bool _isAutoRotateCamera = true;
        bool _hasSavedAutoRotate;

        void Start() {
	        // Builds the right eye by cloning this object when none is assigned.
	        if (cameraR == null) {
                var go = Transform.Instantiate(transform);
                go.name = "Camera Right";
                go.SetParent(transform);
                cameraR = go.GetComponent<Camera>();
                Destroy(go.GetComponent<StereoCameraNew>());
                Destroy(go.GetComponent<PanoramaCameraController>());
                // Removing the clone's AudioListener keeps a single listener in the scene; its
                // BlendImage is replaced with BlendImageNew.
                Destroy(go.GetComponent<AudioListener>());
                Destroy(go.GetComponent<BlendImage>());
                Destroy(go.GetChild(0).gameObject);
                go.gameObject.AddComponent<BlendImageNew>();
                // Zeroing the local transform puts the right eye exactly on the left camera's
                // pose.
                cameraR.transform.localPosition = Vector3.zero;
                cameraR.transform.localRotation = Quaternion.identity;
                cameraR.transform.localScale = Vector3.one;
	        }
	        // The right eye always covers the right half; whether it draws is decided by
	        // _SplitScreen.
	        cameraR.rect = new Rect(0.5f, 0, 0.5f, 1);
            _cameraL = transform.GetComponent<Camera>();
            _gyro = gameObject.AddComponent<GyroController>();
            EnableVR(false, true);
        }

        void LateUpdate()
        {
            // Keeps both eyes at the same zoom.
            cameraR.fieldOfView = _cameraL.fieldOfView;
            // 编辑器环境下使用按键进入VR状态
            if (Application.isEditor && Input.GetKeyUp(KeyCode.V))
            {
                // cameraL占了一半即为分屏vr
                if (_cameraL.rect.width == 0.5f)
                {
                    // 退出vr
                    EnableVR(false, true);
                }
                else
                {
                    EnableVR(true, true);
                }
            }
        }

        public void EnableVR(bool isEnabled, bool splitScreen = true)
        {
            if (isEnabled)
            {
                _SplitScreen(splitScreen);
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                QualitySettingUtility.SetFPS(60);
                // The first EnableVR(true) stores the auto-rotate setting and later calls keep it;
                // EnableVR(false) restores it once and clears the flag.
                if (!_hasSavedAutoRotate)
                {
                    _isAutoRotateCamera = AppConfig.IsAutoRotateCamera;
                    _hasSavedAutoRotate = true;
                }
                AppConfig.IsAutoRotateCamera = false;
                // 延时启动，防止抖动过大
                Invoke("_InvokeEnabel", 0.2f);
            }
            else
            {
                _SplitScreen(false);
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                // Drops back to 30 fps and normal sleep when leaving VR.
                QualitySettingUtility.SetFPS(30);
                if (_hasSavedAutoRotate)
                {
                    AppConfig.IsAutoRotateCamera = _isAutoRotateCamera;
                    _hasSavedAutoRotate = false;
                }
            }
            _gyro.enabled = isEnabled;
        }

        void _InvokeEnabel()
        {
            _gyro.enabled = true;
        }

        /// <summary>
        /// Split puts the left eye on the left half and turns the right camera on; otherwise the
        /// left view fills the screen and the right camera is off.
        /// </summary>
        void _SplitScreen(bool split)
        {
            if (split)
            {
                _cameraL.rect = new Rect(0, 0, 0.5f, 1);
                cameraR.enabled = true;
            }
            else
            {
                _cameraL.rect = new Rect(0, 0, 1, 1);
                cameraR.enabled = false;
            }
        }
    }
}
