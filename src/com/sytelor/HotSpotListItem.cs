/*
 * Describes one hotspot placed in a room scene and drives its server calls. The type field holds
 * "0" for navigation and "1" for furniture: the second constructor writes it from a HotSpotType,
 * and GetHotSpotType reads it back. Position and ids are all kept as strings. The navigation
 * methods hand this item or its ids to ModelInfo and report results through callbacks. A null
 * callback makes each of them return without contacting the server.
 */
using System;
using Lean;
using UnityEngine;

namespace com.sytelor
{
    public class HotSpotListItem : ItemModel
    {
        public string id;
        /// <summary>场景跳转:0 家具:1</summary>
        public string type;
        public string name;
        public string world_position_x;
        public string world_position_y;
        public string world_position_z;
        public string room_scene_id;

        public string hotspot_room_scene_id;
        public string hotspot_soft_outfit_id;

        public HotSpotListItem() { }

        /// <summary>新增热点</summary>
        public HotSpotListItem(HotSpotType type, Vector3 vec)
        {
            id = string.Empty;
            if (type == HotSpotType.Navigation)
            {
                this.type = "0";
            }
            else
            {
                this.type = "1";
            }
            // The Chinese default name is used only when the language is exactly "Chinese"; every
            // other language gets the English one.
            name = LeanLocalization.CurrentLanguage == "Chinese" ? "未命名" : "Untitled";
            // Written with a decimal point, whatever the device locale is.
            world_position_x = vec.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
            world_position_y = vec.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
            world_position_z = vec.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Ties the new hotspot to the scene currently shown, so
            // AppConfig.CurrentRoomSceneInstance must be set before this constructor runs.
            room_scene_id = AppConfig.CurrentRoomSceneInstance.id;
            hotspot_room_scene_id = string.Empty;
            hotspot_soft_outfit_id = string.Empty;
        }

        /// <summary>获取热点类型</summary>
        public HotSpotType GetHotSpotType()
        {
            // Any value other than "1", including null or an unexpected code, falls back to
            // Navigation.
            HotSpotType hotSpotType = HotSpotType.Navigation;
            switch (type)
            {
                case "0":
                    break;
                case "1":
                    hotSpotType = HotSpotType.Furniture;
                    break;
            }
            return hotSpotType;
        }

        /// <summary>设置名称</summary>
        public void SetName(string value)
        {
            name = value;
        }

        /// <summary>设置导航ID</summary>
        public void SetNavigationRoomId(RoomSceneListItem item)
        {
            hotspot_room_scene_id = item.id;
        }

        /// <summary>获取导航</summary>
        public void GetNavigationRoom(Action<RoomSceneListItem> callback)
        {
            if (callback == null)
            {
                return;
            }
            ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (kvp) =>
            {
                if (!kvp.Key)
                {
                    callback(null);
                    return;
                }
                if (kvp.Value.list == null)
                {
                    callback(null);
                    return;
                }
                // If no scene matches the stored target id, the callback is never invoked, unlike
                // the two failure cases above.
                var item = kvp.Value.list.Find(item2 => { return item2.id.Equals(hotspot_room_scene_id); });
                if (item != null)
                {
                    callback(item);
                }
            }, false);
        }

        /// <summary>删除导航</summary>
        public void RemoveNavigation(Transform trans, Action<bool> callback)
        {
            if (callback == null)
            {
                return;
            }
            ModelInfo.DeleteHotSpot((kvp) =>
            {
                if (kvp.Key)
                {
                    // The local entry is removed only after the server confirms the deletion, so a
                    // failed delete leaves the hotspot in the manager.
                    Singleton<HotspotManager>.Instance.RemoveToHotSpotDict(trans);
                    callback(true);
                }
                else
                {
                    callback(false);
                }
            }, id);
        }

        /// <summary>保存导航信息</summary>
        public void SaveNavigationInfo(Action<bool> callback)
        {
            if (callback == null)
            {
                return;
            }
            ModelInfo.AddHotSpot((kvp) =>
            {
                // Only the success flag is forwarded; the response body is dropped.
                callback(kvp.Key);
            }, this);
        }
    }
}
