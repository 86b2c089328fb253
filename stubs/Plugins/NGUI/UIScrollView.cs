// Stand-in for NGUI's UIScrollView and UIDragScrollView: drags and momentum move the panel and its clip offset.
using UnityEngine;

public partial class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits = false;
    public float momentumAmount = 35f;
    public float dampenStrength = 9f;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    [System.NonSerialized] public UICenterOnChild centerOnChild;

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    /// <summary>The movement applied by the latest drag or momentum step (zero once it stops).</summary>
    public Vector3 moveValue;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Vector3 mMomentum = Vector3.zero;
    protected bool mPressed;
    protected bool mDragStarted;
    protected bool mMoving;
    bool mForceStop;

    /// <summary>Setting it stops the momentum and any spring at once.</summary>
    public bool forceStop
    {
        get { return mForceStop; }
        set
        {
            mForceStop = value;
            if (!value) return;
            mMomentum = Vector3.zero;
            moveValue = Vector3.zero;
            DisableSpring();
        }
    }

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }
    Transform trans { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public virtual Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(trans, trans); } }

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

    public virtual bool shouldMoveHorizontally
    {
        get { float size = bounds.size.x; if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.x * 2f; return Mathf.RoundToInt(size - panel.width) > 0; }
    }
    public virtual bool shouldMoveVertically
    {
        get { float size = bounds.size.y; if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f; return Mathf.RoundToInt(size - panel.height) > 0; }
    }
    protected virtual bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            return (canMoveHorizontally && shouldMoveHorizontally) || (canMoveVertically && shouldMoveVertically);
        }
    }

    public void InvalidateBounds() { }

    public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;
        if (constraint.sqrMagnitude > 0.1f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                Vector3 pos = trans.localPosition + constraint;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                SpringPanel.Begin(panel.gameObject, pos, 13f).strength = 8f;
            }
            else
            {
                MoveRelative(constraint);
                if (Mathf.Abs(constraint.x) > 0.01f) mMomentum.x = 0;
                if (Mathf.Abs(constraint.y) > 0.01f) mMomentum.y = 0;
                if (Mathf.Abs(constraint.z) > 0.01f) mMomentum.z = 0;
            }
            return true;
        }
        return false;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    public void UpdateScrollbars() { UpdateScrollbars(true); }
    public virtual void UpdateScrollbars(bool recalculateBounds) { }

    /// <summary>Scrolls so that the content's relative position is (x, y): 0 is its left/top edge, 1 its right/bottom edge.</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null) return;
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
        if (panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            Vector3 pos = trans.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            trans.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;
        Vector4 cr = panel.baseClipRegion;
        panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
        if (updateScrollbars) UpdateScrollbars(false);
    }

    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    public virtual void MoveRelative(Vector3 relative)
    {
        trans.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
        moveValue = relative;
        UpdateScrollbars(false);
    }

    public void Press(bool pressed)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        if (pressed)
        {
            if (!shouldMove) return;
            mPressed = true;
            mDragStarted = false;
            mMomentum = Vector3.zero;
            moveValue = Vector3.zero;
            DisableSpring();
        }
        else if (mPressed)
        {
            mPressed = false;
            if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None)
                RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
            if (mDragStarted && onDragFinished != null) onDragFinished();
            mDragStarted = false;
        }
    }

    /// <summary>Moves by the current touch's delta (screen pixels), as a finger drag does.</summary>
    public void Drag()
    {
        if (!enabled || !mPressed || UICamera.currentTouch == null || !NGUITools.GetActive(gameObject)) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        Vector2 delta = UICamera.currentTouch.delta * UIRoot.GetPixelSizeAdjustment(gameObject);
        Vector3 offset = new Vector3(delta.x, delta.y, 0f);
        if (movement == Movement.Horizontal) offset.y = 0f;
        else if (movement == Movement.Vertical) offset.x = 0f;
        else if (movement == Movement.Custom) { offset.x *= customMovement.x; offset.y *= customMovement.y; }
        if (dragEffect != DragEffect.None) mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
        mMoving = true;
        MoveRelative(offset);
        if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
            RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
    }

    public void Scroll(float delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        Vector3 offset = canMoveVertically ? new Vector3(0f, -delta * 100f, 0f) : new Vector3(-delta * 100f, 0f, 0f);
        mMomentum += offset * 0.05f;
        mMoving = true;
    }

    void LateUpdate()
    {
        if (mForceStop) { mForceStop = false; mMomentum = Vector3.zero; }
        if (mPressed) return;
        float delta = Time.unscaledDeltaTime;
        if (mMomentum.magnitude > 0.0001f)
        {
            Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, dampenStrength, delta);
            MoveRelative(offset);
            if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None)
            {
                if (centerOnChild == null || !NGUITools.GetActive(centerOnChild)) RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
            }
            if (onMomentumMove != null) onMomentumMove();
            return;
        }
        mMomentum = Vector3.zero;
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null && sp.enabled) return;
        if (!mMoving) return;
        mMoving = false;
        moveValue = Vector3.zero;
        if (onStoppedMoving != null) onStoppedMoving();
    }
}

public partial class UIDragScrollView : MonoBehaviour
{
    /// <summary>While set, no drag reaches any scroll view.</summary>
    public static bool disable;

    /// <summary>Found among the parents when first needed, as NGUI does when it is left empty.</summary>
    [System.NonSerialized] public UIScrollView scrollView;

    UIScrollView Find()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        return scrollView;
    }

    void OnPress(bool pressed)
    {
        if (disable || !enabled || !NGUITools.GetActive(gameObject)) return;
        UIScrollView sv = Find();
        if (sv != null) sv.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (disable || !enabled || !NGUITools.GetActive(gameObject)) return;
        UIScrollView sv = Find();
        if (sv != null) sv.Drag();
    }

    void OnScroll(float delta)
    {
        if (disable || !enabled || !NGUITools.GetActive(gameObject)) return;
        UIScrollView sv = Find();
        if (sv != null) sv.Scroll(delta);
    }
}
