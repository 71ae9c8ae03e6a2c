// Stands in for FingerGestures' DragGesture: the fingers' movement since the last update.
using UnityEngine;

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; internal set; }
}
