// Stand-in helper for the Anti-Cheat Toolkit's obscured types: hands out the per-instance keys mixed into stored values.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKeys
    {
        // Its own generator, so the engine's seedable Random sequence is left untouched.
        private static readonly System.Random m_random = new System.Random();

        public static int NextInt()
        {
            return m_random.Next(1, int.MaxValue);
        }

        public static byte NextByte()
        {
            return (byte)m_random.Next(1, 256);
        }

        public static char NextChar()
        {
            return (char)m_random.Next(1, 65536);
        }
    }
}
