using UnityEngine;
using com.sytelor;

/// <summary>
/// 场景里的产品（Ipad），点击后用它铺贴
/// </summary>
public class Ipad_SceneProduct : MonoBehaviour
{
    [SerializeField] private UITexture _image;
    [SerializeField] private UILabel _name;
    [SerializeField] private UISprite _border;

    /// <summary>
    /// 当前选中的产品
    /// </summary>
    public static GoodsListItem curModel;
    static Ipad_SceneProduct _last;
    static string _selectId = string.Empty;

    GoodsListItem _model;

    void OnDestroy()
    {
        _last = null;
        curModel = null;
        _selectId = string.Empty;
    }

    void OnClick()
    {
        if (null != _last)
        {
            _last._border.alpha = 0;
        }
        _last = this;
        _border.alpha = 1;
        curModel = _model;
        _selectId = _model.id;
        AppConfig.IsAutoRotateCamera = false;
        Ipad_CurPave.instance.SetPaveWhenClickProduct(_model);
    }

    public void InfoSet(GoodsListItem model)
    {
        _model = model;
        _name.text = model.name;
        _image.mainTexture = UIManager.defauleGray;
        _border.alpha = model.id == _selectId ? 1 : 0;
        if (model.id == _selectId)
        {
            _last = this;
        }
        model.GetPicture_128((image) =>
        {
            if (null != image && _model == model)
            {
                _image.SetImage(image, 142, 142);
            }
        });
    }
}
