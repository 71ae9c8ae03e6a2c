// Stands in for FingerGestures' PinchGesture: the distance between two fingers (Gap) and its change since the last
// update (Delta, positive when the fingers spread).
public class PinchGesture : ContinuousGesture
{
    public float Delta { get; internal set; }

    public float Gap { get; internal set; }
}
