/*
 * Share screen for a room scene. It lists each saved paving scheme with its products, then
 * captures the page as an image and sends it to WeChat, WeChat Moments, QQ or the photo album.
 * Start builds the scheme list from RoomSceneInfo and wires the back, share and share-option
 * handlers. OnShare and OnCancelShare slide one share-options panel in and out with a single pair
 * of tweens whose direction _IsForward tracks. Every share target goes through OnPrintScreen,
 * which hides the options and top bar and captures from the top marker to the center or bottom
 * marker. The result is passed to ShareManager, and then the top bar is restored.
 */
using System;
using UnityEngine;
using com.sytelor;
using Object = System.Object;

public class Ipad_ShareViewModel : MonoBehaviour
{
    public static Ipad_ShareViewModel instance = null;
    [Header("_____________ ShareViewModel _____________")]
    [SerializeField]
    private Transform _Scheme_Prefab;
    [SerializeField]
    private Transform _Scheme_Parent;
    [SerializeField]
    private Transform _DetailedInfo_Prefab;
    [SerializeField]
    private GameObject _TopGroup;
    [SerializeField]
    private GameObject _Back;
    [SerializeField]
    private GameObject _Share;
    [SerializeField]
    private UITexture _SceneImage;
    [SerializeField]
    private UISprite _Scheme_Bg;
    [SerializeField]
    private UISprite _Scheme_Fg;
    [SerializeField]
    private Transform _Top;
    [SerializeField]
    private Transform _Bottom;
    [SerializeField]
    private Transform _Center;
    [SerializeField]
    private GameObject _ChildView;
    [SerializeField]
    private TweenPosition _ShareWay;
    [SerializeField]
    private Transform _DetailedInfoPanel;

    /// <summary>
    /// Sum of all scheme background heights, built in InstDetailedInfo.
    /// </summary>
    private int _Scheme_Bg_height = 0;
    /// <summary>
    /// Direction of the last play of the share tweens; true after the panel slides open.
    /// </summary>
    private bool _IsForward = false;

    [SerializeField]
    private GameObject _CancelShare;
    [SerializeField]
    private GameObject _ShareToWeChat;
    [SerializeField]
    private GameObject _ShareToFriend;
    [SerializeField]
    private GameObject _ShareToQQ;
    [SerializeField]
    private GameObject _ShareToAlbum;
    [SerializeField]
    private UIGrid _SharePassGroup;
    [SerializeField]
    private SwitchButton _IsBigImage;
    [SerializeField]
    private SwitchButton _IsDetailedInfo;
    [SerializeField]
    private TweenAlpha _SharePass_Bg;
    /// <summary>
    /// Share button collider, disabled while the options panel is open so the button cannot be
    /// pressed again.
    /// </summary>
    private BoxCollider _ShareBtn_Box;
    private bool _IsOpenShareWay = false;

    [Header("_____________ ShareWay _____________")]
    [SerializeField]
    private Vector3 _From = new Vector3(0, 1900, 0);
    [SerializeField]
    private Vector3 _To = new Vector3(0, 2740, 0);
    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    void Start()
    {
        // Builds scheme rows first, so the forced table reposition lays out the new children.
        InstDetailedInfo();
        //强制刷新表
        _Scheme_Parent.GetComponent<UITable>().repositionNow = true;
        _Scheme_Parent.GetComponent<UITable>().Reposition();

        UIEventListener.Get(_Back).onClick += OnBack;
        UIEventListener.Get(_Share).onClick += OnShare;

        AddEvent_SharePass();
    }

    public void SetImage(Texture2D image)
    {
        _SceneImage.mainTexture = image;

    }

