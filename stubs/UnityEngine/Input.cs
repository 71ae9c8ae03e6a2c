// Stands in for the engine's UnityEngine.Input, fed by the host: SetMousePosition, SetMouseButton, SetKey,
// SetAxis (held for one frame, e.g. "Mouse ScrollWheel") and SetTouches. Down/Up are edges between frames;
// "Mouse X/Y" follow the mouse's movement and "Horizontal/Vertical" the arrow and WASD keys. Button presses that
// the program synthesizes through user32's mouse_event (stubs/WindowsApi) come in one per frame at the cursor.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector3 mouse;
        static Vector3 lastMouse;
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !lastKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !keys.Contains(KeyCode.Mouse0 + button) && lastKeys.Contains(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            if (axes.TryGetValue(axisName, out value))
            {
                return value;
            }
            switch (axisName)
            {
                case "Mouse X":
                    return (mouse.x - lastMouse.x) * 0.1f;
                case "Mouse Y":
                    return (mouse.y - lastMouse.y) * 0.1f;
                // Horizontal and Vertical jump straight to -1, 0 or 1 here, as GetAxisRaw would.
                // Unity's GetAxis eases toward that value by the axis's sensitivity and gravity.
                case "Horizontal":
                    return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
            }
            // Unity throws for an axis name its Input Manager lacks. Here such a name gives 0
            // unless SetAxis supplied it this frame.
            return 0f;
        }

        static float Pair(KeyCode a, KeyCode b)
        {
            return keys.Contains(a) || keys.Contains(b) ? 1f : 0f;
        }

        public static void SetMousePosition(Vector3 position)
        {
            mouse = position;
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] list)
        {
            touchList = list ?? new Touch[0];
        }

        // Called by the loop at the end of each frame; the next queued mouse_event acts in the next frame.
        internal static void EndFrame()
        {
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            lastMouse = mouse;
            axes.Clear();
            TakeMouseEvent();
        }

        [DllImport("windowsapi")]
        static extern uint WindowsApiTakeMouseEvent();

        // mouse_event's button flags: left, right and middle, down then up.
        static readonly uint[] mouseEventFlags = { 0x0002, 0x0004, 0x0008, 0x0010, 0x0020, 0x0040 };

        // Applies the oldest mouse_event queued by the Windows API stand-in as button presses and releases.
        static void TakeMouseEvent()
        {
            uint flags = WindowsApiTakeMouseEvent();
            // Entry i stands for button i / 2, pressed when i is even and released when odd; for
            // example, a match at i = 3 releases button 1. A down and an up for the same button in
            // one event leave it released, with no frame where it reads as held.
            for (int i = 0; i < mouseEventFlags.Length; i++)
            {
                if ((flags & mouseEventFlags[i]) != 0)
                {
                    SetMouseButton(i / 2, i % 2 == 0);
                }
            }
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        C = 99,
        D = 100,
        S = 115,
        W = 119,
        Y = 121,
        Z = 122,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
