// Stand-in for Unity's UnityEngine.Random: a generator the host seeds at reset, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random Generator = new System.Random(1);

        public static float value
        {
            get { return (float)Generator.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // As Unity: with min above max, a value in (max, min].
        public static int Range(int min, int max)
        {
            return max < min ? min - Generator.Next(min - max) : max == min ? min : Generator.Next(min, max);
        }
    }
}
