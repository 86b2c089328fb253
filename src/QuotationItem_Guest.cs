/*
 * Shows one read-only row of a shared quotation. InfoSet asks the list item for its product.
 * Inside that callback it fills the name with the size, the unit price and the line total, then
 * loads the picture through a second callback.
 */
using com.sytelor;
using UnityEngine;

/// <summary>
/// 该类用来试用提供报价单复刻使用
/// 当别人有打开报价单分享链接时该类自动生成UI
/// </summary>
public class QuotationItem_Guest : MonoBehaviour
{
    #region variable

    [SerializeField] private UITexture _image;
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _price;
    [SerializeField] private UILabel _num;
    [SerializeField] private UILabel _totalPrice;

    #endregion

    public void InfoSet(QuotationListItem model)
    {
        model.GetGoodsItem(product =>
        {
            _name.text = product.name + "\n" + product.size;
            _price.text = product.price;
            // The line total multiplies the item's price and number, each counted as 0 if it does
            // not parse; for example "3" and "2.5" give "7.5".
            _totalPrice.text = (_StringToDouble(model.price) * _StringToDouble(model.number)).ToString();

            product.GetPicture_256(tex =>
            {
                if (null != tex)
                {
                    _image.SetImage(tex, 238, 0);
                }
            });
        });
    }

    private double _StringToDouble(string s)
    {
        double result = 0;

        bool b = double.TryParse(s, out result);

        if (b)
        {
            return result;
        }

        return 0;
    }
}
