// Stands in for FingerGestures' ContinuousGesturePhase; Began is another name for Started.
public enum ContinuousGesturePhase
{
    None,
    Started,
    Began = Started,
    Updated,
    Ended
}
