/*
 * Runs the quotation screen that lists the rows and handles the back, share and calculator
 * actions; other code reaches it through the static instance set in Awake. InitQuotation and
 * InitGuestQuotation each wait 0.2 seconds. Each then empties the row container and creates one
 * QuotationItem per entry: the first from the locally stored quotation in edit mode, the second
 * from a supplied list in preview mode. For a trial account, sharing requests a link through
 * ModelInfo.AddQuotation, opens an animated share panel and sends the link through one of two
 * share handlers. Other accounts switch to the guest view instead.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class QuotationViewModel : MonoBehaviour
{
    public static QuotationViewModel instance;
    /// <summary>
    /// This callback runs when back is pressed; without it the back button does nothing.
    /// </summary>
    public Action backDel;

    #region variable

    [SerializeField] private GameObject _back;
    [SerializeField] private GameObject _share;
    [SerializeField] private Transform _parent;
    [SerializeField] private QuotationItem _prefab;
    [SerializeField] private UILabel _mAllMoney;

    /// <summary>
    /// Holds the row count of the last build, which sizes the screenshot background.
    /// </summary>
    private int _quotationCount;

    [SerializeField] private GameObject _topMenu;
    [SerializeField] private UISprite _printscreenBg;
    [SerializeField] private Transform _top;
    [SerializeField] private Transform _bottom;
    [SerializeField] private GameObject _topGroup;
    [SerializeField] private GameObject _bottomGroup;
    [SerializeField] private GameObject _scrollBar;


    [Header("分享面板")] [SerializeField] private GameObject _sharePanel;
    [SerializeField] private TweenAlpha _tweenA;
    [SerializeField] private TweenPosition _tweenPos;
    [SerializeField] private GameObject _wechat;
    [SerializeField] private GameObject _qq;
    [SerializeField] private GameObject _cancel;
    [SerializeField] private UILabel _shareCast;
    private bool _isOpenShare;

    private MiniCalculatorPanel _calcultor;

    private List<QuotationListItem> _quotationList = new List<QuotationListItem>();
    private string _shareUrl = "http://www.quotation-share.example/";

    public string allMoney
    {
        // Only a setter exists, and the value is shown with the currency suffix appended.
        set { _mAllMoney.text = value + " 元"; }
    }

    #endregion

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Start()
    {
        UIEventListener.Get(_share).onClick += _OnShare;
        UIEventListener.Get(_back).onClick += _OnBack;
        _AddEvent();


        if (ModelManager.OnGetAccountType() == AccountType.Tryout)
        {
            _share.GetComponent<UILabel>().text = "分享报价单";
        }
    }

    public void InitQuotation()
    {
        // Invoke finds the method by its name string, so renaming _Invoke stops this delayed build
        // without any compile error.
        Invoke("_Invoke", 0.2f);
    }

    private void _Invoke()
    {
        _quotationCount = LocalQuotation.Read().List.Count;
        _InstQuotation(LocalQuotation.Read().List);
        // Edit mode does not use _quotationList, which is emptied after the build.
        _quotationList.Clear();
    }

    public void InitGuestQuotation(List<QuotationListItem> list)
    {
        _quotationCount = list.Count;
        _quotationList = list;
        Invoke("_Invoke1", 0.2f);
    }

    private void _Invoke1()
    {
        _InstQuotation(_quotationList);
        // The grand total comes from the preview rows' own line totals, which the edit-mode path
        // never sets.
        _mAllMoney.text = QuotationItem.GetTotalPrice().ToString("0.00") + " 元";
    }

    private void _InstQuotation(List<LocalQuotationItem> list)
    {
        //先清空原有的
        int count = _parent.childCount;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                // Destroy is deferred to the end of the frame, so the children keep their indices
                // and GetChild(i) reaches each one.
                Destroy(_parent.GetChild(i).gameObject);
            }

            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        //实例化新的
        for (int i = 0, n = list.Count - 1; i <= n; i++)
        {
            QuotationItem item = Instantiate(_prefab);
            Transform tran = item.transform;
            tran.parent = _parent;
            tran.localScale = Vector3.one;
            // n is the last index, so i == n tells InfoSet which row is the final one; an empty
            // list gives n = -1 and builds nothing.
            item.InfoSet(list[i], i == n);
        }

        // The grid is repositioned and the scroll view reset so the new rows are laid out from the
        // top.
        _parent.GetComponent<UIGrid>().Reposition();
        _parent.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    private void _InstQuotation(List<QuotationListItem> list)
    {
        //先清空原有的
        int count = _parent.childCount;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                // DestroyImmediate removes the child at once, so the next child moves to index 0
                // and the loop always takes the first one.
                DestroyImmediate(_parent.GetChild(0).gameObject);
            }

            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        //实例化新的
        for (int i = 0, n = list.Count - 1; i <= n; i++)
        {
            QuotationItem item = Instantiate(_prefab);
            Transform tran = item.transform;
            tran.parent = _parent;
            tran.localScale = Vector3.one;
            item.InfoSet(list[i], n == i);
        }

        _parent.GetComponent<UIGrid>().Reposition();
        _parent.parent.GetComponent<UIScrollView>().ResetPosition();
    }


    private void _OnBack(GameObject g)
    {
        // While no back callback is set, nothing happens, and no views are closed either.
        if (null == backDel) return;

        backDel();


        ViewManager.Delete(ViewName.QuotationView);
        ViewManager.Delete(ViewName.MiniCalculatorPanel);
    }

    private void _OnShare(GameObject g)
    {
        Debug.Log("点击分享按钮，区分体验账号和子、主账号");
        Debug.Log(LocalQuotation.Read().List.Count);
        // A trial account gets a share link from ModelInfo.AddQuotation and opens the share panel
        // with it; a failed request shows the returned error message instead.
        if (ModelManager.OnGetAccountType() == AccountType.Tryout)
        {
            ModelInfo.AddQuotation(kv =>
            {
                if (kv.Key)
                {
                    OpenSharePanel(kv.Value.share_url);
                    Debug.Log("URL : " + kv.Value.share_url);
                }
                else
                {
                    PopupManager.Prompt(kv.Value.errmsg, 2);
                }
            }, null);
        }
        else
        {
            // Any other account is switched to the guest quotation view, and this view is hidden
            // rather than deleted.
            ViewManager.ShowVertical(ViewName.QuotationGuest, UIManager.ScreenWidthRadio);
            ViewManager.Hide(ViewName.QuotationView);
        }
    }

    private void _OnPrintscreenUI()
    {
        _topGroup.SetActive(false);
        _bottomGroup.SetActive(false);
        _scrollBar.SetActive(false);
        _sharePanel.SetActive(false);
        _topMenu.SetActive(true);
        _printscreenBg.gameObject.SetActive(true);
        // The background height grows by 453 per row plus 114; for example, 3 rows give 1473.
        _printscreenBg.height = _quotationCount * 453 + 114;
        _shareCast.text = _mAllMoney.text;
    }

    private void _OnDefaultUI()
    {
        _topMenu.SetActive(false);
        _printscreenBg.gameObject.SetActive(false);
        _topGroup.SetActive(true);
        _bottomGroup.SetActive(true);
        _scrollBar.SetActive(true);
        _sharePanel.SetActive(true);
    }


    private void _AddEvent()
    {
        UIEventListener.Get(_tweenA.gameObject).onClick += _CloseSharePanel;
        UIEventListener.Get(_cancel).onClick += _CloseSharePanel;
        EventDelegate.Add(_tweenPos.onFinished, _HideSharePanel);


        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_qq).onClick += _OnQQ;
    }

    public void OpenSharePanel(string url = null)
    {
        // The _isOpenShare flag turns a repeated open or close into a no-op while the panel is
        // already in that state.
        if (_isOpenShare) return;
        // The given link, or null when none is passed, replaces the stored share link that both
        // share buttons send.
        _shareUrl = url;

        _isOpenShare = true;
        _sharePanel.SetActive(true);
        _tweenA.Play(true);
        _tweenPos.Play(true);
    }

    private void _CloseSharePanel(GameObject g)
    {
        if (!_isOpenShare) return;

        _isOpenShare = false;
        // The tweens play backward here, and the panel is deactivated only when the position tween
        // finishes.
        _tweenA.Play(false);
        _tweenPos.Play(false);
    }

    private void _HideSharePanel()
    {
        // The position tween also finishes after an open, so the flag check keeps an open panel
        // visible.
        if (!_isOpenShare) _sharePanel.SetActive(false);
    }


    private void _OnWechat(GameObject g)
    {
        PopupManager.ShowLoading("正在分享到微信……");
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, kv =>
        {
            if (kv.Key)
            {
                StoreInfoResponseModel model = kv.Value;

                List<LocalQuotationItem> items = LocalQuotation.Read().List;
                int count = items.Count;
                int pieces = 0;
                // Quantities are summed with int.Parse, which relies on each stored number being
                // an integer string, as the rows write them.
                items.ForEach(item => pieces += int.Parse(item.number));
                string des = "产品名称：";

                // Up to the first two product names go into the description. It is then cut to 15
                // characters, label included, before the ellipsis is added.
                if (count > 1)
                {
                    des += items[0].product.name + "、" + items[1].product.name;
                }
                else if (count > 0)
                {
                    des += items[0].product.name;
                }


                if (des.Length > 15)
                {
                    des = des.Substring(0, 15);
                }

                var str = model.name;
                // A store name over 8 characters keeps its first 8 and gets " …"; for example, a
                // 10-character name becomes its first 8 characters plus " …".
                if (str.Length > 8)
                {
                    str = str.Substring(0, 8) + " …";
                }

                Singleton<ShareManager>.Instance.ShareUrlToWeChatFriend(model.logo_url, "【报价单】" + str, _shareUrl,
                    des + "…\n数量合计：" + pieces + " 片\n金额合计：" +
                    LocalQuotation.GetTotalPrice() + " 元");

                Loading.Close();
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg, 2);
            }
        }, false);
    }

    private void _OnQQ(GameObject g)
    {
        PopupManager.ShowLoading("正在分享到QQ……");
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, kv =>
        {
            if (kv.Key)
            {
                StoreInfoResponseModel model = kv.Value;

                List<LocalQuotationItem> items = LocalQuotation.Read().List;
                int count = items.Count;
                int pieces = 0;
                items.ForEach(item => pieces += int.Parse(item.number));
                string des = "产品名称：";

                if (count > 1)
                {
                    des += items[0].product.name + "、" + items[1].product.name;
                }
                else if (count > 0)
                {
                    des += items[0].product.name;
                }


                if (des.Length > 15)
                {
                    des = des.Substring(0, 15);
                }


                var str = model.name;
                // This handler allows 7 characters of the store name in the title instead of 8.
                if (str.Length > 7)
                {
                    str = str.Substring(0, 7) + " …";
                }

                // The message text matches the other share handler but goes out through
                // ShareUrlToQQ.
                Singleton<ShareManager>.Instance.ShareUrlToQQ(model.logo_url, "【报价单】" + str, _shareUrl,
                    des + "…\n数量合计：" + pieces + " 片\n金额合计：" +
                    LocalQuotation.GetTotalPrice() + " 元");

                Loading.Close();
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg, 2);
            }
        }, false);
    }

    public void OpenCalculator(ref UIInput input, UILabel size)
    {
        // The calculator panel is shown and cached on first use, and later calls reuse it.
        if (null == _calcultor)
        {
            ViewManager.ShowVertical(ViewName.MiniCalculatorPanel, 1);
            _calcultor = MiniCalculatorPanel.instance;
        }

        // Open receives the calling row's quantity input and size label on every call.
        MiniCalculatorPanel.instance.Open(ref input, size);
    }
}
