/*
 * Shows a full-screen scene card image over a live camera picture. The user steps through a list
 * of cards by dragging and can save a rotated screenshot to the gallery. SetSceneCardListInfo
 * stores the list and start index, then a coroutine loads the card and starts the WebCameraTest on
 * the UI camera; going back disables that component and returns to the cover view. The drag
 * handlers share index, distance and _isNeedUpdate, so one drag changes the card at most once.
 */
using com.sytelor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

public class SceneCardView : MonoBehaviour
{
    public static SceneCardView _instance;

    // 背景图片
    [SerializeField]
    private UITexture _background;
    // 摄像机画面
    [SerializeField]
    private UITexture _target;

    // 返回按钮
    [SerializeField]
    private GameObject _backBtn;
    // 拍照按钮
    [SerializeField]
    private GameObject _captureBtn;

    #region 数据相关

    private float distance;
    private int index;

    private List<SceneCardListItem> list;

    #endregion

    /// <summary>
    /// Must be called with a non-empty list and an index inside it, because SetSceneCardTex reads
    /// list[index] directly.
    /// </summary>
    public void SetSceneCardListInfo(int index, List<SceneCardListItem> list)
    {
        this.index = index;
        this.list = list;
        PopupManager.ShowLoading("正在加载，请稍候……", false, -15f, 1f, null);
        StartCoroutine(OpenWebCamera());

    }
    IEnumerator OpenWebCamera()
    {
        yield return new WaitForSeconds(0.25f);
        SetSceneCardTex();
        // The WebCameraTest is added on the first open and enabled again on each later one, after
        // CloseSceneCard disabled it.
        WebCameraTest webCamera = UICamera.mainCamera.gameObject.GetComponent<WebCameraTest>();
        if (webCamera == null)
            webCamera = UICamera.mainCamera.gameObject.AddComponent<WebCameraTest>();
        webCamera.enabled = true;
        webCamera.rawImage = _target;
        webCamera.OpenWebCamera();
        // Closes the loading popup once the camera is started. The card image may still be
        // downloading, and SetSceneCardTex's callback closes that popup.
        Loading.Close();
    }
    #region U3D 回调
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {

        UIEventListener.Get(_background.gameObject).onDrag += OnBackgroundDrag;
        UIEventListener.Get(_background.gameObject).onDragStart += OnDragStart;

        UIEventListener.Get(_backBtn).onClick += _OnBack;
        UIEventListener.Get(_captureBtn).onClick += _OnCapture;

    }

    void OnDestroy()
    {
        _instance = null;
    }

    #endregion

    #region 事件监听

    private void _OnBack(GameObject go)
    {

        CloseSceneCard();

        // ipad
        if (UIManager.isIpad)
        {
            // On iPad the view is deleted outright. On phones it is only hidden, and the cover and
            // previous screen are shown again.
            Ipad_ViewManager.Delete(Ipad_ViewName.sceneCardView);
            Ipad_ViewManager.Show(Ipad_ViewName.SceneCardCoverView, 1f);
            Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel, 1f);
        }
        else
        {
            // 显示SceneCardCoverView
            // 重新显示上一个界面
            // 隐藏自己
            ViewManager.ShowVertical(ViewName.SceneCardCoverView, 1f);
            ViewManager.ShowVertical(ViewName.ViewExchange, 1f);
            ViewManager.Hide(ViewName.SceneCardView);
        }

