/*
 * Fills one product row: name, size and price are set at once, while the type name and picture
 * arrive through callbacks and are applied when they return.
 */
using UnityEngine;
using com.sytelor;

public class FullShotProduct : MonoBehaviour
{
    // 产品信息添加
    [SerializeField]
    private UITexture _image;       // 图片
    [SerializeField]
    private UILabel _name;          // 名字
    [SerializeField]
    private UILabel _type;          // 分类
    [SerializeField]
    private UILabel _size;          // 规格
    [SerializeField]
    private UILabel _price;         // 价格
    [SerializeField]
    private int _maxSize = 192;

    // 产品信息添加
    public void InfoSet(GoodsListItem product)
    {
        _name.text = product.name;
        product.GetGoodsTypeName(AppConfig.IsLogined, str =>
            {
                _type.text = str;
            });
        _size.text = product.size;
        _price.text = product.price;
        
        // The gray placeholder shows until the picture callback replaces it.
        _image.mainTexture = UIManager.defauleGray;
        // 控制最大显示比例
        product.GetPicture_128(tex =>
            {
                _image.mainTexture = tex;
                // The picture is fit within _maxSize: width is set to 192 with height following,
                // and if that height exceeds 192 the height is set instead; a 100 by 300 texture
                // becomes 192 by 576, then 64 by 192.
                _image.MakePixelPerfect();
                _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                _image.width = _maxSize;
                if (_image.height > _maxSize)
                {
                    _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    _image.height = _maxSize;
                }
            });
    }
}
