// Stands in for FingerGestures' FingerMotionEvent.
public class FingerMotionEvent : FingerEvent
{
}
