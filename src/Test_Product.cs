/*
 * Fills a test product item with a goods model's name and 512 picture, then has its
 * Test_ItemBorder re-measure once the background re-anchors.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.sytelor;

public class Test_Product : MonoBehaviour
{
    [SerializeField]
    UITexture _image;

    [SerializeField]
    UILabel _name;

    [SerializeField]
    UISprite _bg;

    GoodsListItem _model;

    Transform _mTrans;

    List<Test_Product> _list = new List<Test_Product>();

    [SerializeField]
    int _mIndex;

    [SerializeField]
    Test_ItemBorder _border;
    public Test_ItemBorder border { get { return _border; } }

    Transform _trans
    {
        get
        {
            if (null == (UnityEngine.Object)_mTrans)
            {
                _mTrans = transform;
            }
            return _mTrans;
        }
    }

    public int index { get { return _mIndex; } }

    void Start()
    {
        _list.Add(this);
        // Any later anchor change on the background also triggers a re-measure.
        _bg.anchorChangeAction = () =>
        {
            Debug.Log(name + "  ______________________");
            _border.InitGetBorder();
        };
    }

    public void InfoSet(GoodsListItem model ,int index)
    {
        _model = model;
        _mIndex = index;
        _name.text = model.name;
        model.GetPicture_512((tex) =>
        {
            if (null != tex)
            {
                _image.SetImage(tex,420);
            }
            // The re-anchor runs even when no texture arrived, and the border is measured only
            // after it, so the bounds reflect the final layout.
            _bg.ResetAnchors(() =>
            {
                _border.InitGetBorder();
            });
        });
    }
}
