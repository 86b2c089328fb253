/*
 * Passes itself to AppManager's RegisterUpdateObject when enabled and to DeregisterUpdateObject
 * when disabled. OnUpdate does nothing until a subclass overrides it, and overrides of OnEnable or
 * OnDisable must call base to keep registration.
 */
using UnityEngine;

namespace com.sytelor
{
    public class BaseMonoBehaviour : MonoBehaviour, IUpdate
    {
        protected virtual void OnEnable()
        {
            Singleton<AppManager>.Instance.RegisterUpdateObject(this);
        }

        protected virtual void OnDisable()
        {
            if(null != Singleton<AppManager>.Instance)
            {
                Singleton<AppManager>.Instance.DeregisterUpdateObject(this);
            }
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }
    }
}
