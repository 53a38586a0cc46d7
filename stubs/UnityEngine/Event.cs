// Stand-in for UnityEngine.Event: the immediate-mode GUI event handed to OnGUI (keys from Input).
namespace UnityEngine
{
    public class Event
    {
        public Event() { }
        internal Event(EventType type, KeyCode key)
        {
            this.type = type;
            keyCode = key;
        }

        public static Event current { get; set; }

        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

        public void Use() { type = EventType.Used; }
    }
}
