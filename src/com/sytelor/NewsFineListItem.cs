/*
 * One featured news entry holding its title, picture name, counters, creation time and link. It
 * also has helpers that load the picture, open the link in an in-app web view with the title, and
 * format the creation time.
 */
using UnityEngine;

namespace com.sytelor
{
    /// <summary>精选动态列表</summary>
    public class NewsFineListItem : ItemModel
    {
        public string id;
        public string category_id;

        //分类ID
        public string title;

        //标题
        public string picture;

        //图片
        public string click;

        //关注
        public string praise;

        //点赞
        public string creation_time;

        //日期
        public string url;		//超链接

        public NewsFineListItem() { }

        public void GetPicture(System.Action<Texture2D> callback)
        {
            // With a null callback, the image is not loaded at all.
            if(callback == null)
            {
                return;
            }

            AssetUtility.LoadImageImmediate(AppConfig.Official_Image_NewsDirectory, picture, (Texture2D tex2D) =>
            {
                // Each loaded texture goes through TextureUtility.Setting with clamp wrapping
                // before the caller receives it.
                callback(TextureUtility.Setting(tex2D, true, TextureWrapMode.Clamp));
            });
        }

        /// <summary>打开连接</summary>
        public void OpenURL()
        {
            NativeManager.OpenUrlInWebView(url, title);
        }

        /// <summary>时间格式转换</summary>
        public string GetTime()
        {
            return DateTimeUtility.ConvertToUniversalTime(creation_time, false);
        }
    } //end model
}
