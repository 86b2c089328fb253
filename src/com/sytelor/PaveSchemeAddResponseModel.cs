/*
 * Response to adding a paving scheme; JsonToObject parses the JSON into a wrapper whose item field
 * holds the new scheme.
 */
using LitJson;
using UnityEngine;

namespace com.sytelor
{
	public class PaveSchemeAddResponseModel : ResponseModel
	{
		public PaveSchemeListDictItem dictItem;

		public PaveSchemeAddResponseModel()
		{
			isWriteToCache = false;
		}
		
		public void JsonToObject(string json)
		{
			dictItem = JsonMapper.ToObject<PaveSchemeListDictItem>(json);
		}
	}
}
