/*
 * Image encoding choice for saving or upload: JPG is 0, PNG is 1.
 */
namespace com.sytelor
{
    public enum ImageFormatType
    {
        JPG,
        PNG,
    }
}
