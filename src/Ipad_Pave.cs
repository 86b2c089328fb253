using UnityEngine;
using System;
using com.sytelor;

/// <summary>
/// 铺贴图案（Ipad），由 Ipad_PavePanel 实例化和复用
/// </summary>
public class Ipad_Pave : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    GameObject _selectTag;

    PavingTypeItem _model;

    static Ipad_Pave _last;

    public Action<PavingTypeItem> clickEvent;

    void OnDestroy()
    {
        _last = null;
    }

    void OnClick()
    {
        if (_last != null)
        {
            _last._Rest();
        }
        _name.color = UIManager.Select;
        _selectTag.SetActive(true);
        _last = this;

        if (_model != null && clickEvent != null)
        {
            clickEvent(_model);
        }
    }

    void _Rest()
    {
        _name.color = UIManager.Color102;
        _selectTag.SetActive(false);
        _last = null;
    }

    /// <summary>
    /// Filling a reused tile shows it again and clears the old highlight.
    /// </summary>
    public void InfoSet(PavingTypeItem model)
    {
        if (_last == this)
        {
            _Rest();
        }
        gameObject.SetActive(true);
        _model = model;
        _name.text = model.name;
        _image.mainTexture = UIManager.defauleGray;
        model.GetImage((tex) =>
        {
            if (tex != null && _model == model)
            {
                _image.mainTexture = tex;
            }
        }, PavingType.Thumbnail, 1);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
