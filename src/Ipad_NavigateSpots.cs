/*
 * Represents one navigation hotspot marker, built like the furniture marker but without name
 * animation. InfoSet stores the model and the label text, and the three-argument form also
 * converts a world position into the given parent's local space. A click sets the static current
 * field and hands the model to clickDel, which Ipad_SceneHotspot assigns in its Start.
 */
using UnityEngine;
using com.sytelor;
using System;

public class Ipad_NavigateSpots : MonoBehaviour
{
    public static Ipad_NavigateSpots current;
    public static Action<HotSpotListItem> clickDel;
    [SerializeField]
    private UILabel _name;              // 名称
    [SerializeField]
    private TweenScale _textTween;      // 文字动画
    [SerializeField]
    private HotSpotListItem _mModel;

    private Transform _trans;
    private GameObject _mObj;

    public HotSpotListItem model
    {
        get { return _mModel; }
    }

    Transform trans
    {
        get
        {
            if (null == _trans)
            {
                _trans = transform;
            }

            return _trans;
        }
        set
        {
            _trans = value;
        }
    }

    public GameObject obj
    {
        get
        {
            if (null == _mObj)
            {
                _mObj = gameObject;
            }

            return _mObj;
        }
    }

    void OnDestroy()
    {
        // Any destroyed marker clears current, even when a different marker was the one recorded.
        current = null;
    }

    void OnClick()
    {
        //热点跳转
        current = this;

        if (null != clickDel)
            clickDel(_mModel);
    }
    
    /// <summary>
    /// 信息设置
    /// </summary>
    public void InfoSet(HotSpotListItem model, Transform parent, Vector3 pos)
    {
        InfoSet(model);
        trans.localPosition = parent.InverseTransformPoint(pos);
    }
    /// <summary>
    /// 信息设置
    /// </summary>
    public void InfoSet(HotSpotListItem model)
    {
        _mModel = model;
        _name.text = model.name;
    }
}
