/*
 * Shows one character of a code in a bordered cell, with a light grey border while the cell is
 * empty and the UIManager.Select colour once it holds text.
 */
using UnityEngine;

public class Ipad_CodeBox : MonoBehaviour
{
    [SerializeField]
    private UILabel _text;
    [SerializeField]
    private UISprite _border;


    public string getValue
    {
        get { return _text.text; }
    }

    public void SetValue(string s)
    {
        _text.text = s;
        if (string.IsNullOrEmpty(s))
        {
            _border.color = new Color32(227, 227, 227, 255);
        }
        else
        {
            _border.color = UIManager.Select;
        }
    }
    public void Clear()
    {
        _text.text = string.Empty;
        _border.color = new Color32(227, 227, 227, 255);
    }
}
