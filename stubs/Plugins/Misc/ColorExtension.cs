// Stand-in for the Common.Tools colour conversions (Color and Color32 into each other).
using UnityEngine;

namespace Common.Tools
{
    public static partial class ColorExtension
    {
        public static Color32 ToColor32(this Color color)
        {
            return color;
        }

        public static Color ToColor(this Color32 color)
        {
            return color;
        }
    }
}
