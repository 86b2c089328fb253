/*
 * Two item models for style cases: StyleCaseListDictItem is one style group holding its case_list,
 * and StyleCaseListItem is a single case with a picture and an optional linked 3D room scene. Both
 * can ask ModelManager for more scenes of their style_id. A case's IsDownloadAsset finds its scene
 * in ModelInfo's room scene list, downloads it when it is missing or needs an update, and opens it
 * once the download is done. GetImage picks the image folder by login state.
 */
using UnityEngine;

using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>风格案例列表</summary>
    public class StyleCaseListDictItem : ItemModel
    {
        public string id;
        //主键ID
        public string style_id;
        //场景风格ID
        public string name;
        //名称
        public string description;
        //描述
        public string title;
        //3D场景服务名称

        public List<StyleCaseListItem> case_list;
        //案例列表

        public StyleCaseListDictItem() { }

        /// <summary>获取图片数量</summary>
        public int GetListCount()
        {
            // A missing case_list counts as zero, so callers need no null check.
            if(case_list != null)
            {
                return case_list.Count;
            }

            return 0;
        }

        /// <summary>获取更多3D场景</summary>
        public void GetMoreScene(System.Action<List<RoomSceneListItem>> callback)
        {
            // With no callback nothing is requested; StyleCaseListItem.GetMoreScene has no such
            // guard and forwards whatever callback it gets.
            if(callback == null)
            {
                return;
            }

            // style_id goes first and null second, the reverse of SpaceCaseListItem, which sends
            // its space_id second.
            ModelManager.OnGetMoreRoomScene(style_id, null, callback);
        }
    } //end class

    /* ----------------------------------------------------------------------------- */

    /// <summary>风格案例列表</summary>
    public class StyleCaseListItem : ItemModel
    {
        public string style_id;        //场景风格ID
        public string name;
        //名称
        public string room_scene_id;
        //关联3D场景ID
        public string picture;        //案例图

        public StyleCaseListItem() { }

        /// <summary>是否有关联3D场景</summary>
        public bool HasRoomScene()
        {
            // room_scene_id must be non-null because Equals is called on it. "0" means no linked
            // scene, and any other value counts as linked.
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

        /// <summary>获取更多3D场景</summary>
        public void GetMoreScene(System.Action<List<RoomSceneListItem>> callback)
        {
            ModelManager.OnGetMoreRoomScene(style_id, null, callback);
        }

        /// <summary>下载3D场景</summary>
        public void IsDownloadAsset(System.Action<GameObject> callback = null)
        {
            // Scenes are looked up for the current login state. If the request fails or its list
            // is null, the callback gets null.
            ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (KeyValuePair<bool, RoomSceneListResponseModel> kvp) =>
            {
                if(kvp.Key == true && kvp.Value.list != null)
                {
                    //对应3D场景
                    RoomSceneListItem target = kvp.Value.list.Find((RoomSceneListItem item) =>
                    {
                        return item.id.Equals(room_scene_id);
                    });

                    // When no scene matches, the callback gets null.
                    if(target != null)
                    {
                        // A scene that needs an update is downloaded again whether or not it is
                        // present; others open at once when already downloaded.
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
                                    // The scene opens only once reported progress exceeds 0.99,
                                    // for example at 1.0 but not at exactly 0.99.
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

        /// <summary>打开3D场景</summary>
        public void OpenScene(System.Action<GameObject> callback = null)
        {
            // Opens directly by id through ModelManager, skipping the download and update checks
            // in IsDownloadAsset.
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
            // Logged-in users read from User_LibraryDirectory, guests from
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
    } //end class
} //end namespace
