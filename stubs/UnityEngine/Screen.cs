// Stand-in for UnityEngine.Screen: a fixed, settable screen size (1024x768 by default).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }
}
