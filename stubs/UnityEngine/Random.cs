// Stand-in for Unity's Random.
namespace UnityEngine
{
    public static partial class Random
    {
        static readonly System.Random s_Rng = new System.Random();
        public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
    }
}
