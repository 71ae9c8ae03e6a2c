// Stands in for FingerGestures' Gesture: what every recognized gesture tells its handler.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public Vector2 Position { get; internal set; }

    public List<FingerGestures.Finger> Fingers { get; internal set; } = new List<FingerGestures.Finger>();

    // Seconds since the gesture started.
    public float ElapsedTime { get; internal set; }
}
