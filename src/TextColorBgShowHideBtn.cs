/*
 * Makes a labelled button part of a single-selection group: one static reference tracks the
 * selected instance, and selecting another resets it to the default color with its icon hidden.
 * Clicks, Click(), or Start when _startSelect is set run the selection and then fire both
 * callbacks, while SelectUI changes only the visuals.
 */
using UnityEngine;

public class TextColorBgShowHideBtn : MonoBehaviour
{
    public System.Action clickEvent;
    public System.Action<string> clickEvent1;

    [SerializeField]
    private UILabel _text;
    [SerializeField]
    private GameObject _icon;
    [SerializeField]
    private bool _startSelect;

    private Color32 _selectColor = UIManager.Select;
    private Color32 _defaultColor = UIManager.Color47;

    private string _id;
    public string id
    {
        get
        {
            return _id;
        }
    }

    private void Start()
    {
        if (_startSelect)
        {
            _Click();
        }
    }

    public void InfoSet(string name,string id)
    {
        gameObject.SetActive(true);

        this._text.text = name;
        this._id = id;
    }

    /// <summary>
    /// Shared by every instance, so all these buttons form one selection group.
    /// </summary>
    private static TextColorBgShowHideBtn _last;
    private void OnDestroy()
    {
        // Runs for any destroyed instance, clearing the shared reference even if another button is
        // the selected one.
        _last = null;
    }
    private void OnClick()
    {
        _Click();
    }
    public void Click()
    {
        _Click();
    }
    private void _Click()
    {
        // Clicking the selected button again resets it and then reselects it, so it still ends up
        // highlighted.
        if (null != _last)
        {
            _last._Rest();
        }
        _Select();
        _last = this;

        if (null != clickEvent)
        {
            clickEvent();
        }
        if (null!=clickEvent1)
        {
            clickEvent1(_id);
        }
    }
    /// <summary>
    /// Same selection steps as _Click, but without invoking either callback.
    /// </summary>
    public void SelectUI()
    {
        if (null != _last)
        {
            _last._Rest();
        }
        _Select();
        _last = this;
    }
    private void _Select()
    {
        _Set(_selectColor, true);
    }
    private void _Rest()
    {
        _Set(_defaultColor, false);
    }
    private void _Set(Color32 c, bool b)
    {
        _text.color = c;
        _icon.SetActive(b);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
