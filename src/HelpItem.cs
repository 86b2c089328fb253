/*
 * One row in a help list: shows a `NewsHelpListItem`'s title, time and picture, and opens its URL
 * when clicked.
 */
using UnityEngine;
using com.sytelor;

public class HelpItem : MonoBehaviour
{
    [SerializeField] private UILabel _name; //标题
    [SerializeField] private UILabel _date; //修改时间
    [SerializeField] private UITexture _image; //图片

    NewsHelpListItem _model; //对象模型

    void OnClick()
    {
        _model.OpenURL();
    }

    public void InfoSet(NewsHelpListItem model)
    {
        _model = model;
        _date.text = model.GetTime();
        _name.text = model.title;
        model.GetPicture((Texture2D tex)=> {
            // The picture loads asynchronously. If `InfoSet` has since been given another model,
            // this late result is dropped so it cannot overwrite the newer picture.
            if (_model != model)
            {
                return;
            }
            if (null != tex)
            {
                _image.mainTexture = tex;
            }
            else
            {
                // A null texture shows the default grey image.
                _image.mainTexture = UIManager.defauleGray;
            }
        });
    }
}
