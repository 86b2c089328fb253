/*
 * An on/off switch that flips its value on each click, plays a tween to match and reports the new
 * value through clickDel. Disabled controls whether it can be clicked at all. Setting Disabled to
 * false forces the value off, turns off the collider and greys the label with _DColor; setting it
 * to true re-enables the switch with _AColor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开关按钮
/// </summary>
public class SwitchButton1 : MonoBehaviour
{
    private bool _Value;
    private bool _Disabled = true;
    public System.Action<bool> clickDel;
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
            if (value)
            {
                // Turning the value on first sets Disabled to true, so the switch becomes
                // clickable and takes the active colour.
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

    public bool Disabled
    {
        set
        {
            _Disabled = value;
            if (_Disabled)
            {
                // 可以开关
                gameObject.GetComponent<BoxCollider>().enabled = true;
                if (_BtnName == null)
                {
                    return;
                }
                _BtnName.color = _AColor;
            }
            else
            {
                // 不可以开关
                _TweenSwitch.Play(false);       // 关掉
                _Value = false;
                gameObject.GetComponent<BoxCollider>().enabled = false;
                if (_BtnName == null)
                {
                    return;
                }
                _BtnName.color = _DColor;
            }
        }
    }

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnValue;
    }

    /// <summary>
    /// Changes only the collider and the icon and label colours; _Value and _Disabled stay as they
    /// are.
    /// </summary>
    public void Enabled(bool b)
    {
        gameObject.GetComponent<BoxCollider>().enabled = b;

        Color32 color = _DColor;
        if (b)
            color = _AColor;

        if (null != _BtnIcon)
        {
            _BtnIcon.color = color;
        }
        if (null != _BtnName)
        {
            _BtnName.color = color;
        }
    }

    void OnValue(GameObject g)
    {
        _Value = !_Value;
        _TweenSwitch.Play(_Value);
        if (clickDel != null)
        {
            clickDel(_Value);
        }
    }

    public Color32 EnableColor
    {
        set
        {
            _AColor = value;
            // The new colour reaches the label only while Disabled is true, the state in which
            // _AColor is shown.
            if (!_Disabled || _BtnName == null)
                return;

            _BtnName.color = _AColor;
        }
    }
}
