/*
 * Shows a named navigation tag for one hotspot item and reports clicks through a static delegate
 * that SceneHotspot assigns. InfoSet stores the item and label text, and can also place the tag
 * from a world position.
 */
using UnityEngine;
using com.sytelor;
using System;

public class NavigateSpots : MonoBehaviour
{
    #region ==============热点点击操作
    /// <summary>
    /// Holds the last tag clicked. OnDestroy sets it back to null.
    /// </summary>
    public static NavigateSpots current;
    public static System.Action<HotSpotListItem> clickDel;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private TweenScale _textTween;

    [SerializeField]
    private HotSpotListItem _mModel;


    public HotSpotListItem model
    {get { return _mModel; } }
    

    /// <summary>
    /// current is set before the handler is called, so the handler can read it.
    /// </summary>
    void OnClick()
    {
        current = this;
        if(clickDel != null)
        { clickDel(_mModel);}
    }
    #endregion


    #region ==============属性方法


    private Transform _trans;
    /// <summary>
    /// Caches transform lazily on first read. It is private here, unlike the public one in
    /// FurnitureSpots.
    /// </summary>
    private Transform trans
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
    public void InfoSet(HotSpotListItem model, Transform parent, Vector3 pos)
    {
        InfoSet(model);
        // Converts the world pos into the parent's local space.
        trans.localPosition = parent.InverseTransformPoint(pos);
    }

    /// <summary>
    /// A null model would throw on model.name, so callers check it first.
    /// </summary>
    public void InfoSet(HotSpotListItem model)
    {
        _mModel = model;
        _name.text = model.name;
    }
    #endregion
}
