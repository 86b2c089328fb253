/*
 * Scales its transform uniformly by UIManager.ScreenWidthRadio once at Start, optionally capped at
 * 1, then re-anchors any attached UIWidget.
 */
using UnityEngine;

public class TransScale : MonoBehaviour
{
    [SerializeField]
    private bool _isMaxOne;

    private void Start()
    {
        Transform t = transform;
        if (_isMaxOne)
        {
            // With _isMaxOne set, a ratio above 1 leaves the scale untouched, so the content can
            // only shrink.
            if (UIManager.ScreenWidthRadio > 1)
            {
                return;
            }
        }
        
        t.localScale = Vector3.one * UIManager.ScreenWidthRadio;
        UIWidget uiWidget = t.GetComponent<UIWidget>();
        if (null != uiWidget)
        {
            uiWidget.ResetAnchors();
        }
    }
}
