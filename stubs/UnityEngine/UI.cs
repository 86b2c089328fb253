// Stand-in for Unity's UI namespace, which some files open without using anything from it.
namespace UnityEngine.UI
{
    internal static class UINamespace { }
}
