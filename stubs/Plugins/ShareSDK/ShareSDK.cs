// Stand-in for the share SDK (ShareSDK for Unity): records each share and reports it done on the next frame, sending nothing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat = 22, WeChatMoments = 23, QQ = 24 }
    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }
    public enum ContentType { Image = 2, Webpage = 4 }

    public partial class ShareContent
    {
        /// <summary>The fields set on the content, by the SDK's key names.</summary>
        public readonly Hashtable fields = new Hashtable();

        public void SetTitle(string title) { fields["title"] = title; }
        public void SetText(string text) { fields["text"] = text; }
        public void SetUrl(string url) { fields["url"] = url; }
        public void SetTitleUrl(string url) { fields["titleUrl"] = url; }
        public void SetImageUrl(string url) { fields["imageUrl"] = url; }
        public void SetImagePath(string path) { fields["imagePath"] = path; }
        public void SetShareType(ContentType type) { fields["shareType"] = (int)type; }
    }

    public partial class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        /// <summary>Every share asked for, in order.</summary>
        public static readonly List<KeyValuePair<PlatformType, ShareContent>> Shared = new List<KeyValuePair<PlatformType, ShareContent>>();

        public EventHandler shareHandler;
        int reqID;

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            Shared.Add(new KeyValuePair<PlatformType, ShareContent>(platform, content));
            int id = ++reqID;
            StartCoroutine(Report(id, platform));
            return id;
        }

        IEnumerator Report(int id, PlatformType platform)
        {
            yield return null;
            if (shareHandler != null) shareHandler(id, ResponseState.Success, platform, new Hashtable());
        }
    }
}
