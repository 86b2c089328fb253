/*
 * One row in the sub-account list. InfoSet fills the labels from a StoreSellerListItem, paints the
 * icon in one of four fixed colours chosen at random, and picks a short tag from the name. Tapping
 * the phone label calls the model's CallPhone. Tapping the row opens the edit page with the same
 * model.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;
#pragma warning disable 0649

/// <summary>
/// 子账号
/// </summary>
public class Subaccount : MonoBehaviour
{
    [SerializeField] UILabel _name;
    [SerializeField] UISprite _icon;
    [SerializeField] UILabel _tag;
    [SerializeField] UILabel _phone;
    [SerializeField] UILabel _address;
    [SerializeField] UILabel _time;
    //
    StoreSellerListItem _model;
    /// <summary>
    /// One generator is shared by all rows, so rows built in quick succession draw successive
    /// values instead of each seeding its own.
    /// </summary>
    static System.Random _random = new System.Random();

    void Start()
    {
        UIEventListener.Get(_phone.gameObject).onClick += (GameObject g) =>
        {
            if (null != _model)
            { 
                _model.CallPhone();
            }
        };
    }

    void OnClick()
    {
        ViewManager.ShowVertical(ViewName.My_SubaccountInfo, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_SubaccountList);
        SubaccountInfo.instance.InfoSet(_model);
    }

    public void InfoSet(StoreSellerListItem model)
    {
        _model = model;
        string s = model.name;
        _name.text = s;
        _phone.text = model.phone_number;
        _address.text = model.address;
        _time.text = "最近登录："+model.GetTime();
        _icon.color = _SetColor();
        // Tag rule: a first character in U+4E00–U+9FA5 is used alone. Otherwise the first two
        // characters are used when both are ASCII letters, else just the first character. So "张三"
        // gives "张", "Tom" gives "To", "T" gives "T" and "7up" gives "7".
        string tag = s.Substring(0, 1);
        if (_IsChinese(tag))
        {
            _tag.text = tag;
        }
        else
        {
            string t = model.name;
            string tag2 = (t.Length < 2) ? t : model.name.Substring(0, 2);
            if (_IsEnglish(tag2))
            {
                _tag.text = tag2;
            }
            else
            {
                _tag.text = tag;
            }
        }

    }

    /// <summary>
    /// 纯汉字
    /// </summary>
    bool _IsChinese(string s)
    {
        return Regex.IsMatch(s, @"^[\u4e00-\u9fa5]+$");
    }
    /// <summary>
    /// 纯英文
    /// </summary>
    bool _IsEnglish(string s)
    {
        return Regex.IsMatch(s, @"^[a-zA-Z]+$");
    }

    Color32 _SetColor()
    {
        System.Random r = _random;
        switch (r.Next(0, 4))
        {
            case 0:
                return new Color32(123, 200, 164, 255);
            case 1:
                return new Color32(76, 195, 217, 255);
            case 2:
                return new Color32(255, 198, 93, 255);
            default:
                return new Color32(241, 103, 69, 255);
        }
    }
}
