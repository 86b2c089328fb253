/*
 * Represents one selectable paving-type item in PavePanel's grid. The static _last tracks the
 * highlighted item across all instances; selecting or refilling any item first clears it. InfoSet
 * shows a gray placeholder, then loads the thumbnail asynchronously. The first item reports its
 * model to CurrentPaveGroup twice: once with the placeholder and once with the loaded texture.
 */
using System;
using UnityEngine;
using com.sytelor;

public class Paving : MonoBehaviour
{
    // 图片
    [SerializeField]
    UITexture _image;
    // 名字应款
    [SerializeField]
    UILabel _name;
    // 选中标志
    [SerializeField]
    GameObject _selectTag;

    // 内部默认值
    // 拼贴模型
    PavingTypeItem _pavingModel;

    public PavingTypeItem _model
    {
        get
        {
            return _pavingModel;
        }
        set
        {
            _pavingModel = value;
        }
    }

    // 自生对象
    GameObject _mObj;

    GameObject _obj
    {
        get
        {
            if (_mObj == null)
            {
                _mObj = gameObject;
            }
            return _mObj;
        }
        set
        {
            _mObj = value;
        }
    }


    // 最新选择的一个分类
    static Paving _last;

    public Action<PavingTypeItem> _selectDel;

    void OnDestroy ()
    {
        // Destroying any item clears the shared _last, even when another item holds the highlight.
        _last = null;
    }

    void OnClick ()
    {
        _Select();
    }

    void _Select ()
    {
        if (_last != null)
        {
            _last._Rest();
        }
        _name.color = UIManager.Select;
        _selectTag.gameObject.SetActive(true);

        _last = this;

        if (_pavingModel != null)
        {
            // Passes the model to the owner; PavePanel assigns _selectDel for the items it
            // creates.
            _selectDel(_pavingModel);
        }
    }

    void _Rest ()
    {
        _name.color = UIManager.Color102;
        _selectTag.gameObject.SetActive(false);

        _last = null;
    }

    public void InfoSet (PavingTypeItem model,bool first)
    {
        if (_last != null)
        {
            // Refilling clears whichever item is highlighted, so a fresh list starts with none.
            _last._Rest();
        }

        _pavingModel = model;

        _name.text = model.name;
        _image.mainTexture = UIManager.defauleGray;

        //默认设置
        if (first)
        {
            CurrentPaveGroup.instance.CurrentPaveingSet(model, UIManager.defauleGray, true);
        }


        model.GetImage(
            (tex) =>
            {
                if (tex != null)
                    _image.mainTexture = tex;

                // tex may be null here. The image keeps its placeholder, but CurrentPaveGroup
                // still receives the null texture.
                if (first)
                {
                    CurrentPaveGroup.instance.CurrentPaveingSet(model, tex, true);
                }
            }, PavingType.Thumbnail, 1);
    }

    // 显示与隐藏
    public void ShowVsHeid(bool isShow)
    {
        if (_obj.activeSelf == isShow)
            return;

        _obj.SetActive(isShow);
    }
}
