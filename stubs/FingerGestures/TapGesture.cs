// Stands in for FingerGestures' TapGesture: a press and release that barely moved.
public class TapGesture : Gesture
{
}
