/*
 * Home-screen cover carousel with two tabs, style and space. Each tab button resets the scroll
 * list and fetches an image list through ModelManager.OnGetLibraryImageList. The fetch callback
 * fills the Cover items, lays out one indicator point per image and highlights the middle one.
 * Movement is locked while a load runs and unlocked half a second after the data arrives, which
 * CanMove reports. NowIndex moves the highlight and wraps at both ends. Indicator points reuse
 * children of _startpos, a prefab is instantiated when more are needed, and extra points are
 * dropped from the list when fewer are needed.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class MainView : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static MainView instance;

    [SerializeField] private UIWrapContent _wrap;
    [SerializeField] private Transform _startpos;
    /// <summary>
    /// Stays false until the first list reset, so adjustWrapPos runs only from the second reset
    /// onward.
    /// </summary>
    private bool isStart = false;

    /// <summary>
    /// dataCount is the last image count given to SortPoints; nowCount is the number of points in
    /// the list after that call.
    /// </summary>
    private int dataCount;
    private int nowCount;

    bool canMove = false;

    int oldIndex;
    int nowIndex;

    public bool isStyle = true;

    [Header("顶部风格和空间按钮")]
    [SerializeField] private TextColorBgShowHideBtn _style;
    [SerializeField] private TextColorBgShowHideBtn _space;

    [Header("封面图列表")]
    [SerializeField] private UIScrollView _scroll;
    [SerializeField] private Cover[] _imageList;

    private Transform _mScrollTrans;

    /// <summary>
    /// _isStartLoad suppresses the loading popup for the first load only. The two per-tab flags are
    /// passed to the fetch call and set to false in its callback.
    /// </summary>
    private bool _isStartLoad = true;
    private bool _isStartLoadStyle = false;
    private bool _isStartLoadSpace = false;

    private void Awake() {
        instance = this;
        canMove = false;
    }

    private void OnDestroy() {
        instance = null;
    }

    void OnEnable() {
        // Requests 60 FPS each time the view becomes active.
        UIManager.SetFPS(60);
    }

    void Start() {
        UIWidget _startUIWidget = _startpos.GetComponent<UIWidget>();
        // Both anchors are shifted by the same UIManager.BottomSpace, so the point row moves
        // without changing its height.
        _startUIWidget.topAnchor.absolute += (int)UIManager.BottomSpace;
        _startUIWidget.bottomAnchor.absolute += (int)UIManager.BottomSpace;

        _AddEvent();

        isStart = false;
    }

    public int NowIndex {
        get {
            return nowIndex;
        }
        // Needs at least one point. Example with 5 points: setting 5 wraps to 0 and setting -1
        // wraps to 4. The point at the previous index is cleared before the new one is lit.
        set {
            oldIndex = nowIndex;
            nowIndex = value;
            if (nowIndex > points.Count - 1) {
                nowIndex = 0;
            }
            else if (nowIndex < 0) {
                nowIndex = points.Count - 1;
            }
            points[oldIndex].GetComponent<Point>().ResetColor();
            points[nowIndex].GetComponent<Point>().SetColor();
        }
    }

    public bool CanMove {
        get {
            return canMove;
        }
    }

    #region 指示点
    List<GameObject> points = new List<GameObject>();
    GameObject CreatePoints() {
        // Loads the point prefab on each call and parents the copy under _startpos with unit
        // scale.
        GameObject temp = GameObject.Instantiate(Resources.Load<GameObject>("Default/Point"));
        temp.transform.SetParent(_startpos.transform);
        temp.transform.localScale = Vector3.one;
        temp.transform.localPosition = Vector3.one;
        return temp;
    }

    void HideAllPoints() {
        points.ForEach((item) => {
            item.GetComponent<Point>().ResetColor();
        });
    }

    void SetFirstShowPoint() {
        // Highlights the middle point, nowCount / 2: 5 points give index 2, and 4 points also give
        // index 2.
        int temp = nowCount / 2;
        oldIndex = temp;
        nowIndex = temp;
        points[temp].GetComponent<Point>().SetColor();
    }

    /// <summary>
    /// Points are placed 30 apart at x = -offsetX + 30 * i. With 5 points offsetX is 60, giving
    /// -60, -30, 0, 30, 60. With 4 points it is -20 + 60 = 40, giving -40, -10, 20, 50.
    /// </summary>
    void SortPoints(int count) {
        // A zero or negative count only logs a message and leaves the current points as they are.
        if (count <= 0) {
            Debug.Log("查看数据是否异常，首页图个数小于等于0");
            return;
        }

        // Clears every highlight so SetFirstShowPoint ends with a single lit point.
        HideAllPoints();

        dataCount = count;

        float offsetX = 0;
        float spaceX = 30;
        float baseX = 0;

        if (dataCount % 2 == 0) {
            baseX = 20;
            offsetX = -baseX + (dataCount / 2) * spaceX;
        }
        else if (dataCount % 2 == 1) {
            baseX = 0;
            offsetX = baseX + Mathf.Floor(dataCount / 2) * spaceX;
        }

        // When shrinking, points are deactivated and removed from the end, then the rest are
        // moved. When the count is unchanged, no point moves.
        if (dataCount < nowCount) {
            for (int i = nowCount; i > dataCount; i--) {
                points[i - 1].SetActive(false);
                points.RemoveAt(i - 1);
            }
            for (int i = 0; i < points.Count; i++) {
                points[i].transform.localPosition = new Vector3(-offsetX + spaceX * i, points[i].transform.localPosition.y, 0);
            }
        }
        else if (dataCount > nowCount) {
            // When growing, existing children of _startpos are reused by index and hidden ones are
            // reactivated. New points are created only past the last child, and the Contains check
            // keeps a child from being listed twice.
            int num = _startpos.childCount;
            for (int i = 0; i < dataCount; i++) {
                if (i < num) {
                    GameObject temp = _startpos.GetChild(i).gameObject;
                    temp.transform.localPosition = new Vector3(-offsetX + spaceX * i, temp.transform.localPosition.y, 0);
                    if (!temp.activeSelf) {
                        temp.SetActive(true);
                    }
                    if (!points.Contains(temp)) {
                        points.Add(temp);
                    }
                }
                else {
                    GameObject temp = CreatePoints();
                    temp.transform.localPosition = new Vector3(-offsetX + spaceX * i, temp.transform.localPosition.y, 0);
                    if (!points.Contains(temp)) {
                        points.Add(temp);
                    }
                }
            }
        }

        nowCount = points.Count;
    }
    #endregion

    #region 切换和空间分页

    void _AddEvent() {
        _style.clickEvent = _ClickStyle;
        _space.clickEvent = _ClickSpace;
    }

    void _ClickStyle() {
        // Stops the scroll before resetting and reloading; isStyle records which tab was requested
        // last.
        _scroll.forceStop = true;
        //添加风格分页
        _RestImageListPos();
        _InitStyleList();
        isStyle = true;
    }

    void _ClickSpace() {
        _scroll.forceStop = true;
        //添加空间分页
        _RestImageListPos();
        _InitSpaceList();
        isStyle = false;
    }

    /// <summary>
    /// 滚动列表transform
    /// </summary>
    private Transform _scrollTrans {
        get {
            if (null == _mScrollTrans) {
                _mScrollTrans = _scroll.transform;
            }
            return _mScrollTrans;
        }
    }

    /// <summary>
    /// 滚动列表
    /// </summary>
    public UIScrollView scroll {
        get {
            return _scroll;
        }
    }

    /// <summary>
    /// Each load unloads unused assets, collects garbage and blocks movement before fetching.
    /// </summary>
    void _InitStyleList() {
        if (!_isStartLoad) {
            PopupManager.ShowLoading("加载中，请稍后……", false, -15f);
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (canMove) {
            canMove = false;
        }

        _isStartLoad = false;

        // true requests the style list. The callback refills the covers, rebuilds the points and
        // schedules the unlock after 0.5 s through Invoke by method name.
        ModelManager.OnGetLibraryImageList(true, (list) => {
            _GetIngo(list);

            SortPoints(list.Count);
            SetFirstShowPoint();

            _isStartLoadStyle = false;

            Invoke("SetUICanMove", 0.5f);
        }, _isStartLoadStyle);
    }

    /// <summary>
    /// Invoke reaches this method through the string "SetUICanMove", so renaming it without
    /// updating those strings would stop the unlock.
    /// </summary>
    void SetUICanMove() {
        canMove = true;
    }

    /// <summary>
    /// 初始化空间条后切换
    /// </summary>
    void _InitSpaceList() {
        if (!_isStartLoad) {
            PopupManager.ShowLoading("加载中，请稍后……", false, -15f);
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (canMove) {
            canMove = false;
        }

        _isStartLoad = false;
        // false requests the space list; the callback does the same as the style load.
        ModelManager.OnGetLibraryImageList(false, (list) => {
            _GetIngo(list);

            SortPoints(list.Count);
            SetFirstShowPoint();

            Invoke("SetUICanMove", 0.5f);

            _isStartLoadSpace = false;
        }, _isStartLoadSpace);
    }

    /// <summary>
    /// Shows as many Cover items as there are images and fills them in order, flagging the last.
    /// The image count must not exceed _imageList.Length.
    /// </summary>
    void _GetIngo(List<ImageListItem> list) {
        _SetImageListItemNum(list.Count);
        for (int i = 0, imax = list.Count; i <= imax - 1; i++) {
            _imageList[i].InfoSet(list[i], i == imax - 1);
        }
    }

    /// <summary>
    /// 恢复为启动首页时的样子
    /// </summary>
    void _RestImageListPos() {
        // Position, clip offset and local position are reset together so the list starts from its
        // origin.
        _scroll.ResetPosition();
        _scroll.panel.clipOffset = Vector2.zero;
        _scrollTrans.localPosition = Vector2.zero;
        if (isStart) {
            _wrap.adjustWrapPos();
        }
        isStart = true;
    }

    /// <summary>
    /// 设置列表item数量
    /// </summary>
    /// <param name="num"></param>
    void _SetImageListItemNum(int num) {
        // Items with an index below num are shown and the rest hidden: num 3 with 5 items shows
        // items 0 to 2.
        for (int i = 0, imax = _imageList.Length; i < imax; i++) {
            if (i < num) {
                _imageList[i].ShowHide(true);
            }
            else {
                _imageList[i].ShowHide(false);
            }
        }
    }
    #endregion
}