    void InstDetailedInfo()
    {
        var soluList = RoomSceneInfo.Read().List;
        // A null scheme list counts as zero schemes.
        int solu_count = soluList == null ? 0 : soluList.Count;

        var _count = solu_count;

        for (int i = 0; i < solu_count; i++)
        {
            // Schemes with no paving type are skipped and removed from _count, so only drawn
            // schemes add the 140 header height below.
            if(soluList[i].PavingType == null)
            {
                _count -= 1;
                continue;
            }

            Transform _scheme = UnityEngine.Object.Instantiate(_Scheme_Prefab);
            _scheme.parent = _Scheme_Parent;
            _scheme.localScale = Vector3.one;
            _scheme.localPosition = Vector3.zero;

            // Thumbnail loads asynchronously and lands on this scheme's PaveTex whenever it
            // arrives.
            soluList[i].PavingType.GetImage(
                 (tex2D) => 
                 {
                     _scheme.Find("PaveTex").GetComponent<UITexture>().mainTexture = tex2D;
                 },
              PavingType.Thumbnail

            );
            _scheme.Find("PaveName").GetComponent<UILabel>().text = soluList[i].PavingType.name;

            int _product_count = soluList[i].NewProductList.Count;
            for (int k = 0; k < _product_count; k++)
            {
                Transform _product = UnityEngine.Object.Instantiate(_DetailedInfo_Prefab);
                _product.parent = _scheme.Find("ProductParent");
                _product.localScale = Vector3.one;
                // Rows stack 210 apart: k=0 at y 0, k=1 at y -210, k=2 at y -420.
                _product.localPosition = new Vector3(0, k * -210, 0);

                var panel = _product.GetComponent<PaveProductInfo>();

                panel.SetDetaildInfo((k + 1).ToString(), soluList[i].NewProductList[k].good);

                // Every row except the first shows a cut line above it.
                if (k == 0) continue;
                panel.OpenCutLine();
            }
            // Background is 41 plus 210 per product; 3 products give 671.
            _scheme.Find("Background").GetComponent<UISprite>().height = 41 + _product_count * 210;
            _Scheme_Bg_height += 41 + _product_count * 210;
        }

        // Example: two drawn schemes with 1 and 3 products sum to 251 + 671 = 922, and 922 + 140*2
        // + 10 = 1212. The background adds this to its existing height, while the foreground is
        // set to exactly 1212.
        _Scheme_Bg.height += _Scheme_Bg_height + 140 * _count + 10;
        _Scheme_Fg.height = _Scheme_Bg_height + 140 * _count + 10;
        _Scheme_Parent.GetComponent<UITable>().repositionNow = true;
    }

    /// <summary>
    /// Resets the scene image to the default texture, reactivates the room root, frees unused
    /// assets, then shows the scene view and deletes this share view.
    /// </summary>
    void OnBack(GameObject g)
    {
        if (_SceneImage.mainTexture != null)
        {
            _SceneImage.mainTexture = UIManager.defaule;
        }

        AppConfig.RoomRoot.gameObject.SetActive(true);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Ipad_ViewManager.Show(Ipad_ViewName.SceneView);
        Ipad_ViewManager.Delete(Ipad_ViewName.ShareView);
    }

    /// <summary>
    /// The panel is placed at _From each time and the tweens are pointed by _IsForward. After a
    /// share, OnPrintScreen leaves _IsForward true. The next call then swaps the endpoints and
    /// plays in reverse, which still moves the panel from _From to _To and the alpha from 0 to 0.6.
    /// </summary>
    void OnShare(GameObject g)
    {
        
        _ShareWay.gameObject.SetActive(true);
        _ShareWay.transform.localPosition = _From;
        _ChildView.SetActive(true);
        _IsOpenShareWay = true;
        if (!_IsForward)
        {
            _ShareWay.from = _From;
            _ShareWay.to = _To;
            _SharePass_Bg.from = 0f;
            _SharePass_Bg.to = 0.6f;
        }
        else
        {
            _ShareWay.from = _To;
            _ShareWay.to = _From;
            _SharePass_Bg.from = 0.6f;
            _SharePass_Bg.to = 0f;
        }
        _IsForward = !_IsForward;
        _ShareWay.Play(_IsForward);
        _SharePass_Bg.Play(_IsForward);

        _ShareBtn_Box.enabled = false;
    }

