// Stands in for FingerGestures' FingerGestures: the fingers on the screen, read from the engine's Input once a frame.
// Touches come first where there are any; otherwise each held mouse button is a finger (left 0, right 1, middle 2).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FingerGestures
{
    const int MaxFingers = 10;

    static readonly Finger[] fingers = Enumerable.Range(0, MaxFingers).Select(i => new Finger { Index = i }).ToArray();
    static readonly List<Finger> down = new List<Finger>();
    static float lastRead = -1f;

    // One finger: where it is now, where it was last frame, and where and when it went down.
    public class Finger
    {
        public int Index { get; internal set; }

        public Vector2 Position { get; internal set; }

        internal Vector2 PreviousPosition;
        internal Vector2 StartPosition;
        internal float StartTime;
        internal bool IsDown;
        internal bool WasDown;
    }

    // The fingers that are down, by index.
    public static List<Finger> Touches
    {
        get
        {
            Read();
            return down;
        }
    }

    internal static Finger[] All
    {
        get
        {
            Read();
            return fingers;
        }
    }

    static void Read()
    {
        if (lastRead == Time.time)
        {
            return;
        }
        lastRead = Time.time;
        bool[] isDown = new bool[MaxFingers];
        Vector2[] positions = new Vector2[MaxFingers];
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId >= 0 && touch.fingerId < MaxFingers)
                {
                    isDown[touch.fingerId] = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
                    positions[touch.fingerId] = touch.position;
                }
            }
        }
        else
        {
            for (int button = 0; button < 3; button++)
            {
                isDown[button] = Input.GetMouseButton(button);
                positions[button] = Input.mousePosition;
            }
        }
        down.Clear();
        foreach (Finger finger in fingers)
        {
            finger.WasDown = finger.IsDown;
            finger.PreviousPosition = finger.Position;
            finger.IsDown = isDown[finger.Index];
            if (finger.IsDown)
            {
                finger.Position = positions[finger.Index];
                if (!finger.WasDown)
                {
                    finger.StartPosition = finger.Position;
                    finger.PreviousPosition = finger.Position;
                    finger.StartTime = Time.time;
                }
                down.Add(finger);
            }
        }
    }
}
