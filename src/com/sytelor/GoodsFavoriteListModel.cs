/*
 * Defines the favorites list call. The request carries only the access token. The response fills a
 * list of entries, each holding just an id, from a JSON array.
 */
using System.Collections.Generic;

using LitJson;

namespace com.sytelor
{
    public class GoodsFavoriteListItem : ItemModel
    {
        public string id;

        public GoodsFavoriteListItem() { }
    }

    public class GoodsFavoriteListRequestModel : RequestModel
    {
        public string access_token;

        public GoodsFavoriteListRequestModel(TokenResponseModel token)
        {
            access_token = token.access_token;
        }
    }

    public class GoodsFavoriteListResponseModel : ResponseModel
    {
        public List<GoodsFavoriteListItem> list;

        public GoodsFavoriteListResponseModel() { }

        /// <summary>
        /// Overwrites any previous list. Each entry keeps only the id key from its JSON object.
        /// </summary>
        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<GoodsFavoriteListItem>>(json);
        }
    }
}
