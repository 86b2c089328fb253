/*
 * Drives a row of color swatches. Each swatch registers itself at Start in a static map keyed by
 * its color. A click highlights the swatch's border, clears the previous swatch's border through
 * the shared _last field, and reports the color to the static _selectDel callback. SetSelect
 * highlights a swatch by color without firing that callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrickColor : MonoBehaviour
{
    #region variable

    [SerializeField] private UISprite _colorSp;
    [SerializeField] private UILabel _name;
    [SerializeField] private UISprite _borderSp;

    private Color32 _mColor;

    public Color32 _color
    {
        get
        {
            // A stored color whose r, g and b are all 0 counts as unset, so the sprite's current
            // tint is read and cached instead; a swatch meant to be black reports the sprite tint.
            if (_EqualColor(_mColor, new Color32()))
            {
                _mColor = _colorSp.color;
            }

            return _mColor;
        }
        set
        {
            _mColor = value;
            _colorSp.color = value;
        }
    }

    public static System.Action<Color32> _selectDel;
    private static Dictionary<Color32, BrickColor> _allBrickColor = new Dictionary<Color32, BrickColor>();
    public static BrickColor _last;

    #endregion

    private void Start()
    {
        // Every live swatch needs a distinct color here, because Dictionary.Add throws on a
        // repeated key.
        _allBrickColor.Add(_color, this);
    }

    private void OnClick()
    {
        _Select();
    }

    private void OnDestroy()
    {
        _allBrickColor.Clear();
        _last = null;
    }


    public void InfoSet(Color32 color, string name = "")
    {
        _color = color;
        _colorSp.color = color;
        _borderSp.alpha = 0;
        _name.text = name;
    }

    public static void SetSelect(Color32 color)
    {
        // The keys are scanned rather than looked up because the match ignores alpha, while a
        // dictionary lookup would compare all four channels.
        foreach (Color32 key in _allBrickColor.Keys)
        {
            if (_EqualColor(color, key))
            {
                _allBrickColor[key]._SelectUI();
                break;
            }
        }
    }

    private void _Select()
    {
        _SelectUI();
        if (null != _selectDel)
        {
            _selectDel(_color);
        }
    }

    private void _SelectUI()
    {
        if (_last != null)
        {
            _Rest(_last);
        }

        _borderSp.alpha = 1;

        _last = this;
    }


    private void _Rest(BrickColor rest)
    {
        rest._borderSp.alpha = 0;
    }

    private static bool _EqualColor(Color32 color1, Color32 color2)
    {
        if (color1.r == color2.r && color1.g == color2.g && color1.b == color2.b) return true;

        return false;
    }

    public string GetName()
    {
        return _name.text;
    }
}
