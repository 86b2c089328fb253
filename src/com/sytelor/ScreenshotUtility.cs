/*
 * Captures screenshots in Unity, either from the finished screen image or by rendering chosen
 * cameras into a temporary render texture. It can write the pixels as PNG or JPG and hands back a
 * Texture2D. Each coroutine first waits for the end of the frame so the frame is complete before
 * pixels are read. The void wrappers build a camera list and a rect and hand the coroutine to
 * CoroutineManager.Excute. CaptureAreaFromCameras is the shared core: the no-UI, square and
 * full-screen wrappers and the six-face cube map generator all go through it. The cube map
 * generator swaps camera angles and field of view between faces and restores them afterwards.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace com.sytelor
{

    public sealed class ScreenshotUtility
    {
        /// <summary>
        /// Writes a full screenshot to path through ScreenCapture. Only when a callback is given
        /// does it wait for the file and load it back into a texture; without one it returns right
        /// after requesting the capture. A superSize above 1 multiplies the resolution.
        /// </summary>
        public static IEnumerator CaptureScreen(string path, Action<Texture2D> callback = null, int superSize = 0)
        {
            yield return new WaitForEndOfFrame();
            // The screenshot is written to disk later, so the read below waits until the file
            // exists.
            if (File.Exists(path))
            {
                // Removing the old file keeps the wait loop below from finding a stale image and
                // reading it before the new one exists.
                File.Delete(path);
            }
            ScreenCapture.CaptureScreenshot(path, superSize);
            if(null != callback)
            {
                while (!File.Exists(path))
                {
                    yield return null;
                }
                yield return null;
                byte[] datas = File.ReadAllBytes(path);
                // This size is only a starting point, because LoadImage resizes the texture to the
                // decoded image; for example, 1920x1080 with superSize 2 starts as 3840x2160.
                int width = Screen.width, height = Screen.height;
                if (superSize > 1)
                {
                    width *= superSize;
                    height *= superSize;
                }
                Texture2D tex2D = new Texture2D(width, height, TextureFormat.RGB24, false);
                tex2D.LoadImage(datas);
                callback(tex2D);
            }
        }
        /// <summary>
        /// Copies a rectangle of the finished screen image into a new texture and saves it to path
        /// when isSave is set; rect is in screen pixels, as ReadPixels expects.
        /// </summary>
        public static IEnumerator CaptureArea(string path, Rect rect, bool isSave = false, Action<Texture2D> callback = null, int superSize = 0, ImageFormatType imageFormat = ImageFormatType.JPG)
        {
            yield return new WaitForEndOfFrame();
            // Example: a 400x300 rect at (100,50) with superSize 2 on a 1920x1080 screen becomes
            // 800x600, since 800 ≤ 1820 and 600 ≤ 1030.
            if (superSize > 1)
            {
                // Only the size is scaled and the origin is kept, and the rectangle is kept
                // within the screen.
                rect = new Rect(rect.x, rect.y, Mathf.Min(rect.width * superSize, Screen.width - rect.x), Mathf.Min(rect.height * superSize, Screen.height - rect.y));
            }
            // The size is floored to whole pixels, and the texture has no alpha channel and no
            // mipmaps.
            Texture2D tex2D = new Texture2D(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), TextureFormat.RGB24, false);
            // Reads from the render target active at end of frame and places the pixels at the
            // texture's origin.
            tex2D.ReadPixels(rect, 0, 0);
            tex2D.Apply();
            if (isSave)
            {
                // PNG and any format not listed are both written as PNG, and JPG uses quality 100;
                // the same switch recurs in the other capture methods.
                switch (imageFormat)
                {
                    case ImageFormatType.PNG:
                        File.WriteAllBytes(path, tex2D.EncodeToPNG());
                        break;
                    case ImageFormatType.JPG:
                        File.WriteAllBytes(path, tex2D.EncodeToJPG(100));
                        break;
                    default:
                        File.WriteAllBytes(path, tex2D.EncodeToPNG());
                        break;
                }
            }
            if (null != callback)
            {
                callback(tex2D);
            }
        }

        /// <summary>
        /// Renders every camera except UICamera.mainCamera into a full-screen texture, so whatever
        /// that camera draws is left out of the image.
        /// </summary>
        public static void CaptureScreenWithoutUI(Action<Texture2D> callback, bool resetView = false)
        {
            List<Camera> cameras = new List<Camera>(Camera.allCameras);
            cameras.Remove(UICamera.mainCamera);
            // isWidescreen stays true on every path here, so the 4:3 crop in
            // CaptureAreaFromCameras is never applied.
            bool isWidescreen = true;
            // In the new scene the lightmap camera is kept out of the capture, and its render
            // texture is refreshed once the capture returns.
            if (AppConfig.IsNewScene)
            {
                var lightmapCamera = cameras.Find(item => item.name == "Lightmap Camera");
                if (lightmapCamera != null)
                {
                    cameras.Remove(lightmapCamera);
                }
            }

            if (AppConfig.CurrentRoomSceneInstance != null)
            {
                isWidescreen = true;
                // With resetView, every listed camera, not only the main one, gets the room's
                // original rotation and field of view, and also its original position unless the
                // room supports pano share.
                if (resetView)
                {
                    cameras.ForEach(cam =>
                    {

                        if (!AppConfig.CurrentRoomSceneInstance.IsSupportPanoShare())
                        {
                            cam.transform.localPosition = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalPosition();
                        }
                        cam.transform.localEulerAngles = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalRotation();
                        cam.fieldOfView = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalFOV();
                    });
                }
            }


            // Full screen in pixels; CaptureAreaFromCameras renders into a texture of this size.
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            CoroutineManager.Excute(CaptureAreaFromCameras(null, cameras, rect, false, (tex2D) =>
            {
                if (AppConfig.IsNewScene)
                {
                    // The lightmap camera is looked up again from all cameras because it was
                    // removed from the capture list. If it is missing, it is skipped.
                    var lightmapCamera = new List<Camera>(Camera.allCameras).Find(item => item.name == "Lightmap Camera");
                    if (lightmapCamera != null)
                    {
                        lightmapCamera.GetComponent<RenderTextureSetting>().Refresh();
                        // CaptureAreaFromCameras sorted this same list by depth in place, so
                        // cameras[0] is the lowest-depth captured camera, and the lightmap camera
                        // copies its field of view.
                        lightmapCamera.fieldOfView = cameras[0].fieldOfView;
                    }
                }
                // The caller's callback runs only after the lightmap camera has been restored.
                callback(tex2D);
            }, 0, ImageFormatType.JPG, isWidescreen));
        }

        /// <summary>
        /// 截屏为1：1
        /// </summary>
        public static void CaptureScreenRectWithoutUI(Action<Texture2D> callback, bool resetView = false)
        {
            // Camera set-up matches CaptureScreenWithoutUI, except that no lightmap camera is
            // filtered out, so one stays in the list if present.
            List<Camera> cameras = new List<Camera>(Camera.allCameras);
            cameras.Remove(UICamera.mainCamera);
            bool isWidescreen = true;

            if (AppConfig.CurrentRoomSceneInstance != null)
            {
                isWidescreen = true;
                if (resetView)
                {
                    cameras.ForEach(cam =>
                    {

                        if (!AppConfig.CurrentRoomSceneInstance.IsSupportPanoShare())
                        {
                            cam.transform.localPosition = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalPosition();
                        }
                        cam.transform.localEulerAngles = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalRotation();
                        cam.fieldOfView = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalFOV();
                    });
                }
            }
            // extraWidth is how much wider than tall the screen is, so the rect width below equals
            // Screen.height and the capture is square; on 1920x1080, extraWidth is 840 and the
            // rect is 1080x1080.
            float extraWidth = (Screen.width - Screen.height);
            Rect rect = new Rect((extraWidth * 0.5f) / Screen.width, 0, Screen.width - extraWidth, Screen.height);
            // The callback is passed straight through, with no lightmap refresh afterwards.
            CoroutineManager.Excute(CaptureAreaFromCameras(null, cameras, rect, false, callback, 0, ImageFormatType.JPG, isWidescreen));
        }


        /// <summary>
        /// 全景视图截屏(保留UI)
        /// </summary>
        public static void CaptureScreen(Action<Texture2D> callback, bool resetView = false)
        {
            // The UI camera is not removed, so UI is captured along with the scene.
            List<Camera> cameras = new List<Camera>(Camera.allCameras);
            bool isWidescreen = true;

            if (AppConfig.CurrentRoomSceneInstance != null)
            {
                isWidescreen = true;
                // Unlike the no-UI variants, resetView here restores only rotation and field of
                // view; positions are left as they are.
                if (resetView)
                {
                    cameras.ForEach(cam =>
                    {
                        cam.transform.localEulerAngles = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalRotation();
                        cam.fieldOfView = AppConfig.CurrentRoomSceneInstance.GetMainCameraOrignalFOV();
                    });
                }
            }

            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            CoroutineManager.Excute(CaptureAreaFromCameras(null, cameras, rect, false, callback, 0, ImageFormatType.JPG, isWidescreen));
        }

        /// <summary>
        /// 基于相机渲染截屏
        /// </summary>
        public static IEnumerator CaptureAreaFromCameras(string path, List<Camera> cameras, Rect rect, bool isSave = false, Action<Texture2D> callback = null, int superSize = 0, ImageFormatType imageFormat = ImageFormatType.JPG, bool isWidescreen = true)
        {
            // After the frame ends, each camera is rendered again into one render texture and that
            // texture is read, rather than the screen.
            yield return new WaitForEndOfFrame();
            if (superSize > 1)
            {
                // Unlike CaptureArea, the scaled size is not clamped to the screen.
                rect = new Rect(rect.x, rect.y, rect.width * superSize, rect.height * superSize);
            }
            // Sorts the caller's list in place by ascending depth, so cameras render in on-screen
            // stacking order, each drawing over the last in the shared texture; callers that reuse
            // the list see this order.
            cameras.Sort((x, y) => x.depth.CompareTo(y.depth));
            // The 24-bit depth buffer lets each camera depth-test while rendering into the shared
            // texture.
            RenderTexture rt = new RenderTexture(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), 24);
            rt.useMipMap = false;
            if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android))
            {
                // 4x multisampling is used on iPhone and Android only.
                rt.antiAliasing = 4;
            }
            for (int i = 0; i < cameras.Count; i++)
            {
                cameras[i].targetTexture = rt;
                cameras[i].Render();
            }
            // Making rt active is what lets ReadPixels below read the rendered image instead of
            // the screen.
            RenderTexture.active = rt;

            // When not widescreen, the rect is replaced by a centered 4:3 window of full screen
            // height, which drops any superSize scaling; on 1920x1080 that is width 1440 starting
            // at x 240.
            if (!isWidescreen)
            {
                float captureWidth = UnityEngine.Screen.height * (4 / 3f);
                var x = (UnityEngine.Screen.width - captureWidth) * 0.5f;
                rect = new Rect(x, 0, captureWidth, UnityEngine.Screen.height);
            }

            Texture2D tex2D = new Texture2D(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), TextureFormat.RGB24, false);
            tex2D.ReadPixels(rect, 0, 0);
            tex2D.Apply();
            // Clearing targetTexture sends each camera back to rendering to the screen.
            for (int i = 0; i < cameras.Count; i++)
            {
                cameras[i].targetTexture = null;
            }
            RenderTexture.active = null;

            // The pixels are already copied into tex2D, so the render texture is destroyed.
            MonoBehaviour.Destroy(rt);
            if (isSave)
            {
                switch (imageFormat)
                {
                    case ImageFormatType.PNG:
                        File.WriteAllBytes(path, tex2D.EncodeToPNG());
                        break;
                    case ImageFormatType.JPG:
                        File.WriteAllBytes(path, tex2D.EncodeToJPG(100));
                        break;
                    default:
                        File.WriteAllBytes(path, tex2D.EncodeToPNG());
                        break;
                }
            }

            if (null != callback)
            {
                // The texture is not destroyed here, so it stays with whoever receives it.
                callback(tex2D);
            }
        }


        /// <summary>
        /// Captures the area between two corners through a copy of the UI camera and always saves
        /// it as Screenshot.jpg in the share directory, replacing the previous file; the callback
        /// gets that path and the texture. isHD doubles the size.
        /// </summary>
        public static void CaptureScreenWithUICamera(Vector3 leftTop, Vector3 rightBottom, Action<string, Texture2D> callback, bool isHD)
        {
            string path = AppConfig.Official_Share_ScreenShotDirectory + "Screenshot.jpg";

            int superSize = isHD ? 2 : 0;
            // Uses the first registered UIRoot, or finds the object named "UI Root" when the list
            // is null; its manualHeight becomes the reference height for scaling the copy camera.
            UIRoot uiRoot = UIRoot.list == null ? GameObject.Find("UI Root").GetComponent<UIRoot>() : UIRoot.list[0];
            int referHeight = uiRoot.manualHeight;
            CoroutineManager.Excute(CaptureAreaFromCamera(path, UICamera.mainCamera, leftTop, rightBottom, referHeight, true, (tex2D) =>
            {
                if (null != callback)
                {
                    callback.Invoke(path, tex2D);
                }
                return;
            }, superSize, ImageFormatType.JPG));
        }


        public static IEnumerator CaptureAreaFromCamera(string path, Camera camera, Vector3 leftTop, Vector3 rightBottom, int referHeight, bool isSave = false, Action<Texture2D> callback = null, int superSize = 0, ImageFormatType imageFormat = ImageFormatType.JPG)
        {
            yield return new WaitForEndOfFrame();
            // The share of the reference height that the area covers; for example, 540 of 1080
            // gives 0.5, halving the orthographic size so the copy frames only that height.
            float scaleHeight = Mathf.Abs(leftTop.y - rightBottom.y) / referHeight;
            // The temporary camera takes the source camera's parent, rotation, scale, clearing,
            // culling, projection and clip planes so it sees the same content, but is centered on
            // the area.
            Camera cam = new GameObject("Capture Camera").AddComponent<Camera>();
            cam.transform.SetParent(camera.transform.parent);
            cam.transform.localRotation = camera.transform.localRotation;
            cam.transform.localScale = camera.transform.localScale;
            // Midpoint of the two corners; z is 0 because only x and y are passed.
            cam.transform.localPosition = new Vector3(leftTop.x + rightBottom.x, leftTop.y + rightBottom.y) * 0.5f;
            cam.clearFlags = camera.clearFlags;
            cam.cullingMask = camera.cullingMask;
            cam.orthographic = camera.orthographic;
            cam.orthographicSize = camera.orthographicSize * scaleHeight;
            cam.nearClipPlane = camera.nearClipPlane;
            cam.farClipPlane = camera.farClipPlane;
            cam.rect = camera.rect;
            cam.depth = -10;
            // The area size comes from the distance between the corners; x and y are moved to zero
            // before reading.
            Rect rect = new Rect(leftTop.x, leftTop.y, Mathf.Abs(rightBottom.x - leftTop.x), System.Math.Abs(leftTop.y - rightBottom.y));
            if (superSize > 1)
            {
                rect = new Rect(rect.x, rect.y, rect.width * superSize, rect.height * superSize);
            }
            float w = rect.width;
            float h = rect.height;
            // Width is capped at 4096 on mobile or 8192 elsewhere, with height scaled to keep the
            // aspect ratio, and height is checked only when width fits; on mobile, 5000x2500
            // becomes 4096x2048.
            int maxSize = Application.isMobilePlatform ? 4096 : 8192;
            if (w > maxSize)
            {
                rect.width = maxSize;
                rect.height = h * maxSize / w;
            }
            else if (h > maxSize)
            {
                rect.width = w * maxSize / h;
                rect.height = maxSize;
            }
            RenderTexture rt = new RenderTexture(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), 24);
            rt.useMipMap = false;
            cam.targetTexture = rt;
            cam.Render();
            RenderTexture.active = rt;
            Texture2D tex2D = new Texture2D(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), TextureFormat.RGB24, false);
            // Setting the center to half the size puts the rect's corner at the origin, so the
            // whole render texture is read.
            rect.center = new Vector2(rect.width, rect.height) * 0.5f;
            tex2D.ReadPixels(rect, 0, 0);
            tex2D.Apply();
            cam.targetTexture = null;
            RenderTexture.active = null;
            MonoBehaviour.Destroy(rt);
            if (isSave)
            {
                switch (imageFormat)
                {
                    case ImageFormatType.PNG:
                        File.WriteAllBytes(path, tex2D.EncodeToPNG());
                        break;
                    case ImageFormatType.JPG:
                        File.WriteAllBytes(path, tex2D.EncodeToJPG(100));
                        break;
                    default:
                        File.WriteAllBytes(path, tex2D.EncodeToPNG());
                        break;
                }
            }
            if (null != callback)
            {
                callback(tex2D);
            }
            // The temporary camera is destroyed only after the callback has run.
            MonoBehaviour.Destroy(cam.gameObject);
        }

        /// <summary>
        /// Renders six 90-degree faces of a cube map from the scene cameras and returns them as
        /// filename/texture pairs; isCache also saves each face as a JPG in the share directory. It
        /// exits at once when there is neither a callback nor caching.
        /// </summary>
        public static IEnumerator CubmapGenerator(Action<List<KeyValuePair<string, Texture2D>>> callback, Action<float> onProgress = null, bool isCache = false, int imageSize = 1024)
        {
            if (null == callback && !isCache)
            {
                yield break;
            }

            List<Camera> cameras = new List<Camera>(Camera.allCameras);
            cameras.Remove(UICamera.mainCamera);
            CameraData[] camDatas = new CameraData[cameras.Count];
            // This copy is taken before the lightmap camera is removed, so the restore loop below
            // covers that camera too.
            List<Camera> savedCameras = new List<Camera>(cameras);
            for (int i = 0; i < cameras.Count; i++)
            {
                Camera cam = cameras[i];
                camDatas[i] = new CameraData(cam.fieldOfView, cam.transform.localEulerAngles);
                // At 90 degrees the six faces meet edge to edge.
                cam.fieldOfView = 90;
                PanoramaCameraController controller = cam.transform.GetComponent<PanoramaCameraController>();
                if (null != controller)
                {
                    // Controllers are turned off for the capture and turned back on in the restore
                    // loop.
                    controller.enabled = false;
                }
            }

            if (AppConfig.IsNewScene)
            {
                var instance = cameras.Find(item => item.name == "Lightmap Camera");
                // Resizes the lightmap render texture to the face size before that camera leaves
                // the list. If the camera is missing, this is skipped.
                if (instance != null)
                {
                    instance.GetComponent<RenderTextureSetting>().Refresh(imageSize, imageSize);
                }
                var lightmapCamera = cameras.Find(item => item.name == "Lightmap Camera");
                if (lightmapCamera != null)
                {
                    cameras.Remove(lightmapCamera);
                }
            }

            string[] imageNames = new string[]
            {
                "Right",
                "Left",
                "Up",
                "Down",
                "Front",
                "Back",
            };
            // Euler angles per face, in the same order as imageNames: x tilts (-90 for Up, 90 for
            // Down) and y turns (90 for Right, -90 for Left, 180 for Back).
            Vector3[] direction = new Vector3[]
            {
                new Vector3(0,90),
                new Vector3(0,-90),
                new Vector3(-90,0),
                new Vector3(90,0),
                new Vector3(0,0),
                new Vector3(0,180),
            };
            Rect rect = new Rect(0, 0, imageSize, imageSize);
            List<KeyValuePair<string, Texture2D>> list = new List<KeyValuePair<string, Texture2D>>();
            for (int orientation = 0; orientation < direction.Length; orientation++)
            {
                for (int i = 0; i < cameras.Count; i++)
                {
                    // World-space angles are set here, while the restore loop below writes local
                    // angles.
                    cameras[i].transform.eulerAngles = direction[orientation];
                }
                string filename = imageNames[orientation] + ".jpg";
                string path = System.IO.Path.Combine(AppConfig.Official_Share_ScreenShotDirectory, filename);
                // Yielding the nested coroutine waits until this face is captured, one
                // end-of-frame wait per face; isCache decides whether it is saved, as Right.jpg
                // for the first face.
                yield return CaptureAreaFromCameras(path, cameras, rect, isCache, (tex2D) =>
                {
                    list.Add(new KeyValuePair<string, Texture2D>(filename, tex2D));
                }, 0, ImageFormatType.JPG, true);
                if (null != onProgress)
                {
                    // Share of faces done so far: after the third face this is 3/6 = 0.5.
                    float progress = (float)(orientation + 1) / (float)direction.Length;
                    onProgress(progress);
                }
            }
            for (int i = 0; i < savedCameras.Count; i++)
            {
                Camera cam = savedCameras[i];
                // camDatas was filled in the same order as savedCameras, so these indices line
                // up.
                cam.fieldOfView = camDatas[i].FieldOfView;
                cam.transform.localEulerAngles = camDatas[i].LocalEulerAngles;
                PanoramaCameraController controller = cam.transform.GetComponent<PanoramaCameraController>();
                if (null != controller)
                {
                    controller.enabled = true;
                }
            }

            if (AppConfig.IsNewScene)
            {
                var lightmapCamera = new List<Camera>(Camera.allCameras).Find(item => item.name == "Lightmap Camera");
                if (lightmapCamera != null)
                {
                    lightmapCamera.GetComponent<RenderTextureSetting>().Refresh();
                    // cameras was sorted by depth during the captures, so cameras[0] is the
                    // lowest-depth camera, and its field of view has already been restored above.
                    lightmapCamera.fieldOfView = cameras[0].fieldOfView;
                }
            }

            if (null != callback)
            {
                // The list holds six pairs in imageNames order, Right first, since each capture
                // adds exactly one.
                callback(list);
            }
        }

        /// <summary>
        /// Snapshot of one camera's field of view and local Euler angles, taken before the cube map
        /// capture and read back afterwards.
        /// </summary>
        private struct CameraData
        {
            public CameraData(float fieldOfView, Vector3 localEulerAngles)
            {
                _fieldOfView = fieldOfView;
                _localEulerAngles = localEulerAngles;
            }

            public float FieldOfView
            {
                get { return _fieldOfView; }
            }

            public Vector3 LocalEulerAngles
            {
                get { return _localEulerAngles; }
            }

            private float _fieldOfView;
            private Vector3 _localEulerAngles;
        }
    }
}
