// Stand-in for Unity's engine (UnityEngine): Random. Seeded with a fixed number so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random generator = new System.Random(1);

        public static float value { get { return (float)generator.NextDouble(); } }

        /// <summary>A float between min and max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int from min (included) to max (excluded); min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }
}
