// Stand-in for NGUI's UICamera: the host's long press.
using UnityEngine;

public partial class UICamera
{
    /// <summary>The host's press held past the long-press time: press, OnLongPress, release, as NGUI sends them (no click after it).</summary>
    public static bool LongPress(GameObject go)
    {
        if (!Accepts(go)) return false;
        Begin(go);
        currentTouch.pressed = go;
        Notify(go, "OnPress", true);
        Notify(go, "OnLongPress", null);
        Notify(go, "OnPress", false);
        End();
        return true;
    }
}
