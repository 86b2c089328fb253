// Stand-in for Unity's KeyCode (the keys the scripts read, with Unity's values).
namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, V = 118 }
}
