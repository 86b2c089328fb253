// Stand-in for NGUI's UIRect: anchors that follow their targets.
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
    [System.Serializable]
    public partial class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
        public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }

        /// <summary>The sides (left, top, right, bottom) of the target, in the space of the given transform's parent.</summary>
        public Vector3[] GetSides(Transform relativeTo)
        {
            if (target == null) return null;
            Vector3[] corners = null;
            UIRect rect = target.GetComponent<UIRect>();
            if (rect != null) corners = rect.worldCorners;
            else
            {
                Vector2 size = UIRoot.ScreenSizeFor(target);
                Vector3 p = target.position;
                Vector3 s = target.lossyScale;
                float hx = size.x * 0.5f * s.x, hy = size.y * 0.5f * s.y;
                corners = new Vector3[] { new Vector3(p.x - hx, p.y - hy, p.z), new Vector3(p.x - hx, p.y + hy, p.z), new Vector3(p.x + hx, p.y + hy, p.z), new Vector3(p.x + hx, p.y - hy, p.z) };
            }
            if (corners == null) return null;
            Transform parent = relativeTo != null ? relativeTo.parent : null;
            for (int i = 0; i < 4; ++i) if (parent != null) corners[i] = parent.InverseTransformPoint(corners[i]);
            return new Vector3[] {
                (corners[0] + corners[1]) * 0.5f, (corners[1] + corners[2]) * 0.5f,
                (corners[2] + corners[3]) * 0.5f, (corners[0] + corners[3]) * 0.5f };
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }
    public virtual Vector3[] localCorners { get { return new Vector3[4]; } }
    public virtual Vector3[] worldCorners { get { return new Vector3[4]; } }

    public bool isAnchored { get { return leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target; } }


    public virtual void ResetAnchors() { UpdateAnchors(); }
    /// <summary>Resets the anchors, then calls back once the rectangle has its new size.</summary>
    public void ResetAnchors(System.Action onReset) { ResetAnchors(); if (onReset != null) onReset(); }
    public void UpdateAnchors() { if (isAnchored) OnAnchor(); }
    protected virtual void OnAnchor() { }

    protected static float Lerp(float a, float b, float f) { return a * (1f - f) + b * f; }

    protected virtual void Update() { if (isAnchored) OnAnchor(); }
}
