/*
 * Shows one entered character and colours its border: the select colour when it holds text, light
 * grey when empty.
 */
using UnityEngine;

public class CodeBox : MonoBehaviour {
    [SerializeField] private UILabel _text;
    [SerializeField] private UISprite _border;

    public string getValue { get { return _text.text; } }

    public void SetValue(string s)
    {
        _text.text = s;
        if (string.IsNullOrEmpty(s))
        {
            // An empty or null value counts as an empty box and gets the same grey as `Clear`.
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
