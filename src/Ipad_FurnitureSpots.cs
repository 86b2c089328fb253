/*
 * Represents one furniture hotspot marker. InfoSet stores its model and shows its name, and the
 * three-argument form also places it by converting a world position into the parent's local space.
 * A click records the marker in the static current field and passes its model to the static
 * clickDel, which all furniture markers share. OpenName and OnCloseName show or hide the name
 * through a scale tween.
 */
using UnityEngine;
using com.sytelor;
using System;

public class Ipad_FurnitureSpots : MonoBehaviour
{
    public static Ipad_FurnitureSpots current;
    public static Action<HotSpotListItem> clickDel;

    [SerializeField]
    private UILabel _name;              // 家具名
    [SerializeField]
    private TweenScale _textTween;      // 文字动画

    private HotSpotListItem _mModel;
    private Transform _trans;
    private GameObject _mObj;

    /// <summary>
    /// Starts true, so the first OpenName does nothing and the first OnCloseName plays the tween
    /// backwards. The flag keeps repeated calls from replaying the tween.
    /// </summary>
    private bool _isOpenName = true;

    public HotSpotListItem model
    {
        get { return _mModel; }
    }

    public Transform trans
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

    // 信息设置
    public void InfoSet(HotSpotListItem model, Transform parent, Vector3 pos)
    {
        InfoSet(model);
        trans.localPosition = parent.InverseTransformPoint(pos);
    }
    // 信息设置
    public void InfoSet(HotSpotListItem model)
    {
        _mModel = model;
        _name.text = model.name;
    }


    // 展示名字
    public void OpenName()
    {
        if (_isOpenName) return;

        _isOpenName = true;
        _textTween.Play(true);
    }
    // 关闭名字
    public void OnCloseName()
    {
        if (!_isOpenName) return;

        _isOpenName = false;
        _textTween.Play(false);
    }
}
