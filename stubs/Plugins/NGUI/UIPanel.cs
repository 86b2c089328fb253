// Stand-in for NGUI's UIPanel: alpha, depth and the clipping region that scroll views move.
using UnityEngine;

public partial class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public Vector2 clipSoftness = new Vector2(4f, 4f);

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] int mSortingOrder;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public float finalAlpha
    {
        get
        {
            Transform p = transform.parent;
            UIPanel pp = p != null ? NGUITools.FindInParents<UIPanel>(p.gameObject) : null;
            return pp != null ? pp.finalAlpha * mAlpha : mAlpha;
        }
    }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
            {
                mClipOffset = value;
                if (onClipMove != null) onClipMove(this);
            }
        }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set
        {
            if (mClipRange == value) return;
            mClipRange = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping != UIDrawCall.Clipping.None)
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            return new Vector4(0f, 0f, size.x, size.y);
        }
    }

    public float width { get { return GetViewSize().x; } }
    public float height { get { return GetViewSize().y; } }

    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        return UIRoot.ScreenSizeFor(transform);
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 c = finalClipRegion;
            float x0 = c.x - 0.5f * c.z, y0 = c.y - 0.5f * c.w, x1 = x0 + c.z, y1 = y0 + c.w;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    /// <summary>How far the rectangle (in panel space) must move to lie within the clip region.</summary>
    public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float offsetX = cr.z * 0.5f, offsetY = cr.w * 0.5f;
        Vector2 minRect = new Vector2(min.x, min.y), maxRect = new Vector2(max.x, max.y);
        Vector2 minArea = new Vector2(cr.x - offsetX, cr.y - offsetY), maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
        if (mClipping == UIDrawCall.Clipping.SoftClip) { minArea.x += clipSoftness.x; minArea.y += clipSoftness.y; maxArea.x -= clipSoftness.x; maxArea.y -= clipSoftness.y; }
        return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
    }

    public void Refresh() { }

    protected override void OnAnchor()
    {
        if (mClipping == UIDrawCall.Clipping.None) return;
        Transform t = transform;
        Vector4 cr = mClipRange;
        Vector3 pos = t.localPosition;
        float lt = pos.x + cr.x + mClipOffset.x - cr.z * 0.5f, rt = lt + cr.z;
        float bt = pos.y + cr.y + mClipOffset.y - cr.w * 0.5f, tt = bt + cr.w;
        if (leftAnchor.target) { Vector3[] s = leftAnchor.GetSides(t); if (s != null) lt = Lerp(s[0].x, s[2].x, leftAnchor.relative) + leftAnchor.absolute; }
        if (rightAnchor.target) { Vector3[] s = rightAnchor.GetSides(t); if (s != null) rt = Lerp(s[0].x, s[2].x, rightAnchor.relative) + rightAnchor.absolute; }
        if (bottomAnchor.target) { Vector3[] s = bottomAnchor.GetSides(t); if (s != null) bt = Lerp(s[3].y, s[1].y, bottomAnchor.relative) + bottomAnchor.absolute; }
        if (topAnchor.target) { Vector3[] s = topAnchor.GetSides(t); if (s != null) tt = Lerp(s[3].y, s[1].y, topAnchor.relative) + topAnchor.absolute; }
        Vector4 nr = new Vector4(Mathf.Round((lt + rt) * 0.5f - pos.x - mClipOffset.x), Mathf.Round((bt + tt) * 0.5f - pos.y - mClipOffset.y), Mathf.Round(rt - lt), Mathf.Round(tt - bt));
        if (nr != mClipRange) baseClipRegion = nr;
    }
}
