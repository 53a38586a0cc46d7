// Stand-in for the phone's native side: Unity's Java bridge (AndroidJavaClass/AndroidJavaObject) and the Android activity behind it, which answers as an unpaid phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A Java object reached through the bridge: every call goes to AndroidNative.Current.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidNative.Current.Call(m_ClassName, methodName, args ?? new object[0]);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = AndroidNative.Current.Call(m_ClassName, methodName, args ?? new object[0]);
            return result == null ? default(ReturnType) : (ReturnType)result;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Call<ReturnType>(methodName, args);
        }

        /// <summary>A static field holding a Java object (e.g. UnityPlayer.currentActivity) is a bridge object named "Class.field".</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// <summary>
    /// The phone behind the bridge. Current answers every call made through AndroidJavaObject; it starts as an
    /// unpaid phone (AndroidPhone). Tests may set their own.
    /// </summary>
    public abstract class AndroidNative
    {
        static AndroidNative s_Current = new AndroidPhone();

        public static AndroidNative Current
        {
            get { return s_Current; }
            set { s_Current = value ?? new AndroidPhone(); }
        }

        /// <summary>Handles methodName called on the Java object className; returns the Java result or null.</summary>
        public abstract object Call(string className, string methodName, object[] args);

        /// <summary>
        /// What the Java side's UnitySendMessage does: a message to the named GameObject, delivered on the main thread
        /// a second (30 frames) later, while the phone's own screen (its billing dialog, its ad) is up.
        /// </summary>
        protected static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            if (s_Messages == null)
            {
                GameObject host = new GameObject("AndroidMessages");
                s_Messages = host.AddComponent<MessageQueue>();
            }
            s_Messages.Add(gameObjectName, methodName, message);
        }

        static MessageQueue s_Messages;

        class MessageQueue : MonoBehaviour
        {
            readonly List<string[]> m_Pending = new List<string[]>();
            readonly List<int> m_Due = new List<int>();

            public void Add(string gameObjectName, string methodName, string message)
            {
                m_Pending.Add(new[] { gameObjectName, methodName, message });
                m_Due.Add(Time.frameCount + 30);
            }

            void Update()
            {
                while (m_Pending.Count > 0 && m_Due[0] <= Time.frameCount)
                {
                    string[] m = m_Pending[0];
                    m_Pending.RemoveAt(0);
                    m_Due.RemoveAt(0);
                    GameObject go = GameObject.Find(m[0]);
                    if (go != null) go.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// The default phone: no payment goes through (the game gets its payment-failed answer), no ad is available,
    /// GetID gives the same device id every time; other calls (Init, Login, Quit, ...) answer nothing.
    /// </summary>
    public class AndroidPhone : AndroidNative
    {
        /// <summary>The GameObject the Java side sends its answers to.</summary>
        public string Receiver = "ClientMain";

        /// <summary>The device id GetID answers.</summary>
        public string DeviceId = "5a3c9e01d7b24f68";

        public override object Call(string className, string methodName, object[] args)
        {
            switch (methodName)
            {
                case "Pay":
                    UnitySendMessage(Receiver, "PayResult", "0");
                    return null;
                case "PlayInterstitialAd":
                case "ShowInterstitialAD":
                case "PlayPlasterVideo":
                    UnitySendMessage(Receiver, "NoAdError", string.Empty);
                    return null;
                case "GetID":
                    return DeviceId;
                default:
                    return null;
            }
        }
    }
}
