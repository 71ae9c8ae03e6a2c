// Stands in for FingerGestures' DragRecognizer: once RequiredFingerCount fingers are down and one has moved past
// MoveTolerance, sends a DragGesture that starts, updates on each move, and ends when the fingers change.
using System.Collections.Generic;
using UnityEngine;

public class DragRecognizer : GestureRecognizer
{
    DragGesture gesture;
    float startTime;

    public DragRecognizer()
    {
        EventMessageName = "OnDrag";
        // A drag starts within a point's click box, where the plan picks what it drags on the first move.
        MoveTolerance = 5f;
    }

    void Update()
    {
        List<FingerGestures.Finger> fingers = FingerGestures.Touches;
        if (gesture == null)
        {
            if (fingers.Count == RequiredFingerCount && Moved(fingers))
            {
                startTime = Time.time;
                gesture = new DragGesture { Phase = ContinuousGesturePhase.Started, Position = Average(fingers), Fingers = new List<FingerGestures.Finger>(fingers) };
                Send(gesture);
            }
            return;
        }
        if (fingers.Count != RequiredFingerCount)
        {
            Next(ContinuousGesturePhase.Ended, gesture.Position);
            gesture = null;
            return;
        }
        Vector2 position = Average(fingers);
        if (position != gesture.Position)
        {
            Next(ContinuousGesturePhase.Updated, position);
        }
    }

    void Next(ContinuousGesturePhase phase, Vector2 position)
    {
        gesture = new DragGesture
        {
            Phase = phase,
            DeltaMove = position - gesture.Position,
            Position = position,
            Fingers = gesture.Fingers,
            ElapsedTime = Time.time - startTime
        };
        Send(gesture);
    }
}