    /// <summary>
    /// Share-option wiring: on the Windows player and editor only the album target stays, moved
    /// into the WeChat button's slot. Other platforms also get the three social targets.
    /// </summary>
    void AddEvent_SharePass()
    {
        UIEventListener.Get(_CancelShare).onClick += OnCancelShare;
        UIEventListener.Get(_IsDetailedInfo.gameObject).onClick += OnClickDetailedInfo;
        UIEventListener.Get(_IsBigImage.gameObject).onClick += OnSelectShareBigImage;
        _ShareBtn_Box = _Share.GetComponent<BoxCollider>();

        UIEventListener.Get(_ShareToAlbum).onClick += ShareToAlbum;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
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

    /// <summary>
    /// Removes the same handlers that AddEvent_SharePass adds, with the same platform split.
    /// </summary>
    void OnDestroy_ShareWay()
    {
        UIEventListener.Get(_CancelShare).onClick -= OnCancelShare;
        UIEventListener.Get(_IsDetailedInfo.gameObject).onClick -= OnClickDetailedInfo;
        UIEventListener.Get(_IsBigImage.gameObject).onClick -= OnSelectShareBigImage;

        UIEventListener.Get(_ShareToAlbum).onClick -= ShareToAlbum;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        else
        {
            UIEventListener.Get(_ShareToWeChat).onClick -= ShareToWeChat;
            UIEventListener.Get(_ShareToFriend).onClick -= ShareToFriends;
            UIEventListener.Get(_ShareToQQ).onClick -= ShareToQq;
        }
    }


    /// <summary>
    /// Reverses both tweens, re-enables the share button, and hooks CloseSharePassView to run when
    /// the slide-out finishes.
    /// </summary>
    void OnCancelShare(GameObject g)
    {

            _ShareWay.Play(!_IsForward);
            _SharePass_Bg.Play(!_IsForward);
            _ShareBtn_Box.enabled = true;
        
        EventDelegate.Add(_ShareWay.onFinished, CloseSharePassView);
        _IsOpenShareWay = false;
        _IsForward = !_IsForward;
    }
    /// <summary>
    /// Deactivates the panel only if it was not reopened before the slide-out finished.
    /// </summary>
    void CloseSharePassView()
    {
        if (!_IsOpenShareWay)
        {
            _ShareWay.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Clears big-image only when detailed-info reads false as this handler runs;
    /// OnSelectShareBigImage applies the same rule the other way round.
    /// </summary>
    void OnClickDetailedInfo(GameObject g)
    {
        //点击详细信息图标 直接关闭大图图标按钮
        if (!_IsDetailedInfo.Value)
            _IsBigImage.Value = false;


    }

    void OnSelectShareBigImage(GameObject g)
    {
        if (!_IsBigImage.Value)
            _IsDetailedInfo.Value = false;
    }

    /// <summary>
    /// Re-enables the share button and hides the options and top bar so they stay out of the
    /// capture. _IsForward is not reset here. Marker positions are converted into the UI root's
    /// local space. The capture runs from the top marker to the bottom marker when detailed info is
    /// on, otherwise to the center marker. The big-image flag is passed to the capture.
    /// </summary>
    void OnPrintScreen(Action<string, Texture> callback, bool isShareToOnLineStore = false)
    {
        _ShareBtn_Box.enabled = true;

        _ChildView.SetActive(false);
        _TopGroup.SetActive(false);
        _IsOpenShareWay = false;

        Vector3 _TopPos = Ipad_ViewManager.RootTrans.InverseTransformPoint(_Top.position);
        Vector3 _CenterPos = Ipad_ViewManager.RootTrans.InverseTransformPoint(_Center.position);
        Vector3 _BottomPos = Ipad_ViewManager.RootTrans.InverseTransformPoint(_Bottom.position);

        Vector3 _CutEndPostion = Vector3.zero;
        if (_IsDetailedInfo.Value)
        {
            _CutEndPostion = _BottomPos;
        }
        else
        {
            _CutEndPostion = _CenterPos;
        }
        ScreenshotUtility.CaptureScreenWithUICamera(
            _TopPos, 
            _CutEndPostion, 
            (path, texture) => 
            {
                if (callback != null)
                {
                    callback(path, texture);
                }
            },
            _IsBigImage.Value
            );
        
    }


    /// <summary>
    /// Sends the captured file to a WeChat chat, then restores the top bar hidden for the capture.
    /// </summary>
    private void ShareToWeChat(GameObject g)
    {
        OnPrintScreen(
                (imagePath, texture) =>
                {
                    ShareManager.Instance.ShareLocalImageToWeChatFriend(imagePath);

                    _TopGroup.SetActive(true);
                }, false);

    }
    private void ShareToFriends(GameObject g)
    {
        OnPrintScreen(
                (imagePath, texture) =>
                {
                    // Same flow as ShareToWeChat, sending the captured file to WeChat Moments.
                    ShareManager.Instance.ShareLocalImageToWeChatMoment(imagePath);

                    _TopGroup.SetActive(true);
                }, false);

    }


    private void ShareToQq(GameObject g)
    {
        OnPrintScreen(
                (imagePath, texture) =>
                {
                    // Same flow, sending the captured file to QQ.
                    ShareManager.Instance.ShareLocalImageToQQ(imagePath);

                    _TopGroup.SetActive(true);
                }, false);
    }

    private void ShareToAlbum(GameObject g)
    {
        OnPrintScreen(
                (imagePath, texture) =>
                {
      
                    // The album takes the texture rather than the path; the `as` cast yields null
                    // if the capture is not a Texture2D.
                    ShareManager.Instance.ShareImageToAlbum(texture as Texture2D);

                    _TopGroup.SetActive(true);
                }, false);
	}
}
