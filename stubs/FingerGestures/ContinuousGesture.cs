// Stands in for FingerGestures' ContinuousGesture: a gesture that starts, updates and ends.
public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}
