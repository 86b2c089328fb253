/*
 * Shrinks the listed transforms to fit narrower panels. It waits 0.08 seconds after start, then
 * scales each one by the ratio of the panel's view width to 1125.
 */
using UnityEngine;
public class ProductPanelScale : MonoBehaviour
{
    [SerializeField]
    UIPanel _panel;
    [SerializeField]
    Transform[]                         _parentList;
 
    void Start()
    {
        Invoke("_InvokeSetPanel", 0.08f);
    }

    void _InvokeSetPanel()
    {
        float vsX = _panel.GetViewSize().x;
        // Panels that are 1125 or wider keep their scale. A width of 900 gives a uniform scale of
        // 0.8, with z left at 1.
        if (vsX >= 1125f) return;
        
        float scale = vsX / 1125f;
        Vector3 vec = new Vector3(scale,scale,1f);
 
        for (int i = 0, max = _parentList.Length; i < max; i++)
        {
            _parentList[i].localScale = vec;
        }
    }
}
