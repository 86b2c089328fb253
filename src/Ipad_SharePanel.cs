/*
 * Slides in a share sheet for a quotation URL and shares it to WeChat or QQ. OnOpen shows _root,
 * plays the position tween forward and stores the URL; OnClose reverses the tween, and its finish
 * handler deactivates _root only once closed. Each share button shows a loading popup and fetches
 * the store info. It then builds a title from the store name and a summary from the locally saved
 * quotation: up to two product names, the total piece count and the total price.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ipad_SharePanel : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Plain assignment replaces any earlier onClick handler on these buttons rather than
        // adding to it.
        UIEventListener.Get(_cancelButton).onClick = OnCancelButtonClick;
        UIEventListener.Get(_windowButton).onClick = OnWindowButtonClick;
        UIEventListener.Get(_wechatButton).onClick = OnWeChatButtonClick;
        UIEventListener.Get(_qqButton).onClick = OnQQButtonClick;

        // onFinished fires after both forward and reverse plays, which is why HideButtons checks
        // isOpen.
        EventDelegate.Add(_posTween.onFinished, HideButtons);
    }

    // 微信分享
    void OnWeChatButtonClick(GameObject go)
    {
        string str = "正在分享到微信……";
        // The loading popup is parented under the view manager's root transform.
        Transform loadingRoot = Ipad_ViewManager.RootTrans;
        PopupManager.ShowLoading(str, false, -15, 1, loadingRoot);

        com.sytelor.ModelInfo.GetStoreInfo(com.sytelor.AppConfig.IsLogined, delegate(KeyValuePair<bool, com.sytelor.StoreInfoResponseModel> kv)
        {
            if (kv.Key)
            {
                com.sytelor.StoreInfoResponseModel storeInfo = kv.Value;
                List<com.sytelor.LocalQuotationItem> quotationList = com.sytelor.LocalQuotation.Read().List;
                int quotationListCount = quotationList.Count;
                int pieces = 0;
                // Sums every item's number; each must be an integer string for int.Parse. Items
                // with numbers 4 and 6 give 10 pieces.
                quotationList.ForEach(item => pieces += int.Parse(item.number));
                // 分享详情
                string shareDetail = "产品名称：";
                // Example: names "AAAAAA" and "BBBBBB" give the 5-character prefix + 6 + 1 + 6 =
                // 18 characters, cut to the first 15 below; with no items only the prefix remains.
                if (quotationListCount > 1)
                {
                    shareDetail = shareDetail + quotationList[0].product.name + "、" + quotationList[1].product.name;
                }
                else if (quotationListCount > 0)
                {
                    shareDetail = shareDetail + quotationList[0].product.name;
                }

                if (shareDetail.Length > 15)
                {
                    shareDetail = shareDetail.Substring(0, 15);
                }

                // 分享标题
                string storeName = storeInfo.name;
                // Store names over 7 characters keep the first 7 plus " …": "ABCDEFGHIJ" becomes
                // "ABCDEFG …".
                if (storeName.Length > 7)
                {
                    storeName = storeName.Substring(0, 7) + " …";
                }

                // 分享
                Singleton<com.sytelor.ShareManager>.Instance.ShareUrlToWeChatFriend(storeInfo.logo_url, "【报价单】" + storeName, _shareUrl,
                    (shareDetail + "…\n数量合计：" + pieces + " 片\n金额合计：" + com.sytelor.LocalQuotation.GetTotalPrice() + " 元"));

                // 关闭面板
                Loading.Close();
            }
            else
            {
                // On failure the store-info error message is shown instead of sharing.
                PopupManager.Prompt(kv.Value.errmsg);
            }
        }, false);
    }

    // QQ分享
    void OnQQButtonClick(GameObject go)
    {
        string str = "正在分享到QQ……";
        Transform loadingRoot = Ipad_ViewManager.RootTrans;
        PopupManager.ShowLoading(str, false, -15, 1, loadingRoot);

        com.sytelor.ModelInfo.GetStoreInfo(com.sytelor.AppConfig.IsLogined, delegate(KeyValuePair<bool, com.sytelor.StoreInfoResponseModel> kv)
        {
            if (kv.Key)
            {
                com.sytelor.StoreInfoResponseModel storeInfo = kv.Value;
                List<com.sytelor.LocalQuotationItem> quotationList = com.sytelor.LocalQuotation.Read().List;
                int quotationListCount = quotationList.Count;
                int pieces = 0;
                // Same piece total, summary and title as the WeChat path; only the share target
                // differs.
                quotationList.ForEach(item => pieces += int.Parse(item.number));

                // 分享详情
                string shareDetail = "产品名称：";
                if (quotationListCount > 1)
                {
                    shareDetail = shareDetail + quotationList[0].product.name + "、" + quotationList[1].product.name;
                }
                else if (quotationListCount > 0)
                {
                    shareDetail = shareDetail + quotationList[0].product.name;
                }

                if (shareDetail.Length > 15)
                {
                    shareDetail = shareDetail.Substring(0, 15);
                }

                // 分享标题
                string storeName = storeInfo.name;
                if (storeName.Length > 7)
                {
                    storeName = storeName.Substring(0, 7) + " …";
                }

                // 分享
                Singleton<com.sytelor.ShareManager>.Instance.ShareUrlToQQ(storeInfo.logo_url, "【报价单】" + storeName, _shareUrl,
                    (shareDetail + "…\n数量合计：" + pieces + " 片\n金额合计：" + com.sytelor.LocalQuotation.GetTotalPrice() + " 元"));

                // 关闭面板
                Loading.Close();
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg);
            }
        }, false);
    }

    void OnCancelButtonClick(GameObject go)
    {
        OnClose();
    }

    /// <summary>
    /// Tapping the window backdrop closes the sheet the same way as Cancel.
    /// </summary>
    void OnWindowButtonClick(GameObject go)
    {
        OnClose();
    }

    #region 基本业务

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

	public void OnOpen(string url)
    {
        // A second OnOpen while the sheet is open is ignored, so the URL from the first call
        // stays.
        if (isOpen)
            return;
        isOpen = true;
        _root.SetActive(true);

        _posTween.Play(true);

        _shareUrl = url;
    }

    public void OnClose()
    {
        if (!isOpen)
            return;
        isOpen = false;
        _posTween.Play(false);
    }

    void HideButtons()
    {
        // Deactivates only after a close; a finished open tween leaves _root active.
        if (!isOpen)
        {
            _root.SetActive(false);
        }
    }

    #endregion
    #region Member variables
    [SerializeField]
    GameObject _root;
    [SerializeField]
    GameObject _cancelButton;
    [SerializeField]
    GameObject _windowButton;
    [SerializeField]
    GameObject _wechatButton;
    [SerializeField]
    GameObject _qqButton;
    [SerializeField]
    TweenPosition _posTween;

    string _shareUrl;

    public static Ipad_SharePanel instance;

    bool isOpen;
    #endregion
}
