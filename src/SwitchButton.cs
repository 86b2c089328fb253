/*
 * Toggle switch. A click flips the value, plays the switch tween and reports the new value to
 * clickDel, while assigning Value plays the tween without reporting. Disabled and Enabled set
 * whether the collider accepts clicks and recolor the label.
 */
using System;
using UnityEngine;

public class SwitchButton : MonoBehaviour
{
    public Action<bool> clickDel;

    private bool _Value;
    //禁用不可控制，可以赋值Value。
    private bool _Disabled = true;

    public Color32 _DColor = new Color32(153, 153, 153, 255);
    public Color32 _AColor = new Color32(51, 51, 51, 255);

    [SerializeField] private UILabel _BtnName;

    [SerializeField] private UISprite _BtnIcon;

    [SerializeField] private UIPlayTween _TweenSwitch;

    public bool Value
    {
        get { return _Value; }
        set
        {
            // Setting true also sets Disabled to true, which turns the collider on; setting false
            // leaves the collider as it is.
            if (value)
            {
                Disabled = true;
                _Value = true;
                _TweenSwitch.Play(true);
            }
            else
            {
                _Value = false;
                _TweenSwitch.Play(false);
            }
        }
    }

    /// <summary>
    /// True means clicks are accepted: the setter turns the collider on and uses the active color.
    /// False turns the switch and the collider off and uses the gray color.
    /// </summary>
    public bool Disabled
    {
        set
        {
            _Disabled = value;
            if (_Disabled)
            {
                gameObject.GetComponent<BoxCollider>().enabled = true;
                if (_BtnName == null) return;
                _BtnName.color = _AColor;
            }
            else
            {
                // Label recoloring is skipped when no label is assigned, but only after the value
                // and collider are already set.
                _TweenSwitch.Play(false);
                _Value = false;
                gameObject.GetComponent<BoxCollider>().enabled = false;
                if (_BtnName == null) return;
                _BtnName.color = _DColor;
            }
        }
    }

    private void Awake()
    {
        UIEventListener.Get(this.gameObject).onClick += OnValue;
    }

    /// <summary>
    /// Sets the collider and colors the icon and label, but changes neither the value nor
    /// _Disabled.
    /// </summary>
    public void Enabled(bool b)
    {
        gameObject.GetComponent<BoxCollider>().enabled = b;

        var color = _DColor;
        if (b)
        {
            color = _AColor;
        }
        if(null != _BtnIcon)
        {
            _BtnIcon.color = color;
        }
        if(null != _BtnName)
        {
            _BtnName.color = color;
        }
    }

    private void OnValue(GameObject g)
    {
        _Value = !_Value;
        _TweenSwitch.Play(_Value);
        if (clickDel != null) clickDel(_Value);
    }

    public Color32 EnableColor
    {
        set
        {
            _AColor = value;
            // The label takes the new color only while clicks are accepted.
            if (!_Disabled) return;
            _BtnName.color = _AColor;
        }
    }

}
