/*
 * Shows a named tag for one hotspot item, reports clicks through a static delegate and animates
 * its label in or out. InfoSet stores the item and its name, and can also place the tag from a
 * world position. The last clicked tag is kept in the static current.
 */
using UnityEngine;
using com.sytelor;
using System;

public class FurnitureSpots : MonoBehaviour
{
    #region ==============热点点击操作
    /// <summary>
    /// Shared by every tag. The last tag clicked is kept here and set back to null when a tag is
    /// destroyed.
    /// </summary>
    public static FurnitureSpots current;
    /// <summary>
    /// One handler shared by all tags. It receives the item of whichever tag was clicked.
    /// </summary>
    public static System.Action<HotSpotListItem> clickDel;



    /// <summary>
    /// current is set before the delegate runs, so a handler can read which tag fired.
    /// </summary>
    void OnClick()
    {
        current = this;
        if (clickDel != null) 
        { 
            clickDel(_mModel); 
        }
    }
    #endregion


    #region ==============属性方法
    public HotSpotListItem model
    { get { return _mModel; } }

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private TweenScale _textTween;

    /// <summary>
    /// 数据
    /// </summary>
    private HotSpotListItem _mModel;

    private Transform _trans;
    /// <summary>
    /// Looks up transform the first time it is read and caches it. The setter lets a caller replace
    /// the cached value.
    /// </summary>
    public Transform trans
    {
        get
        {
            if (null == _trans)
            { _trans = transform; }
            return _trans;
        }
        set { _trans = value; }
    }

    private GameObject _mObj;
    public GameObject obj
    {
        get
        {
            if (null == _mObj)
            { _mObj = gameObject; }
            return _mObj;
        }
    }

    void OnDestroy()
    {
        current = null;
    }
    #endregion

    #region ==============信息设置
    /// <summary>
    /// The world point is converted with parent.InverseTransformPoint and written as localPosition.
    /// So the tag must already be a child of parent for it to land at pos.
    /// </summary>
    public void InfoSet(HotSpotListItem model,Transform parent,Vector3 pos)
    {        
        InfoSet(model);
        trans.localPosition = parent.InverseTransformPoint(pos);
    }

    /// <summary>
    /// model must be non-null, since model.name is read. The callers in SceneHotspot check for null
    /// first.
    /// </summary>
    public void InfoSet(HotSpotListItem model)
    {
        _mModel = model;
        _name.text = model.name;
    }
    #endregion
    #region ============缩放操作
    /// <summary>
    /// Starts true, so the first OpenName does nothing and the first OnCloseName plays the tween in
    /// reverse.
    /// </summary>
    bool _isOpenName = true;
    /// <summary>
    /// 打开热点
    /// </summary>
    public void OpenName()
    {
        // Each guard skips replaying the tween when the label is already in the requested state.
        if (_isOpenName)
            return;
        _isOpenName = true;
        _textTween.Play(true);
    }
    /// <summary>
    /// 关闭热点
    /// </summary>
    public void OnCloseName()
    {
        if (!_isOpenName)
            return;
        _isOpenName = false;
        _textTween.Play(false);
    }
    #endregion

}
