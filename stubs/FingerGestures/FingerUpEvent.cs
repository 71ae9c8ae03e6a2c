// Stands in for FingerGestures' FingerUpEvent.
public class FingerUpEvent : FingerEvent
{
}
