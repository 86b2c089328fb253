// Stand-in for NGUI's UIProgressBar and UISlider: a value from 0 to 1 with onChange.
using System.Collections.Generic;
using UnityEngine;

public partial class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
    [SerializeField] protected float mValue = 1f;


    public float value
    {
        get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            float before = this.value;
            mValue = val;
            if (before == this.value) return;
            ForceUpdate();
            if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    public float alpha
    {
        get { return mFG != null ? mFG.alpha : (mBG != null ? mBG.alpha : 1f); }
        set { if (mFG != null) mFG.alpha = value; if (mBG != null) mBG.alpha = value; }
    }

    /// <summary>Shows the value: a filled sprite's fill amount, otherwise the foreground's length.</summary>
    public virtual void ForceUpdate()
    {
        if (mFG == null) return;
        UIBasicSprite sp = mFG as UIBasicSprite;
        float v = value;
        if (sp != null && sp.type == UIBasicSprite.Type.Filled) { sp.fillAmount = v; return; }
        if (mBG == null) return;
        bool horizontal = mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
        if (horizontal) mFG.width = Mathf.Max(mFG.minWidth, Mathf.RoundToInt(mBG.width * v));
        else mFG.height = Mathf.Max(mFG.minHeight, Mathf.RoundToInt(mBG.height * v));
    }

    protected virtual void Start() { ForceUpdate(); }
}

public partial class UISlider : UIProgressBar
{
}
