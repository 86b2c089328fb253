/*
 * FAQ row that shows an item's title and opens its URL on click; clicks do nothing before InfoSet.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
/// 公告详情
/// </summary>
public class Ipad_HelpFAQ : MonoBehaviour
{
    [SerializeField]
    private UILabel _name;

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
    }
}
