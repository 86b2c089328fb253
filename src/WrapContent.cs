/*
 * Base for scroll list components. It holds the scroll view, panel, child list and per-item fill
 * callback, resolves the panel and its transform lazily, and offers resets that recentre the panel
 * and switch restriction back on. The SetItemInfo, BackToList and RestItemPos virtuals are empty
 * here for subclasses to override.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//列表基类
public class WrapContent : MonoBehaviour
{
    public Action<Transform, int> _PictureListDel;//传入图片方法，第一个是加载在哪个Tran上（Item），第二个是加载哪张图（index）
    protected Transform _Trans;

    [SerializeField] protected UIScrollView _ScrollView;
    private UIPanel _mPanel;
    protected bool _mIsMove = false;
    protected bool _isRestList = false;
    private UIGrid _mGrid;
    protected Transform _panelTrans;
    protected float _listLenght;//item总长
    protected float _exceedPanelDis;//可滚动的面板的距离
    protected float _panelRange;
    protected List<Transform> _mChildren = new List<Transform>();

    public Transform trans
    {
        get
        {
            if (null == _Trans)
            {
                _Trans = base.transform;
            }
            return _Trans;
        }
    }

    /// <summary>
    /// Resolves from the scroll view's panel first, then from the nearest parent UIPanel; the
    /// setter replaces the cached value.
    /// </summary>
    public UIPanel Panel
    {
        get
        {
            if (null == _mPanel)
            {
                _mPanel = _ScrollView.panel;
            }
            if (null == _mPanel)
            {
                _mPanel = transform.GetComponentInParent<UIPanel>();
            }
            return _mPanel;
        }
        set { _mPanel = value; }
    }

    /// <summary>
    /// Fills from the hierarchy only while the list is empty, so children added later are not
    /// picked up once it holds items.
    /// </summary>
    public List<Transform> children
    {
        get
        {
            if (_mChildren == null || _mChildren.Count < 1)
            {
                for (int i = 0, imax = base.transform.childCount; i < imax; i++)
                {
                    _mChildren.Add(base.transform.GetChild(i));
                }
            }
            return _mChildren;
        }
    }

    /// <summary>
    /// 列表是否在滑动
    /// </summary>
    public bool isMove { get { return _mIsMove; } }

    public UIScrollView ScrollView {
        get {
            return _ScrollView;
        }
        set {
            _ScrollView = value;
        }
    }

    protected UIGrid _grid
    {
        get
        {
            if (null == _mGrid)
            {
                _mGrid = transform.GetComponent<UIGrid>();
            }
            else
            {
                return _mGrid;
            }
            return _mGrid;
        }
    }

    public Transform PanelTrans
    {
        get
        {
            if (_panelTrans == null)
            {
                if (Panel == null)
                {
                    Panel = _ScrollView.panel;
                }
                _panelTrans = Panel.transform;
            }
            return _panelTrans;
        }
    }

    /// <summary>
    /// Caches the panel's clip height; a value of 0 counts as not cached and is read again on each
    /// access.
    /// </summary>
    protected float PanelRange
    {
        get
        {
            if (_panelRange == 0)
            {
                _panelRange = Panel.baseClipRegion.w;
            }
            return _panelRange;
        }
    }



    public virtual void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> listItemInfo = null, bool noRunInStart = false) { }
    public virtual void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, ref Action restChild, Action<GameObject> listItemInfo) { }

    public virtual void BackToList(int index, Transform t = null) { }

    public virtual void RestItemPos() { }

    /// <summary>
    /// Recentres at once, then schedules the full reset twice, after 0.2 s through RestScrollView
    /// and again after 0.5 s.
    /// </summary>
    public virtual void RestListTrans()
    {
        _isRestList = true;
        Panel.clipOffset = Vector2.zero;//裁剪区域回正
        PanelTrans.localPosition = Vector3.zero;//列表退回正常位置
        RestScrollView();
        Invoke("_InvokeRestScrollView", 0.5f);

    }

    /// <summary>
    /// The reset flag is consumed by a subclass's move check, which then reports the list as
    /// stopped.
    /// </summary>
    public void RestScrollView()
    {
        _isRestList = true;
        Invoke("_InvokeRestScrollView", 0.2f);
    }

    /// <summary>
    /// Runs the full reset immediately, without setting the reset flag.
    /// </summary>
    public void ConstraintRest()
    {
        _InvokeRestScrollView();
    }

    /// <summary>
    /// 强制停止运动
    /// </summary>
    public void ForceStop()
    {
        ScrollView.forceStop = true;
    }
    /// <summary>
    /// Scheduled by name through Invoke, so renaming it breaks the delayed resets.
    /// </summary>
    private void _InvokeRestScrollView()
    {
        Panel.clipOffset = Vector2.zero;
        _ScrollView.ResetPosition();
        PanelTrans.localPosition = Vector3.zero;//列表退回正常位置
        _ScrollView.restrictWithinPanel = true;
        _mIsMove = false;
    }
}
