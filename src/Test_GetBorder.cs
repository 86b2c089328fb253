/*
 * Logs at start the min, max, size and centre of the NGUI widget bounds under this transform,
 * relative to it.
 */
using UnityEngine;

public class Test_GetBorder : MonoBehaviour
{
    void Start()
    {
        Get_Border();
    }

    void Get_Border()
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        Debug.Log(bounds.min + "  " + bounds.max + "   " + bounds.size + "   " + bounds.center);

    }
}
