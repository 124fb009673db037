// Stand-in for Unity's Random (UnityEngine.Random): real pseudo-random numbers, only the members the game calls.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // A fresh start draws the same numbers each run, so a run can be repeated.
        internal static void Reset()
        {
            rng = new System.Random(0);
        }

        // Integers: min included, max excluded; equal bounds give min, reversed bounds are swapped.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? rng.Next(min, max) : rng.Next(max, min);
        }

        // Floats: both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
        }

        // A point uniformly inside the sphere of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
