/*
 * Image size choice for house scenes: Small is 0, Large is 1.
 */
namespace com.sytelor
{
    public enum HouseSceneImageType
    {
        Small,//小图
        Large,//大图
    }
}
