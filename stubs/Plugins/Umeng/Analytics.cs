// Stand-in for the Umeng analytics SDK's session calls (Umeng.Analytics): sends nothing.
namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void onPause()
        {
        }

        public static void onResume()
        {
        }

        public static void onKillProcess()
        {
        }
    }
}
