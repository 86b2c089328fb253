/*
 * Fills one product row of a paving scheme's list from a GoodsListItem. The row number, name, size
 * and price are set at once, while the picture and the series name arrive later through callbacks.
 * ShareViewModel creates these rows and turns on the divider for each row after the first.
 */
using com.sytelor;
using UnityEngine;

/// <summary>
/// 铺装产品信息
/// </summary>
public class PaveProductInfo : MonoBehaviour
{
    /* 匹配数量对应的序号 例如：1,2,3,4,5 */
    [SerializeField]
    private UILabel _num;

    /* 产品图片 */
    [SerializeField]
    private UITexture _productImage;

    /* 产品名字 */
    [SerializeField]
    private UILabel _productNum;

    /* 产品系列 */
    [SerializeField]
    private UILabel _series;

    /* 产品尺寸 */
    [SerializeField]
    private UILabel _size;

    /* 产品价格 */
    [SerializeField]
    private UILabel _price;

    /* 分割线 */
    [SerializeField]
    private GameObject _cutLine;

    /// <summary>
    /// 设置方案详细信息
    /// </summary>
    /// <param name="sort"></param>
    /// <param name="productInfo"></param>
    public void SetDetaildInfo(string sort, GoodsListItem productInfo)
    {
        _num.text = sort;
        
        // The picture is scaled to the widget's original width with its aspect ratio kept. If that
        // makes it taller than the original height, it is refitted by height instead, so it stays
        // inside the original box. Example: a 200x200 box and a 400x800 picture give 200x400, then
        // 100x200.
        productInfo.GetPicture_128(tex2D => {

            int width = _productImage.width, height = _productImage.height;

            _productImage.mainTexture = tex2D;
            _productImage.MakePixelPerfect();
            _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _productImage.width = width;

            if (_productImage.height > height)
            {
                _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _productImage.height = height;
            }

        });

        _productNum.text = productInfo.name;

        productInfo.GetGoodsTypeName(AppConfig.IsLogined, str => {

            _series.text = str;

        });

        _size.text = productInfo.size;
        _price.text = productInfo.price;
    }

    /// <summary>
    /// 开启分割线
    /// </summary>
    public void OpenCutLine()
    {
        _cutLine.SetActive(true);
    }
}
