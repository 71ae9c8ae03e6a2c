// Stands in for FingerGestures' PinchRecognizer: two touches spreading or closing send a PinchGesture that starts,
// updates with the change of their gap, and ends when a finger lifts. With a mouse, the scroll wheel pinches: each
// frame with scroll starts or updates (about 10 pixels a notch), the first frame without ends.
using System.Collections.Generic;
using UnityEngine;

public class PinchRecognizer : GestureRecognizer
{
    // Gap between the fingers that the scroll wheel starts from.
    const float WheelGap = 250f;

    PinchGesture gesture;
    float startTime;

    public PinchRecognizer()
    {
        EventMessageName = "OnPinch";
        RequiredFingerCount = 2;
    }

    void Update()
    {
        List<FingerGestures.Finger> fingers = FingerGestures.Touches;
        float gap;
        Vector2 position;
        if (Input.touchCount >= 2 && fingers.Count >= 2)
        {
            gap = Vector2.Distance(fingers[0].Position, fingers[1].Position);
            position = (fingers[0].Position + fingers[1].Position) / 2f;
        }
        else
        {
            float wheel = Input.GetAxis("Mouse ScrollWheel");
            if (wheel == 0f)
            {
                End();
                return;
            }
            gap = (gesture != null ? gesture.Gap : WheelGap) + wheel * 100f;
            position = Input.mousePosition;
        }
        if (gesture == null)
        {
            startTime = Time.time;
            gesture = Make(ContinuousGesturePhase.Started, position, Input.touchCount >= 2 ? gap : WheelGap, 0f);
            Send(gesture);
        }
        if (gap != gesture.Gap)
        {
            gesture = Make(ContinuousGesturePhase.Updated, position, gap, gap - gesture.Gap);
            Send(gesture);
        }
    }

    void End()
    {
        if (gesture != null)
        {
            Send(Make(ContinuousGesturePhase.Ended, gesture.Position, gesture.Gap, 0f));
            gesture = null;
        }
    }

    PinchGesture Make(ContinuousGesturePhase phase, Vector2 position, float gap, float delta)
    {
        return new PinchGesture { Phase = phase, Position = position, Gap = gap, Delta = delta, ElapsedTime = Time.time - startTime };
    }
}
