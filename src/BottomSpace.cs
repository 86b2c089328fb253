/*
 * Sizes its widget to UIManager.BottomSpace, rounded to whole pixels, once in Start and again 0.2
 * s after each enable. It then re-anchors the listed widgets so they follow the new height.
 */
using UnityEngine;

/// <summary>
/// 底部留白
/// </summary>
public class BottomSpace : MonoBehaviour
{
    private UIWidget _widget;
    [SerializeField]
    private UIWidget[] _restAnchor;
    private void OnEnable()
    {
        Invoke("_InvokeRest", 0.2f);
    }
    // Use this for initialization
    void Start()
    {
        _widget = GetComponent<UIWidget>();
        if (null != _widget)
        {
            // Example: a space of 33.6 becomes a height of 34.
            _widget.height = Mathf.RoundToInt(UIManager.BottomSpace);
        }
    }

    private void _InvokeRest()
    {
        _widget = GetComponent<UIWidget>();
        if (null != _widget)
        {
            _widget.height = Mathf.RoundToInt(UIManager.BottomSpace);
        }

        // Every entry in _restAnchor must be assigned, or ResetAnchors throws on the null entry.
        for (var i = 0; i < _restAnchor.Length; i++)
        {
            _restAnchor[i].ResetAnchors();
        }
    }
}
