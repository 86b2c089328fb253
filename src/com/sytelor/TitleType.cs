/*
 * Title styles starting at 1: Text 1, Picture 2, TextAndPicture 3.
 */
namespace com.sytelor
{
    public enum TitleType
    {
        Text = 1,
        Picture,
        TextAndPicture
    }
}
