/// <summary>
/// Keeps _anchorTrans from sitting below a minimum height, then resets this widget's anchors. The
/// check runs 0.1 s and 1 s after Start and from the context menu. When the local Y is below
/// _minV3.y, the whole position, including X and Z, is replaced with _minV3.
/// </summary>
public class SetAnchor : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UnityEngine.Transform _anchorTrans;
    [UnityEngine.SerializeField]
    private UnityEngine.Vector3 _minV3;

    private void Start()
    {
        Invoke("_InvokeSetAncher", 0.1f);
        Invoke("_InvokeSetAncher", 1);
    }

    [UnityEngine.ContextMenu("重置锚点")]
    private void _InvokeSetAncher()
    {
        if (_anchorTrans.localPosition.y < _minV3.y)
	    {
            _anchorTrans.localPosition = _minV3;
	    }

        transform.GetComponent<UIWidget>().ResetAnchors();
    }
}
