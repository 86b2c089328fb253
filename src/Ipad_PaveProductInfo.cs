/*
 * Fills one row of a paved product list with a sort label, a 128 thumbnail, the name, series text
 * that arrives later through a callback, the size and the price, and can switch on a divider line.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_PaveProductInfo : MonoBehaviour
{
  [SerializeField]
  UILabel _num;

  [SerializeField]
  UITexture _productImage;
  [SerializeField]
  UILabel _productNum;
  [SerializeField]
  UILabel _series;
  [SerializeField]
  UILabel _size;
  [SerializeField]
  UILabel _price;

  [SerializeField]
  GameObject _cutLine;

  public void SetDetaildInfo(string sort, GoodsListItem productInfo)
  {
    _num.text = sort;

    productInfo.GetPicture_128(delegate (Texture2D tex2D)
    {
      // The image is fitted into the widget's original box. Width is kept and height follows the
      // aspect ratio; if that is too tall, height is kept instead. In a 100x100 box, a 200x400
      // image gets height 200, so it is refit to 100 high and 50 wide.
      int oW = _productImage.width;
      int oH = _productImage.height;
      _productImage.mainTexture = tex2D;
      _productImage.MakePixelPerfect();
      _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
      _productImage.width = oW;
      if (_productImage.height > oH)
      {
        _productImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        _productImage.height = oH;
      }
    });
    _productNum.text = productInfo.name;
    productInfo.GetGoodsUseName(delegate (string s)
    {
      _series.text = s;
    });
    _size.text = productInfo.size;
    _price.text = productInfo.price;
  }

  public void OpenCutLine()
  {
    _cutLine.SetActive( true );
  }
}
