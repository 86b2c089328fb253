/*
 * Paving image roles numbered 0 to 2: thumbnail, mask and gap.
 */
namespace com.sytelor
{
    public enum PavingType
    {
        Thumbnail,
        Mask,
        Gap
    }
}
