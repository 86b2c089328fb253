/*
 * Builds the share page for a paving design. Start lists each paving scheme of the current room
 * with its numbered products, sizes the backgrounds to fit and scales the list to the screen
 * width. The share button slides in a panel of share targets; each target takes a screenshot of
 * the page between marker transforms and hands the file path or texture to ShareManager. Two
 * switches choose whether the product list and a long image are included, and turning either off
 * turns the other off too. _IsForward and _IsOpenShareWay carry the panel state between opening,
 * cancelling and capturing.
 */
using System;
using com.sytelor;
using UnityEngine;

/// <summary>
/// ShareView 的描述
/// 1、初始化铺装方案
/// 2、控制布局比例适应不同手机屏幕
/// </summary>
public class ShareViewModel : MonoBehaviour
{
    public static ShareViewModel instance;

    #region 参数设置

    [Header("_____________ ShareViewModel _____________")]
    [SerializeField] private Transform _Scheme_Prefab;
    [SerializeField] private Transform _Scheme_Parent;
    [SerializeField] private Transform _DetailedInfo_Prefab;


    [SerializeField] private GameObject _TopGroup;
    [SerializeField] private GameObject _Back;
    [SerializeField] private GameObject _Share;

    [SerializeField] private UITexture _SceneImage;
    [SerializeField] private UISprite _Scheme_Bg;
    [SerializeField] private UISprite _Scheme_Fg;

    /// <summary>
    /// Marker points for the capture: it starts at _Top and ends at _Bottom when the product list
    /// is included, otherwise at _Center.
    /// </summary>
    [SerializeField] private Transform _Top, _Bottom, _Center; /* 用于计算长图大小 */

    /// <summary>
    /// Running sum of the per-scheme background heights, built up in InstDetailedInfo.
    /// </summary>
    private int _Scheme_Bg_height;

    [Header("设置全面屏UI适应")]
    [SerializeField]
    private Transform _detailedInfoParent;


    #endregion

    #region 分享方式

    [SerializeField] GameObject _ChildView;
    [SerializeField] TweenPosition _ShareWay;
    [Header("_____________ ShareWay _____________")]
    [SerializeField] Vector3 _From = new Vector3(0, 1900, 0);
    [SerializeField] Vector3 _To = new Vector3(0, 2740, 0);
    [SerializeField] Transform _DetailedInfoPanel; /* 清单 */

    /// <summary>
    /// Direction flag for the panel and backdrop tweens. OnShare and OnCancelShare each flip it.
    /// </summary>
    private bool _IsForward;
    [SerializeField] private GameObject _CancelShare;
    [SerializeField] private GameObject _ShareToWeChat;
    [SerializeField] private GameObject _ShareToFriend;
    [SerializeField] private GameObject _ShareToQQ;
    [SerializeField] private GameObject _ShareToAlbum;
    [SerializeField] private UIGrid _SharePassGroup;
    [SerializeField] private SwitchButton1 _IsBigImage;
    [SerializeField] private SwitchButton1 _IsDetailedInfo;
    [SerializeField] private TweenAlpha _SharePass_Bg;
    private BoxCollider _ShareBtn_Box;

    private bool _IsOpenShareWay;

    #endregion

    #region 属性

    public Texture2D setMainImage
    {
        set { _SceneImage.mainTexture = value; }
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
        InstDetailedInfo();
        // The table is laid out at once, after InstDetailedInfo has added the scheme blocks.
        _Scheme_Parent.GetComponent<UITable>().repositionNow = true;
        _Scheme_Parent.GetComponent<UITable>().Reposition();
        UIEventListener.Get(_Back).onClick += OnBack; //返回 事件监听
        UIEventListener.Get(_Share).onClick += OnShare;
        AddEvent_SharePass();   //事件监听

        _SetInfoParentScale();
    }

    #region 参数初始化

