/*
 * Converts between DateTime values and RFC1123-style GMT strings, and asks a web time service for
 * the current time. GetNetTime resets ClientMain's NetTime and sends a GET; requestResult later
 * fills NetTime and runs the stored callback.
 */
using System;
using System.Globalization;

public class MyNetTime
{
	public static string ToGMTString(DateTime dt)
	{
		return dt.ToUniversalTime().ToString("r");
	}

	public static string ToGMTFormat(DateTime dt)
	{
		// There is no UTC conversion here: local time is written with the GMT label, followed by
		// the offset without its colon, so +08:00 becomes +0800.
		return dt.ToString("r") + dt.ToString("zzz").Replace(":", string.Empty);
	}

	public static DateTime GMT2Local(string gmt)
	{
		DateTime dt = DateTime.MinValue;
		try
		{
			string pattern = string.Empty;
			if (gmt.IndexOf("+0") != -1)
			{
				gmt = gmt.Replace("GMT", string.Empty);
				pattern = "ddd, dd MMM yyyy HH':'mm':'ss zzz";
			}
			if (gmt.ToUpper().IndexOf("GMT") != -1)
			{
				pattern = "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'";
			}
			if (pattern != string.Empty)
			{
				dt = DateTime.ParseExact(gmt, pattern, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
				dt = dt.ToLocalTime();
			}
			else
			{
				dt = Convert.ToDateTime(gmt);
			}
		}
		catch
		{
		}
		return dt;
	}

	static Action m_action;

	public static void GetNetTime(Action action)
	{
        m_action = action;
        SingletonBehaviour<ClientMain>.GetInst().NetTime = DateTime.MinValue;
        HttpMgr.RequestUrl(CDNData.CloudUrl("https://time-service.example/time.php"), string.Empty, requestResult, eHttpType.Get, false, false);
    }

    static void requestResult(int id, eHttpState state, string arg)
    {
        if (state == eHttpState.Complete)
        {
            // The body is read as seconds since the Unix epoch, then eight hours are added. Any
            // state other than Complete leaves NetTime at MinValue and skips the callback.
            long num = Convert.ToInt64(arg);
            SingletonBehaviour<ClientMain>.GetInst().NetTime = new DateTime(1970, 1, 1).AddSeconds(num).AddHours(8.0);
            if (m_action != null)
            {
                m_action();
            }
        }
    }
}
