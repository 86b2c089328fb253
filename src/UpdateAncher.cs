/*
 * Calls UpdateAnchors on this object's UIWidget, if it has one, 0.1 seconds after Start.
 */
using UnityEngine;


public class UpdateAncher : MonoBehaviour
{
    UIWidget _widget;
    // Use this for initialization
    void Start()
    {
        _widget = transform.GetComponent<UIWidget>();
        Invoke("_UpdateAncher", 0.1f);
    }


    void _UpdateAncher()
    {
        if (null != _widget)
        {
            _widget.UpdateAnchors();
        }
    }

}
