// Stand-in for UnityEngine.Random: a seedable, deterministic xorshift generator.
namespace UnityEngine
{
    public static class Random
    {
        static uint s_X, s_Y, s_Z, s_W;
        static int s_Seed;

        static Random() { InitState(0); }

        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_X = (uint)seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
            if ((s_X | s_Y | s_Z | s_W) == 0) s_W = 1u;
        }

        static uint NextUInt()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y;
            s_Y = s_Z;
            s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFFu; } }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>An int in [min, max): max excluded; min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return min + (int)(NextUInt() % (uint)(max - min));
        }
    }
}
