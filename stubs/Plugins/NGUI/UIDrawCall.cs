// Stand-in for NGUI's UIDrawCall (nothing is drawn; the types its callers name).
using UnityEngine;

public partial class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
    public delegate void OnRenderCallback(Material mat);
}
