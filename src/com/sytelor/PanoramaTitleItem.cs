/*
 * One title entry from the server, holding an id and a name.
 */
namespace com.sytelor
{
    public class PanoramaTitleItem : ItemModel
    {
#pragma warning disable 0649
        public string id;							//全景ID
        public string name;
#pragma warning restore 0649
    }
}
