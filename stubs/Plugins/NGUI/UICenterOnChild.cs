// Stand-in for NGUI's UICenterOnChild: springs the scroll view so a child sits at the panel's centre.
using UnityEngine;

public partial class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;

    /// <summary>When true, centring picks the nearest child; otherwise isFront picks the first child, or the last one.</summary>
    public bool isDefault = true;
    public bool isFront = true;

    UIScrollView mScrollView;
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void Start() { Recenter(); }
    void OnEnable() { if (mScrollView != null) { mScrollView.centerOnChild = this; Recenter(); } }
    void OnDragFinished() { if (enabled) Recenter(); }

    public void Recenter()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView == null) return;
            mScrollView.centerOnChild = this;
            mScrollView.onDragFinished += OnDragFinished;
        }
        if (mScrollView.panel == null) return;
        Transform trans = transform;
        if (trans.childCount == 0) return;

        Vector3[] corners = mScrollView.panel.worldCorners;
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
        Vector3 pickingPoint = panelCenter - mScrollView.currentMomentum * (mScrollView.momentumAmount * 0.1f);
        mScrollView.currentMomentum = Vector3.zero;

        Transform closest = null, first = null, last = null;
        float min = float.MaxValue;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            if (first == null) first = t;
            last = t;
            float sqrDist = (t.position - pickingPoint).sqrMagnitude;
            if (sqrDist < min) { min = sqrDist; closest = t; }
        }
        if (!isDefault) closest = isFront ? first : last;
        CenterOn(closest, panelCenter);
    }

    void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target != null && mScrollView != null && mScrollView.panel != null)
        {
            Transform panelTrans = mScrollView.panel.transform;
            mCenteredObject = target.gameObject;
            Vector3 cp = panelTrans.InverseTransformPoint(target.position);
            Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
            Vector3 localOffset = cp - cc;
            if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
            if (!mScrollView.canMoveVertically) localOffset.y = 0f;
            localOffset.z = 0f;
            SpringPanel.Begin(mScrollView.panel.gameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
        }
        else mCenteredObject = null;
        if (onCenter != null) onCenter(mCenteredObject);
    }

    public void CenterOn(Transform target)
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScrollView == null || mScrollView.panel == null) return;
        Vector3[] corners = mScrollView.panel.worldCorners;
        CenterOn(target, (corners[2] + corners[0]) * 0.5f);
    }
}