    //实例化预设体 到UI
    private void InstDetailedInfo()
    {
        // Entries without a PavingType are skipped and left out of ParentNum, which sets the
        // 140-unit allowance per scheme below.
        int num = RoomSceneInfo.Read().List == null ? 0 : RoomSceneInfo.Read().List.Count;
        int ParentNum = num;

        for (int i = 0; i < num; i++)
        {
            if (RoomSceneInfo.Read().List[i].PavingType == null)
            {
                ParentNum--;
                continue;
            }

            /* 实例化 PaveScheme */
            Transform scheme = Instantiate(_Scheme_Prefab);
            scheme.parent = _Scheme_Parent;
            scheme.localScale = Vector3.one;
            scheme.localPosition = Vector3.zero;

            RoomSceneInfo.Read().List[i].PavingType.GetImage(tex2d =>
            {
                /* 贴图 */
                scheme.Find("PaveTex").GetComponent<UITexture>().mainTexture = tex2d;

            }, PavingType.Thumbnail, 1);

            /* 方案名称 */
            scheme.Find("PaveName").GetComponent<UILabel>().text = RoomSceneInfo.Read().List[i].PavingType.name;

            // Products are stacked 210 units apart inside the scheme. The first is numbered 1, and
            // only the rows after it get a divider.
            int num2 = RoomSceneInfo.Read().List[i].NewProductList.Count;

            for (int j = 0; j < num2; j++)
            {
                Transform detailedInfo = Instantiate(_DetailedInfo_Prefab);
                detailedInfo.parent = scheme.Find("ProductParent");
                detailedInfo.localScale = Vector3.one;
                detailedInfo.localPosition = new Vector3(0, j * -210, 0);
                /* 控制产品信息 */
                PaveProductInfo info = detailedInfo.GetComponent<PaveProductInfo>();
                info.SetDetaildInfo((j + 1).ToString(), RoomSceneInfo.Read().List[i].NewProductList[j].good);

                if (j == 0)
                    continue;

                info.OpenCutLine();
            }

            // Each scheme background is 41 plus 210 per product, so 3 products give 671.
            scheme.Find("Background").GetComponent<UISprite>().height = 41 + num2 * 210;
            _Scheme_Bg_height += 41 + num2 * 210;
        }

        // The totals add 140 per listed scheme plus 10. Example: schemes with 3 and 1 products
        // give 671 + 251 + 280 + 10 = 1212. The foreground is set to that value, while the
        // background grows by it from its current height.
        _Scheme_Bg.height += _Scheme_Bg_height + 140 * ParentNum + 10;
        _Scheme_Fg.height = _Scheme_Bg_height + 140 * ParentNum + 10;
        _Scheme_Parent.GetComponent<UITable>().repositionNow = true;
    }

    /// <summary>
    /// 返回块身分享界面
    /// </summary>
    /// <param name="g"></param>
    private void OnBack(GameObject g)
    {
        if (_SceneImage.mainTexture != null)
        {
            _SceneImage.mainTexture = UIManager.defauleGray;
        }
        // Going back restores the room, its music and the scene view, frees unused assets, deletes
        // this view and sets ViewManager.ScreenHeight back to 1125.
        AppConfig.RoomRoot.gameObject.SetActive(true);
        Preview.instance.OpenMusic();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        ViewManager.ShowVertical(ViewName.scene, 1f);
        Preview.instance.InitView();
        ViewManager.Delete(ViewName.ShareView);
        ViewManager.ScreenHeight = 1125;
    }



    //自动调整详情界面缩放比例
    private void _SetInfoParentScale()
    {
        Debug.Log(UIManager.ScreenHeight + "  " + UIManager.ScreenWidth);
        // The scale is 1125 divided by UIManager.ScreenWidth: a width of 1242 gives about 0.906,
        // and 1125 gives 1.
        _detailedInfoParent.localScale = Vector3.one * 1125 / UIManager.ScreenWidth;
    }
    #endregion

    #region 外部逻辑

    private void OnShare(GameObject g)
    {
        _ShareWay.gameObject.SetActive(true);
        _ShareWay.transform.localPosition = _From;
        _ChildView.SetActive(true);

        _IsOpenShareWay = true;

        // The from/to pairs are swapped whenever the flag is set, and the tweens then play in the
        // direction of the flipped flag. Opening therefore always moves the panel from _From to
        // _To and fades the backdrop from 0 to 0.6. Example: with the flag true, from=_To and
        // to=_From played in reverse still run _From to _To.
        if (_IsForward)
        {
            _ShareWay.from = _To;
            _ShareWay.to = _From;

            _SharePass_Bg.from = 0.6f;
            _SharePass_Bg.to = 0;
        }
        else
        {
            _ShareWay.from = _From;
            _ShareWay.to = _To;

            _SharePass_Bg.from = 0;
            _SharePass_Bg.to = 0.6f;
        }

        _IsForward = !_IsForward;

        _ShareWay.Play(_IsForward);
        _SharePass_Bg.Play(_IsForward);

        // The share button's collider stays off while the panel is open, so it cannot be pressed
        // again. Cancelling or capturing turns it back on.
        _ShareBtn_Box.enabled = false;
    }

    #endregion

    #region 分享方式

