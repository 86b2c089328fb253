/*
 * One space case entry with a picture and an optional linked 3D room scene. HasRoomScene treats
 * the room_scene_id "0" as meaning no scene. IsDownloadAsset looks the id up in ModelInfo's room
 * scene list, downloads the scene when it is missing or needs an update, and then opens it.
 * OpenScene instead opens by id through ModelManager without those checks, and GetImage picks the
 * image folder by login state.
 */
using System.Collections.Generic;

using UnityEngine;

namespace com.sytelor
{
    /// <summary>空间案例列表</summary>
    public class SpaceCaseListItem : ItemModel
    {
        public string space_id;

        //主键ID
        public string name;

        //名称
        public string room_scene_id;

        //关联3D场景ID
        public string picture;

        //案例图

        /* ---------------------------------------------------------------- */
        /* --- 回调 --- */

        public SpaceCaseListItem() { }

        /// <summary>是否有关联3D场景</summary>
        public bool HasRoomScene()
        {
            // room_scene_id must be non-null because Equals is called on it. Any value other than
            // "0" counts as linked, even if no scene with that id exists.
            if(room_scene_id.Equals("0"))
            {
                return false;
            }

            return true;
        }

        /// <summary>获取名称</summary>
        public string GetName()
        {
            return name;
        }

        /// <summary>下载3D场景</summary>
        public void IsDownloadAsset(System.Action<GameObject> callback = null)
        {
            // The scene list is requested for the current login state. A failed request or a null
            // list sends null to the callback.
            ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (KeyValuePair<bool, RoomSceneListResponseModel> kvp) =>
            {
                if(kvp.Key == true && kvp.Value.list != null)
                {
                    //对应3D场景
                    RoomSceneListItem target = kvp.Value.list.Find((RoomSceneListItem item) =>
                    {
                        return item.id.Equals(room_scene_id);
                    });

                    // When no scene matches the id, the callback gets null.
                    if(target != null)
                    {
                        // A scene that needs an update is downloaded again even if it is already
                        // present. An up-to-date scene opens at once when downloaded, otherwise
                        // after the download.
                        if(target.NeedUpdate() == false)
                        {
                            if(target.IsDownLoad() == true)
                            {
                                target.OpenRoomScene(callback);
                            }
                            else
                            {
                                target.DownloadAsset((float progress) =>
                                {
                                    // Opening waits until reported progress exceeds 0.99, so a
                                    // report of 0.99 does not open the scene but 1.0 does.
                                    if(progress > 0.99f)
                                    {
                                        target.OpenRoomScene(callback);
                                    }
                                });
                            }
                        }
                        else
                        {
                            target.DownloadAsset((float progress) =>
                            {
                                if(progress > 0.99f)
                                {
                                    target.OpenRoomScene(callback);
                                }
                            });
                        }
                    }
                    else if(callback != null)
                    {
                        callback(null);
                    }
                }
                else
                {
                    if(callback != null)
                    {
                        callback(null);
                    }
                }
            });
        }

        /// <summary>获取更多</summary>
        public void GetMoreScene(System.Action<List<RoomSceneListItem>> callback)
        {
            // Passes null first and space_id second; StyleCaseListItem passes style_id first and
            // null second.
            ModelManager.OnGetMoreRoomScene(null, space_id, callback);
        }

        /// <summary>打开3D场景</summary>
        public void OpenScene(System.Action<GameObject> callback = null)
        {
            ModelManager.OnOpenRoomSceneById(room_scene_id, callback);
        }

        /// <summary>获取资源贴图</summary>
        public void GetImage(System.Action<Texture2D> callback)
        {
            if(callback == null)
            {
                return;
            }

            string _directory;
            // Logged-in users load from User_LibraryDirectory, guests from
            // Official_Image_LibraryDirectory.
            if(AppConfig.IsLogined == true)
            {
                _directory = AppConfig.User_LibraryDirectory;
            }
            else
            {
                _directory = AppConfig.Official_Image_LibraryDirectory;
            }

            AssetUtility.LoadImageImmediate(_directory, picture, (Texture2D tex2D) =>
            {
                callback(TextureUtility.Setting(tex2D, false, TextureWrapMode.Clamp));
            });
        } //end method
    }
}
