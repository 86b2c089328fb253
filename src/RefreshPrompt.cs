using UnityEngine;

/// <summary>
/// 下拉刷新时列表顶部的提示文字
/// </summary>
public class RefreshPrompt : MonoBehaviour
{
    [SerializeField]
    UILabel _text;

    public void Show(string s)
    {
        _text.text = s;
        gameObject.SetActive(true);
    }

    public string SetText
    {
        set { _text.text = value; }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
