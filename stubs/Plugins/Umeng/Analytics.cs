// Stand-in for the Umeng analytics SDK's session calls (Umeng.Analytics): records each call in a static list, sends nothing.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static readonly List<string> Calls = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Calls.Add("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void onPause()
        {
            Calls.Add("onPause");
        }

        public static void onResume()
        {
            Calls.Add("onResume");
        }

        public static void onKillProcess()
        {
            Calls.Add("onKillProcess");
        }
    }
}
