/*
 * Seven panorama image slots: a thumbnail plus six face directions, numbered 0 to 6.
 */
namespace com.sytelor
{
    public enum PanoramaType
    {
        Thumbnail,
        Front,
        Back,
        Left,
        Right,
        Up,
        Down
    }
}
