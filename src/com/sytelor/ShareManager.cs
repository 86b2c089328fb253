using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 分享到微信好友、微信朋友圈、QQ，以及保存图片到相册
    /// </summary>
    public class ShareManager : Singleton<ShareManager>
    {
        private ShareSDK _shareSDK;

        private ShareSDK _SDK
        {
            get
            {
                if (_shareSDK == null)
                {
                    _shareSDK = gameObject.AddComponent<ShareSDK>();
                    _shareSDK.shareHandler = _OnShareResult;
                }
                return _shareSDK;
            }
        }

        #region 分享链接

        public void ShareUrlToWeChatFriend(string imageUrl, string title, string url, string text)
        {
            _ShareUrl(PlatformType.WeChat, imageUrl, title, url, text);
        }

        public void ShareUrlToWeChatMoment(string imageUrl, string title, string url, string text)
        {
            _ShareUrl(PlatformType.WeChatMoments, imageUrl, title, url, text);
        }

        public void ShareUrlToQQ(string imageUrl, string title, string url, string text)
        {
            _ShareUrl(PlatformType.QQ, imageUrl, title, url, text);
        }

        #endregion

        #region 分享图片

        public void ShareLocalImageToWeChatFriend(string imagePath)
        {
            _ShareImage(PlatformType.WeChat, imagePath);
        }

        public void ShareLocalImageToWeChatMoment(string imagePath)
        {
            _ShareImage(PlatformType.WeChatMoments, imagePath);
        }

        public void ShareLocalImageToQQ(string imagePath)
        {
            _ShareImage(PlatformType.QQ, imagePath);
        }

        /// <summary>
        /// 分享网络图片到微信好友
        /// </summary>
        public void ShareUrlImageToWeChatFriend(string imageUrl)
        {
            _ShareImage(PlatformType.WeChat, imageUrl);
        }

        public void ShareUrlImageToQQ(string imageUrl)
        {
            _ShareImage(PlatformType.QQ, imageUrl);
        }

        /// <summary>
        /// 保存图片到相册，showPrompt 为 true 时提示保存成功
        /// </summary>
        public void ShareImageToAlbum(Texture2D tex2D, string name = null, bool showPrompt = true)
        {
            if (tex2D == null)
            {
                PopupManager.Prompt("图片保存失败");
                return;
            }
            NativeManager.SaveToGallery(tex2D, name);
            if (showPrompt)
            {
                PopupManager.Prompt("图片已保存到相册");
            }
        }

        #endregion

        private void _ShareUrl(PlatformType platform, string imageUrl, string title, string url, string text)
        {
            ShareContent content = new ShareContent();
            content.SetTitle(title);
            content.SetText(text);
            content.SetUrl(url);
            // QQ 使用标题链接
            content.SetTitleUrl(url);
            _SetImage(content, imageUrl);
            content.SetShareType(ContentType.Webpage);
            _SDK.ShareContent(platform, content);
        }

        private void _ShareImage(PlatformType platform, string image)
        {
            ShareContent content = new ShareContent();
            _SetImage(content, image);
            content.SetShareType(ContentType.Image);
            _SDK.ShareContent(platform, content);
        }

        /// <summary>
        /// 网络图片用地址，本地图片用路径
        /// </summary>
        private static void _SetImage(ShareContent content, string image)
        {
            if (string.IsNullOrEmpty(image))
            {
                return;
            }
            if (image.StartsWith("http://") || image.StartsWith("https://"))
            {
                content.SetImageUrl(image);
            }
            else
            {
                content.SetImagePath(image);
            }
        }

        private void _OnShareResult(int reqID, ResponseState state, PlatformType type, Hashtable data)
        {
            switch (state)
            {
                case ResponseState.Success:
                    PopupManager.Prompt("分享成功");
                    break;
                case ResponseState.Fail:
                    Debug.Log("分享失败: " + (data != null ? data["error_msg"] : null));
                    PopupManager.Prompt("分享失败");
                    break;
                case ResponseState.Cancel:
                    PopupManager.Prompt("取消分享");
                    break;
            }
        }
    }
}
