/*
 * Renders one discovery row from a NewsFineListItem and calls its OpenURL on click. The picture
 * loads asynchronously, with a gray placeholder shown meanwhile.
 */
using com.sytelor;
using UnityEngine;
/// <summary>
/// 发现界面item
/// </summary>
public class FoundItem : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UILabel _date;

    [SerializeField]
    private UILabel _browse;

    [SerializeField]
    private UILabel _like;

    private NewsFineListItem _model;

    void OnClick()
    {
        // Clicks before InfoSet do nothing.
        if (_model != null)
        { _model.OpenURL(); }
    }

    public void InfoSet(NewsFineListItem model)
    {
        _model = model;

        _name.text = model.title;
        _date.text = model.GetTime();
        _browse.text = model.click;
        _like.text = model.praise;

        // Set first so that a recycled row never keeps the previous item's image while loading.
        _image.mainTexture = UIManager.defauleGray;

        // A late texture from a recycled row's previous model is dropped.
        model.GetPicture((Texture2D tex) =>
        {
            if (tex != null && _model == model)
            {
                _image.mainTexture = tex;
            }
        });
    }
}
