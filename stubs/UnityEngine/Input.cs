// Stand-ins for Unity's Input (touches and mouse, fed by the host through Host.SetTouches/SetMouse), Touch and TouchPhase.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] pendingTouches;
        internal static Vector2 pendingMouse;
        internal static bool pendingPressed;
        static Touch[] current = new Touch[0];
        static bool pressed, wasPressed;

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
        public static Vector3 mousePosition { get; private set; }

        /// <summary>Only button 0 (the left button) is fed by the host.</summary>
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;

        internal static void NextFrame()
        {
            current = pendingTouches ?? new Touch[0];
            pendingTouches = null;
            wasPressed = pressed;
            // Only SetMouse feeds the button, so touches never press button 0 here, whereas Unity
            // by default (Input.simulateMouseWithTouches) also reports a touch as the left mouse
            // button.
            pressed = pendingPressed;
            mousePosition = pendingMouse;
        }

        internal static void Reset()
        {
            pendingTouches = null;
            current = new Touch[0];
            pendingMouse = Vector2.zero;
            mousePosition = Vector3.zero;
            pendingPressed = pressed = wasPressed = false;
        }
    }
}
