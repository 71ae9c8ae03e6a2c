// Stands in for FingerGestures' FingerEvent: one finger and where it is.
using UnityEngine;

public class FingerEvent
{
    public FingerGestures.Finger Finger { get; internal set; }

    public Vector2 Position { get; internal set; }
}
