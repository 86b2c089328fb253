/*
 * Groups the cases under one space; GetListCount gives 0 when case_list is null, and GetMoreScene
 * asks ModelManager for more room scenes for space_id, passing null as the first argument.
 */
using System;
using System.Collections.Generic;

namespace com.sytelor
{
	public class SpaceCaseListDictItem : ItemModel
	{
		public string id;
		public string space_id;
		public string name;
		public string description;
		public string title;
		public List<SpaceCaseListItem> case_list;

		public SpaceCaseListDictItem(): base()
		{
			
		}

		public int GetListCount()
		{
			if (case_list != null)
				return case_list.Count;
			else
				return 0;
		}

		public void GetMoreScene(Action<List<RoomSceneListItem>> callback)
		{
			if (callback == null) return;

			ModelManager.OnGetMoreRoomScene(null, this.space_id, callback);
		}
	}
}
