/*
 * Poster layouts starting at 1, so Phone_Width is 2 and Phone_Height is 3.
 */
namespace com.sytelor
{
    public enum PosterType
    {
        IPad = 1,
        Phone_Width,
        Phone_Height
    }
}
