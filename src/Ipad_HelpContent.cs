/*
 * One help list row: it shows an item's title, time, praise and click texts and its picture, and
 * opens the item's URL when clicked.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
/// 公告详情
/// </summary>
public class Ipad_HelpContent : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UILabel _time;

    [SerializeField]
    private UILabel _like;

    [SerializeField]
    private UILabel _preview;

    private NewsHelpListItem _model;
    
    void OnClick()
    {
        if (_model != null)
        {
            _model.OpenURL();
        }
    }

    public void InfoSet(NewsHelpListItem model)
    {
        _model = model;
        _name.text = model.title;
        _time.text = model.GetTime();
        _like.text = model.praise;
        _preview.text = model.click;
        model.GetPicture((tex) =>
        {
            // The picture arrives later; it is applied only if this row still shows the same item.
            if (null != tex && _model == model)
            {
                _image.mainTexture = tex;
            }
        });
    }
}
