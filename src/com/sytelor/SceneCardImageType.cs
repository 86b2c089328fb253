/*
 * Scene card content source: IMAGE is 0, ASSET is 1, by declaration order.
 */
namespace com.sytelor
{
    public enum SceneCardImageType
    {
        IMAGE,
        ASSET
    }
}
