// Stand-in for the share SDK (ShareSDK for Unity): no chat app is installed here, so each share is recorded and answered as failed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat = 22, WeChatMoments = 23, QQ = 24 }
    public enum ContentType { Auto = 0, Text = 1, Image = 2, Webpage = 4 }
    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }

    public partial class ShareContent
    {
        readonly Hashtable m_Params = new Hashtable();
        public void SetTitle(string title) { m_Params["title"] = title; }
        public void SetText(string text) { m_Params["text"] = text; }
        public void SetUrl(string url) { m_Params["url"] = url; }
        public void SetTitleUrl(string url) { m_Params["titleUrl"] = url; }
        public void SetImagePath(string path) { m_Params["imagePath"] = path; }
        public void SetImageUrl(string url) { m_Params["imageUrl"] = url; }
        public void SetShareType(ContentType type) { m_Params["type"] = type; }
        public Hashtable GetShareParamsHashtable() { return m_Params; }
    }

    public partial class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
        public EventHandler shareHandler;

        /// <summary>Every share asked for, with its platform, for a reader to check.</summary>
        public static readonly List<KeyValuePair<PlatformType, Hashtable>> Shared = new List<KeyValuePair<PlatformType, Hashtable>>();
        int m_ReqID;

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            int reqID = ++m_ReqID;
            Shared.Add(new KeyValuePair<PlatformType, Hashtable>(platform, content.GetShareParamsHashtable()));
            if (shareHandler != null)
                shareHandler(reqID, ResponseState.Fail, platform, new Hashtable { { "error_msg", "client not installed" } });
            return reqID;
        }
    }
}
