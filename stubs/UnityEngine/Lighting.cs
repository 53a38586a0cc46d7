// Stand-in for the engine's scene lighting settings (LightmapSettings, LightmapData, RenderSettings fog): state only.
namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public static class LightmapSettings
    {
        private static LightmapData[] s_lightmaps = new LightmapData[0];

        public static LightmapData[] lightmaps
        {
            // Returns the stored array itself, so changing its elements changes the settings here,
            // while Unity's getter hands back a copy.
            get { return s_lightmaps; }
            set { s_lightmaps = value ?? new LightmapData[0]; }
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}
