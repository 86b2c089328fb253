/*
 * Texture upload categories numbered 0 to 2: normal, uploadpicture and cullpicture.
 */
namespace com.sytelor
{
    public enum TextureUploadPathType
    {
        normal,//普通图片
        uploadpicture,
        cullpicture
    }
}
