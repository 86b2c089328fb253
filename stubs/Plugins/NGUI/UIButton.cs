// Stand-in for NGUI's UIButtonColor and UIButton: colours by state, onClick on a tap.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    [System.NonSerialized] protected Color mStartingColor;
    [System.NonSerialized] protected State mState = State.Normal;
    [System.NonSerialized] protected bool mInitDone;

    /// <summary>The widget on the target; the button's own when the target holds none.</summary>
    protected UIWidget TargetWidget
    {
        get
        {
            UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
            return w != null ? w : GetComponent<UIWidget>();
        }
    }

    void OnInit()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget w = TargetWidget;
        mStartingColor = w != null ? w.color : Color.white;
    }

    public Color defaultColor
    {
        get { OnInit(); return mStartingColor; }
        set
        {
            OnInit();
            mStartingColor = value;
            if (mState == State.Normal) { UIWidget w = TargetWidget; if (w != null) w.color = value; }
        }
    }

    public State state { get { return mState; } set { SetState(value, false); } }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    public virtual void SetState(State state, bool instant)
    {
        OnInit();
        if (mState == state) return;
        mState = state;
        UIWidget w = TargetWidget;
        if (w == null) return;
        switch (state)
        {
            case State.Hover: w.color = hover; break;
            case State.Pressed: w.color = pressed; break;
            case State.Disabled: w.color = disabledColor; break;
            default: w.color = mStartingColor; break;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }
}

public partial class UIButton : UIButtonColor
{
    public static UIButton current;

    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [System.NonSerialized] string mNormalSprite;
    [System.NonSerialized] bool mDisabled;

    public override bool isEnabled
    {
        get
        {
            if (!enabled || mDisabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            mDisabled = !value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { if (mNormalSprite == null) { UISprite sp = GetComponent<UISprite>(); mNormalSprite = sp != null ? sp.spriteName : ""; } return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sp = TargetWidget as UISprite;
            if (sp != null && mState == State.Normal) sp.spriteName = value;
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        UISprite sp = TargetWidget as UISprite;
        if (sp == null) return;
        string name = normalSprite;
        if (state == State.Hover && !string.IsNullOrEmpty(hoverSprite)) name = hoverSprite;
        else if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite)) name = pressedSprite;
        else if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) name = disabledSprite;
        if (!string.IsNullOrEmpty(name)) sp.spriteName = name;
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
