/*
 * Fills one material row. The text fields are set at once, the type name and the 128 picture
 * arrive through callbacks, and the picture is fitted inside a _maxSize square.
 */
using UnityEngine;

public class Ipad_FullShotProduct : MonoBehaviour
{
    [SerializeField] UITexture _image;
    [SerializeField] UILabel _name;
    [SerializeField] UILabel _type;
    [SerializeField] UILabel _size;
    [SerializeField] UILabel _price;

    [SerializeField] int _maxSize = 192;

    public void InfoSet(com.sytelor.GoodsListItem product)
    {
        _name.text = product.name;
        product.GetGoodsTypeName(com.sytelor.AppConfig.IsLogined, delegate (string str)
        {
            _type.text = str;
        });
        _size.text = product.size;
        _price.text = product.price;

        // The gray placeholder shows until the picture callback replaces it.
        _image.mainTexture = UIManager.defauleGray;
        product.GetPicture_128(delegate (Texture2D tex)
        {
            _image.mainTexture = tex;
            _image.MakePixelPerfect();
            _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            // Fits width first, then height if the image is too tall: a 256×512 image becomes
            // 192×384, then 96×192.
            _image.width = _maxSize;
            if (_image.height > _maxSize)
            {
                _image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _image.height = _maxSize;
            }
        });
    }
}
