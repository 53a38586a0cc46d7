/*
 * The bridge to the phone's native side. callJavaMethod calls a method of the Android activity with
 * one string argument (Init, Login, Pay, Quit, ads, order checks); the native side answers later
 * with a SendMessage on ClientMain's GameObject, where the channel SDK component sits. GetID asks the
 * phone for its device id; GetEncryptionKey turns a device id into the prefix of every saved key.
 */
using UnityEngine;

public class ExternalInterface : SingletonBehaviour<ExternalInterface>
{
    private const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";

    private AndroidJavaObject m_activity;

    private AndroidJavaObject Activity
    {
        get
        {
            if (m_activity == null)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass(UnityPlayerClass);
                m_activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return m_activity;
        }
    }

    public void callJavaMethod(string method, string arg)
    {
        Debug.Log("callJavaMethod:" + method + " " + arg);
        Activity.Call(method, arg);
    }

    public string GetID()
    {
        return Activity.Call<string>("GetID");
    }

    /// <summary>
    /// The first eight hex digits of the id's MD5; no id gives no key.
    /// </summary>
    public string GetEncryptionKey(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return string.Empty;
        }
        return MD5.Convert(id).Substring(0, 8);
    }
}
