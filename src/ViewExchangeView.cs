/*
 * Tab bar that opens views through ViewManager. Five buttons are wired in Start, and _last tracks
 * the open view. Each tab sets a frame rate of 60 or 30; the main tab sets none. At start a
 * highlighted tab is chosen from the login guide flag and InitApp's isQuit. The design tab also
 * tears down any loaded room scene.
 */
using UnityEngine;

public class ViewExchangeView : MonoBehaviour
{
    public static ViewExchangeView instance;

    [SerializeField]
    ViewExchangeBtn _main;
    [SerializeField]
    ViewExchangeBtn _peoduct;
    [SerializeField]
    ViewExchangeBtn _design;
    [SerializeField]
    ViewExchangeBtn _myDesign;
    [SerializeField]
    ViewExchangeBtn _my;

    [SerializeField]
    Transform _top;

    public Transform top { get { return _top; } }
    public ViewExchangeBtn main { get { return _main; } }
    public ViewExchangeBtn product { get { return _peoduct; } }
    public ViewExchangeBtn design { get { return _design; } }
    public ViewExchangeBtn my { get { return _my; } }

    ViewName _last = ViewName.ProductView;

    static System.Action awt;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        _main.clickEvent = _OnMain;
        _peoduct.clickEvent = _OnProduct;
        _design.clickEvent = _OnDesign;
        _myDesign.clickEvent = _OnMyDesign;
        _my.clickEvent = _OnMy;

        // ClickUI only highlights a button and opens nothing; the views named in _last are treated
        // as already open.
        if (com.sytelor.LoginInfo.Read().IsHiddenGuide)
        {
            if (!InitApp.instance.isQuit)
            {
                _design.ClickUI();
                _last = ViewName.Design;
                // When isQuit was true, the My branch leaves every button unhighlighted here and
                // does not clear the flag.
                InitApp.instance.isQuit = false;
            }
            else
            {
                _last = ViewName.My;
            }
        }
        else
        {
            _main.ClickUI();
            _last = ViewName.ProductView;
            // 新手导航已看完（由其完成事件打开），记录下来，下次启动不再显示
            com.sytelor.LoginInfo.RecordIsHiddenGuide(true);
        }
    }

    //  After_01 主页
    void _OnMain()
    {
        _OpenView(ViewName.SceneCardCoverView, 1f);
    }

    //	After_03 推荐 精品效果图
    void _OnProduct()
    {
        _OpenView(ViewName.ProductView, 1);
        ProductView.instance.InstProduct(false);
        UIManager.SetFPS(60);

    }

    //  after_01 设计图
    void _OnDesign()
    {
        // Design and MyDesign are scaled by ScreenWidthRadio; the other tabs use scale 1.
        _OpenView(ViewName.Design, UIManager.ScreenWidthRadio);
        DesignView.instance.InstImage();
        UIManager.SetFPS(60);

        // 删除场景
        if (com.sytelor.AppConfig.CurrentRoomSceneInstance != null)
        {
            // An active room scene is closed through its own method with an empty callback;
            // otherwise the code falls back to destroying the children of "Room Root".
            com.sytelor.AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() => { }, true);
        }
        else
        {
            GameObject sceneRoot = GameObject.Find("Room Root");

            // This early return only skips scene cleanup; the view has already been opened.
            if (null == sceneRoot)
                return;

            Transform rootTrans = sceneRoot.transform;

            if (rootTrans.childCount > 0)
            {
                com.sytelor.AppConfig.CurrentRoomSceneInstance = null;

                // Destroy takes effect at the end of the frame, so childCount does not shrink
                // inside the loop and every index stays valid.
                for (int i = 0; i < rootTrans.childCount; i++)
                {
                    Destroy(rootTrans.GetChild(i).gameObject);
                }
            }
        }
    }

    public void OnDesignUI()
    {
        _design.ClickUI();
        _last = ViewName.Design;
    }

    void _OnMyDesign()
    {
        _OpenView(ViewName.MyDesign, UIManager.ScreenWidthRadio);
        UIManager.SetFPS(30);
    }

    // After My  我
    void _OnMy()
    {
        _OpenView(ViewName.My, 1);
        My.instance.SetUIVsInfo(false, false);
        UIManager.SetFPS(30);
    }

    void _OpenView(ViewName view, float size = 1)
    {
        // Reopening the current view does nothing, and the search panel is not deleted in that
        // case.
        if (view == _last)
        {
            return;
        }

        ViewManager.ShowVertical(view, size);

        // Leaving the cover deletes both the cover and the card views rather than hiding them; any
        // other view is only hidden.
        if (_last == ViewName.SceneCardCoverView)
        {
            ViewManager.Delete(ViewName.SceneCardCoverView);
            ViewManager.Delete(ViewName.SceneCardView);
        }   
        else
        {
            ViewManager.Hide(_last);
        }
        _last = view;
        // The search panel is destroyed on every successful switch.
        ViewManager.Delete(ViewName.SearchPanel);
    }
}
