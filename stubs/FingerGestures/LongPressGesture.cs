// Stands in for FingerGestures' LongPressGesture: a press held still.
public class LongPressGesture : Gesture
{
}
