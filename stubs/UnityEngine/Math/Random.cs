// Part of the plain stand-in of the Unity engine: the engine's random number source.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Restarts the sequence from a seed, for repeatable runs.</summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(generator.Next() / (double)(int.MaxValue - 1));

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max): max is excluded unless min == max. If min > max the result is in (max, min].</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(generator.NextDouble() * ((long)max - min)));
            return (int)(min - (long)(generator.NextDouble() * ((long)min - max)));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