    private void AddEvent_SharePass()
    {
        UIEventListener.Get(_CancelShare).onClick += OnCancelShare;
        UIEventListener.Get(_IsDetailedInfo.gameObject).onClick += OnClickDetailedInfo;
        UIEventListener.Get(_IsBigImage.gameObject).onClick += OnSelectShareBigImage;
        _ShareBtn_Box = _Share.GetComponent<BoxCollider>();

        UIEventListener.Get(_ShareToAlbum).onClick += ShareToAlbum;
        // On Android and OSXPlayer only the album target is offered, and it takes the WeChat
        // button's place so no gap is left.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            _ShareToWeChat.SetActive(false);
            _ShareToFriend.SetActive(false);
            _ShareToQQ.SetActive(false);
            _ShareToAlbum.transform.localPosition = _ShareToWeChat.transform.localPosition;
        }
        else
        {
            UIEventListener.Get(_ShareToWeChat).onClick += ShareToWeChat;
            UIEventListener.Get(_ShareToFriend).onClick += ShareToFriends;
            UIEventListener.Get(_ShareToQQ).onClick += ShareToQq;
        }
    }

    private void OnDestroy_ShareWay()
    {
        UIEventListener.Get(_CancelShare).onClick -= OnCancelShare;
        UIEventListener.Get(_IsDetailedInfo.gameObject).onClick -= OnClickDetailedInfo;
        UIEventListener.Get(_IsBigImage.gameObject).onClick -= OnSelectShareBigImage;

        UIEventListener.Get(_ShareToAlbum).onClick -= ShareToAlbum;

        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            return;
        }
        UIEventListener.Get(_ShareToWeChat).onClick -= ShareToWeChat;
        UIEventListener.Get(_ShareToFriend).onClick -= ShareToFriends;
        UIEventListener.Get(_ShareToQQ).onClick -= ShareToQq;
    }

    /// <summary>
    /// 关闭分享方式的 UI
    /// </summary>
    /// <param name="g"></param>
    private void OnCancelShare(GameObject g)
    {
        // Plays the tweens opposite to the last opening, moving the panel back from _To to _From
        // and fading the backdrop out.
        _ShareWay.Play(!_IsForward);
        _SharePass_Bg.Play(!_IsForward);
        _ShareBtn_Box.enabled = true;
        EventDelegate.Add(_ShareWay.onFinished, CloseSharePassView);
        _IsOpenShareWay = false;
        _IsForward = !_IsForward;
    }

    private void CloseSharePassView()
    {
        // The panel may have been reopened before the closing tween finished, so it is hidden only
        // if it is still meant to be closed.
        if (!_IsOpenShareWay)
        {
            _ShareWay.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击详细清单
    /// </summary>
    /// <param name="g"></param>
    private void OnClickDetailedInfo(GameObject g)
    {
        if (!_IsDetailedInfo.Value)
        {
            _IsBigImage.Value = false;
        }
    }

    /// <summary>
    /// 点击分享长图
    /// </summary>
    /// <param name="g"></param>
    private void OnSelectShareBigImage(GameObject g)
    {
        if (!_IsBigImage.Value)
        {
            _IsDetailedInfo.Value = false;
        }
    }

    /// <summary>
    /// 截屏
    /// </summary>
    /// <param name="callback"></param>
    private void OnPrintScreen(Action<string, Texture> callback, bool isShareToOnLineStore = false)
    {
        _ShareBtn_Box.enabled = true;
        _ChildView.SetActive(false);
        _TopGroup.SetActive(false);
        _IsOpenShareWay = false;

        // The markers are converted to verticalRoot's local space, which is the space in which
        // CaptureScreenWithUICamera receives the capture's top and bottom.
        Vector3 Top = ViewManager.verticalRoot.InverseTransformPoint(_Top.position);
        Vector3 Center = ViewManager.verticalRoot.InverseTransformPoint(_Center.position);
        Vector3 Bottom = ViewManager.verticalRoot.InverseTransformPoint(_Bottom.position);

        Vector3 endHeight = Vector3.zero;

        if (_IsDetailedInfo.Value)
        {
            endHeight = Bottom;
        }
        else
        {
            endHeight = Center;
        }

        Debug.Log(Top + " 截图 " + endHeight);
        ScreenshotUtility.CaptureScreenWithUICamera(Top, endHeight,
            (path, texture) =>
            {
                if (callback != null)
                {
                    callback(path, texture);
                }
            }, _IsBigImage.Value);
    }
    #endregion

    #region 响应分享事件
    private void ShareToWeChat(GameObject g)
    {
        OnPrintScreen((imagePath, texture) =>
        {
            Singleton<ShareManager>.Instance.ShareLocalImageToWeChatFriend(imagePath);
            // Shows the top bar again, which OnPrintScreen hid, once the capture has been handed
            // off.
            _TopGroup.SetActive(true);
        });
    }

    private void ShareToFriends(GameObject g)
    {
        OnPrintScreen((imagePath, texture) =>
        {
            Singleton<ShareManager>.Instance.ShareLocalImageToWeChatMoment(imagePath);
            _TopGroup.SetActive(true);
        });
    }

    private void ShareToQq(GameObject g)
    {
        OnPrintScreen((imagePath, texture) =>
        {
            Singleton<ShareManager>.Instance.ShareLocalImageToQQ(imagePath);
            _TopGroup.SetActive(true);

        });
    }

    private void ShareToAlbum(GameObject g)
    {
        OnPrintScreen((imagePath, texture) =>
        {
            // The album target uses the texture rather than the file path, cast to Texture2D.
            Singleton<ShareManager>.Instance.ShareImageToAlbum((Texture2D)texture, null, true);
            _TopGroup.SetActive(true);
        });
    }
    #endregion
}
