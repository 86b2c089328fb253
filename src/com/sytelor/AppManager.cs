/*
 * Drives per-frame work for objects registered through RegisterUpdateObject and handles the Escape
 * key per platform. It also shows or hides the mobile status bar as the orientation changes, and
 * on destroy saves each local store whose AppConfig flag is set. Start turns every flag off
 * through SetUseState, so a store is saved only if other code sets its flag after Start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class AppManager : Singleton<AppManager>
    {
        /// <summary>
        /// 消息循环
        /// </summary>
        private List<IUpdate> _updateObjects = new List<IUpdate>();

        /// <summary>
        /// 屏幕方向
        /// </summary>
        private ScreenOrientation _orientation;

        /// <summary>
        /// 注册消息
        /// </summary>
        /// <param name="obj">Object.</param>
        public void RegisterUpdateObject(IUpdate obj)
        {
            // The Contains guard stores each object once, so it gets a single OnUpdate per frame
            // however often it registers.
            if (!_updateObjects.Contains(obj))
            {
                _updateObjects.Add(obj);
            }
        }

        /// <summary>
        /// 解注册消息
        /// </summary>
        /// <param name="obj">Object.</param>
        public void DeregisterUpdateObject(IUpdate obj)
        {
            if (_updateObjects.Contains(obj))
            {
                _updateObjects.Remove(obj);
            }
        }

        private void Start()
        {
            SetUseState();
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            // Count is read on every pass, so an object registered during this loop is updated in
            // the same frame.
            for (int i = 0; i < _updateObjects.Count; i++)
            {
                _updateObjects[i].OnUpdate(deltaTime);
            }

            if (UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // On Windows, Escape switches between fullscreen and windowed.
                    ResolutionUtility.SetResolution(!Screen.fullScreen);
                }
            }
            else if (UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    AndroidUtility.OnBackHome();
                }
            }

            // The status bar changes only when the orientation changes. _orientation starts at the
            // enum default, so the first frame with a different orientation applies the setting
            // once.
            if (Application.isMobilePlatform && _orientation != Screen.orientation)
            {
                // Portrait shows the status bar; any other orientation hides it.
                if (Screen.orientation == ScreenOrientation.Portrait)
                {
                    NativeManager.SetStatusBarHidden(false);
                }
                else
                {
                    NativeManager.SetStatusBarHidden(true);
                }
                _orientation = Screen.orientation;
            }
        }

        private void OnDestroy()
        {
            if (AppConfig.IsUsedSearchHistory)
                SearchHistory.SaveHistory();

            if (AppConfig.IsUsedLocalQuotation)
                LocalQuotation.Save();

            if (AppConfig.IsUsedClientInfo)
                ClientInfo.SaveScene();

            if (AppConfig.IsUsedLocalRoomScene)
                LocalRoomSceneModel.Save();

            if (AppConfig.IsUsedRoomSceneInfo)
                RoomSceneInfo.Save(null);

            if (AppConfig.IsUsedLocalOrderCar)
                LocalOrderCarManager.Save();

            if (AppConfig.IsUsedLocalCullInfo)
                CullPictureInfoManager.Save();

            base.OnDestroy();
        }

        /// <summary>
        /// Called from Start, so any flag set to true before Start is overwritten with false.
        /// </summary>
        private void SetUseState()
        {
            AppConfig.IsUsedSearchHistory = false;
            AppConfig.IsUsedLocalQuotation = false;
            AppConfig.IsUsedClientInfo = false;
            AppConfig.IsUsedLocalRoomScene = false;
            AppConfig.IsUsedRoomSceneInfo = false;
            AppConfig.IsUsedLocalOrderCar = false;
            AppConfig.IsUsedLocalCullInfo = false;
        }
    }
}
