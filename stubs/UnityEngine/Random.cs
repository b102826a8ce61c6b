// Stand-in for the Unity engine's Random: one seeded generator for the whole program.
namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random s_Random = new System.Random();

        public static int seed
        {
            set { s_Random = new System.Random(value); }
        }

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // Float form: min and max both included.
        public static float Range(float min, float max)
        {
            // The result never reaches max, because NextDouble stays below 1. Unity's float Range
            // can return max itself.
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        // Int form: min included, max excluded (min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return s_Random.Next(min, max);
        }

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0f, Mathf.PI * 2f);
                float r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float a = Range(0f, Mathf.PI * 2f);
                float r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); }
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
