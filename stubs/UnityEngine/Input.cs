// Stand-in for Unity's input: touches, keys and the IMGUI events of one frame, which the host
// feeds in through Input.Feed* before the frame and which are cleared after it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Only the codes that the scripts and the host use; 10 has no name, as in Unity.</summary>
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27 }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5 }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public KeyCode keyCode;
        public int clickCount;
        /// <summary>In GUI coordinates: origin at the top left.</summary>
        public Vector2 mousePosition;
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Event> events = new List<Event>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>"Mouse Y" follows touch 0's vertical movement.</summary>
        public static float GetAxis(string axisName)
        {
            return touches.Count > 0 && axisName == "Mouse Y" ? touches[0].deltaPosition.y : 0;
        }

        public static void FeedTouch(Touch touch) { touches.Add(touch); }
        public static void FeedKey(KeyCode key)
        {
            keysDown.Add(key);
            events.Add(new Event { type = EventType.KeyDown, keyCode = key });
        }
        public static void FeedEvent(Event e) { events.Add(e); }

        internal static void Clear() { touches.Clear(); keysDown.Clear(); events.Clear(); }
    }
}