        // The card texture is replaced by the shared grey placeholder, so this view no longer
        // holds the downloaded image.
        _background.mainTexture = UIManager.defauleGray;
    }

    void _InvokeBack()
    {
        ViewManager.verticalRoot.gameObject.SetActive(true);
        ViewManager.Delete(ViewName.SceneCardView);
        ViewManager.DestroyHoriRoot();
    }
    /// <summary>
    /// 截屏
    /// </summary>
    /// <param name="go"></param>
    private void _OnCapture(GameObject go)
    {
        // The buttons are hidden before capturing so they do not appear in the saved picture.
        // _InvokeShowBtn brings them back.
        _backBtn.SetActive(false);
        _captureBtn.SetActive(false);

        ScreenshotUtility.CaptureScreen((tex2D) =>
        {
            if (tex2D != null)
            {
                int width = tex2D.width;
                int height = tex2D.height;
                // The copy swaps width and height and turns the picture a quarter turn: source
                // pixel (i, j) goes to (height-1-j, i). Example: in a 4x3 source, (0,0) goes to
                // (2,0) and (3,2) goes to (0,3) in the 3x4 result.
                Texture2D _tex2D = new Texture2D(height, width);
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        Color color = tex2D.GetPixel(i, j);
                        _tex2D.SetPixel(height - 1 - j, i, color);
                    }
                }

                _tex2D.Apply();
                NativeManager.SaveToGallery(_tex2D);/* 保存至手机 */

                PopupManager.Prompt("图片已保存到相册", 2f, 1f, false, null, -90f);

                // The buttons return 2.2 seconds later, just after the 2-second prompt. Invoke
                // looks the method up by name, so renaming _InvokeShowBtn means changing this
                // string too.
                Invoke("_InvokeShowBtn", 2.2f);

            }
            else
            {
                _InvokeShowBtn();
            }

        }, false);


    }

    void _InvokeShowBtn()
    {
        _backBtn.SetActive(true);
        _captureBtn.SetActive(true);
    }
    #endregion

    private void CloseSceneCard()
    {
        // This looks up the WebCameraTest that OpenWebCamera configured and disables it.
        WebCameraTest webCamera = UICamera.mainCamera.gameObject.GetComponent<WebCameraTest>();
        if (webCamera != null)
            webCamera.enabled = false;
    }
    #region 内部逻辑

    private void SetInfo(Texture2D tex2D)
    {
        _background.mainTexture = tex2D;

    }

    // 设置入口场景卡片
    void SetSceneCardTex()
    {
        PopupManager.ShowLoading("加载中……", false, -15f, 1f, null);
        // The download is asynchronous. On failure the user is told, the grey placeholder is shown
        // and the error is logged.
        list[index].GetAsset((tex2D) =>
        {
            Loading.Close();
            if (tex2D != null)
            {
                SetInfo(tex2D);
            }
            else
            {
                PopupManager.ShowTitleBtn("未加载到图片，请检查您的网络！", "知道了", null, 1f, null, true, false);
                _background.mainTexture = UIManager.defauleGray;
                Debug.LogError("没有找到场景卡片资源图了");
            }
        });

    }
    /// <summary>
    /// 监听切换卡片
    /// </summary>
    /// <param name="index"></param>
    void OnDragItem(int index)
    {
        this.index = index;
        SetSceneCardTex();

    }
    #endregion

    /// <summary>
    /// Set once a drag has switched a card and cleared by OnDragStart, so one gesture moves at most
    /// one card however far it goes.
    /// </summary>
    bool _isNeedUpdate = false;

    #region 事件监听
    public void OnDragStart(GameObject go)
    {
        distance = 0;
        _isNeedUpdate = false;
    }

    public void OnBackgroundDrag(GameObject go, Vector2 v2)
    {
        if (UIManager.isIpad)
        {
            if (_isNeedUpdate)
                return;

            // iPad uses horizontal movement with a threshold of a quarter of the screen width,
            // using integer division (2048 wide gives 512). It stops at the first and last cards
            // instead of wrapping, and a positive sum selects the previous card.
            distance += v2.x;

            //轮流播放2D场景卡片
            if (distance > Screen.width / 4)
            {

                if (index > 0)
                {
                    _isNeedUpdate = true;
                    index--;
                    OnDragItem(index);
                }

            }
            else if (distance < -Screen.width / 4)
            {
                if (index < list.Count - 1)
                {
                    _isNeedUpdate = true;
                    index++;
                    OnDragItem(index);
                }
            }
        }

        else
        {
            if (_isNeedUpdate)
                return;

            // Phones use vertical movement with a threshold of 20% of screen height (1920 high
            // gives 384) and wrap around. Moving back from index 0 goes to the last card, and
            // moving forward from the last card goes to 0.
            distance += v2.y;

            //轮流播放2D场景卡片
            if (distance > Screen.height * 0.2f)
            {
                _isNeedUpdate = true;
                index--;
                if (index < 0)
                {
                    index = list.Count - 1;
                }
                OnDragItem(index);
            }
            else if (distance < -Screen.height * 0.2f)
            {

                _isNeedUpdate = true;
                index++;
                if (index > list.Count - 1)
                {

                    index = 0;

                }
                OnDragItem(index);
            }
        }
    }


    #endregion
}
