/*
 * Shows one help entry's title as a row and calls that entry's OpenURL when the row is clicked.
 */
using com.sytelor;
using UnityEngine;
/// <summary>
/// 常见问题
/// </summary>
public class FAQ : MonoBehaviour
{
    [SerializeField]
    private UILabel _text;

    private NewsHelpListItem _model;

    void OnClick()
    {
        _model.OpenURL();
    }

    public void InfoSet(NewsHelpListItem model)
    {
        _model = model;

        _text.text = model.title;
    }
}
