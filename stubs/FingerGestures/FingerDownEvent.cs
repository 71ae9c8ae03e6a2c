// Stands in for FingerGestures' FingerDownEvent.
public class FingerDownEvent : FingerEvent
{
}
