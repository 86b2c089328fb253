using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Turns this camera with the device while enabled (stereo mode); the gyroscope is switched on
    /// only for that time.
    /// </summary>
    public class GyroController : MonoBehaviour
    {
        /// <summary>
        /// The attitude is right-handed with the screen as reference; turned by 90 degrees about x
        /// and mirrored it becomes the camera's left-handed frame with the device held upright.
        /// </summary>
        static readonly Quaternion _baseRotation = Quaternion.Euler(90, 0, 0);

        void OnEnable()
        {
            Input.gyro.enabled = true;
        }

        void OnDisable()
        {
            Input.gyro.enabled = false;
        }

        void Update()
        {
            Quaternion attitude = Input.gyro.attitude;
            transform.localRotation = _baseRotation * new Quaternion(-attitude.x, -attitude.y, attitude.z, attitude.w);
        }
    }
}
