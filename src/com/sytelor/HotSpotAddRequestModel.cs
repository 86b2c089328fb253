/*
 * Request for adding a hotspot. It copies the access token and each hotspot field from a
 * HotSpotListItem, then logs every copied value except the token to the Unity console. World
 * position components are strings here, as they are on the item.
 */
using UnityEngine;

namespace com.sytelor
{
	public class HotSpotAddRequestModel : RequestModel
	{
		public string access_token;
		public string id;
		public string type;
		public string name;
		public string world_position_x;
		public string world_position_y;
		public string world_position_z;
		public string room_scene_id;
		public string hotspot_room_scene_id;
		public string hotspot_soft_outfit_id;

		public HotSpotAddRequestModel(TokenResponseModel token, HotSpotListItem item)
		{
			access_token = token.access_token;
			id = item.id;
			type = item.type;
			name = item.name;
			world_position_x = item.world_position_x;
			world_position_y = item.world_position_y;
			world_position_z = item.world_position_z;
			room_scene_id = item.room_scene_id;
			hotspot_room_scene_id = item.hotspot_room_scene_id;
			hotspot_soft_outfit_id = item.hotspot_soft_outfit_id;
			Debug.Log(id);
			Debug.Log(type); 
			Debug.Log(name); 
		Debug.Log(world_position_x); 
		Debug.Log(world_position_y); 
		Debug.Log(world_position_z); 
		Debug.Log(room_scene_id); 
		Debug.Log(hotspot_room_scene_id); 
		Debug.Log(hotspot_soft_outfit_id); 
		}
	}
}
