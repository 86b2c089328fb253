/*
 * One row of the news list: it shows the title, time, praise and click counts and a picture, and
 * opens the item's URL when clicked.
 */
using UnityEngine;

public class Ipad_FindContent : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _time;
    [SerializeField]
    UILabel _like;
    [SerializeField]
    UILabel _preview;

    com.sytelor.NewsFineListItem _model;

    #region UGUI Event
    void OnClick()
    {
        if (null != _model)
        {
            _model.OpenURL();
        }
    }
    #endregion

    #region function
    /// <summary>
    /// 初始化数据 
    /// </summary>
    /// <param name="model">数据</param>
    public void InfoSet(com.sytelor.NewsFineListItem model)
    {
        _model = model;

        _name.text = model.title;
        _time.text = model.GetTime();
        _like.text = model.praise;
        _preview.text = model.click;

        _image.mainTexture = UIManager.defauleGray;
        model.GetPicture(tex =>
        {
            // The _model == model check drops a picture that arrives after this row was bound to
            // another item.
            if (null != tex && _model == model)
            {
                _image.mainTexture = tex;
            }
        });
    }
    #endregion
}
