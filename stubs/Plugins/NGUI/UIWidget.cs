// Stand-in for NGUI's UIWidget: size, pivot, colour, depth and anchoring of a widget.
using UnityEngine;

public partial class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
    public delegate void OnDimensionsChanged();

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public OnDimensionsChanged onChange;
    public System.Action anchorChangeAction;
    public UIDrawCall.OnRenderCallback onRender;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } set { } }

    public int width
    {
        get { return mWidth; }
        set
        {
            if (value < minWidth) value = minWidth;
            if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (value < minHeight) value = minHeight;
            if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
        }
    }

    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }

    public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; MarkAsChanged(); } } }
    public override float alpha { get { return mColor.a; } set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } } }
    public float finalAlpha { get { UIPanel p = panel; return p != null ? mColor.a * p.finalAlpha : mColor.a; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Vector3 before = worldCorners[0];
            mPivot = value;
            Vector3 after = worldCorners[0];
            transform.position += before - after;
            MarkAsChanged();
        }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    public Vector4 drawingDimensions
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 d = drawingDimensions;
            return new Vector3[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            Transform t = transform;
            for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
            return c;
        }
    }

    public virtual Texture mainTexture { get { return null; } set { } }
    public virtual Material material { get { return null; } set { } }

    public virtual void MarkAsChanged() { }
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    public void SetDimensions(int w, int h)
    {
        if (mWidth == w && mHeight == h) return;
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        else if (mHeight > 0) aspectRatio = mWidth / (float)mHeight;
        MarkAsChanged();
        if (onChange != null) onChange();
    }

    protected override void OnAnchor()
    {
        Transform t = transform;
        Vector3 pos = t.localPosition;
        Vector2 po = pivotOffset;
        float lt = pos.x - po.x * mWidth, rt = lt + mWidth;
        float bt = pos.y - po.y * mHeight, tt = bt + mHeight;
        if (leftAnchor.target) { Vector3[] s = leftAnchor.GetSides(t); if (s != null) lt = Lerp(s[0].x, s[2].x, leftAnchor.relative) + leftAnchor.absolute; }
        if (rightAnchor.target) { Vector3[] s = rightAnchor.GetSides(t); if (s != null) rt = Lerp(s[0].x, s[2].x, rightAnchor.relative) + rightAnchor.absolute; }
        if (bottomAnchor.target) { Vector3[] s = bottomAnchor.GetSides(t); if (s != null) bt = Lerp(s[3].y, s[1].y, bottomAnchor.relative) + bottomAnchor.absolute; }
        if (topAnchor.target) { Vector3[] s = topAnchor.GetSides(t); if (s != null) tt = Lerp(s[3].y, s[1].y, topAnchor.relative) + topAnchor.absolute; }
        if (!leftAnchor.target && rightAnchor.target) lt = rt - mWidth;
        if (leftAnchor.target && !rightAnchor.target) rt = lt + mWidth;
        if (!bottomAnchor.target && topAnchor.target) bt = tt - mHeight;
        if (bottomAnchor.target && !topAnchor.target) tt = bt + mHeight;
        int w = Mathf.Max(Mathf.RoundToInt(rt - lt), minWidth), h = Mathf.Max(Mathf.RoundToInt(tt - bt), minHeight);
        Vector3 np = new Vector3(Mathf.Round(lt + po.x * w), Mathf.Round(bt + po.y * h), pos.z);
        bool changed = w != mWidth || h != mHeight || np != pos;
        if (np != pos) t.localPosition = np;
        if (w != mWidth || h != mHeight) { mWidth = w; mHeight = h; MarkAsChanged(); if (onChange != null) onChange(); }
        if (changed && anchorChangeAction != null) anchorChangeAction();
    }
}
