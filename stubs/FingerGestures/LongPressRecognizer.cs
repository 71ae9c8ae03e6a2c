// Stands in for FingerGestures' LongPressRecognizer: sends a LongPressGesture once RequiredFingerCount fingers have
// been held still for Duration seconds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LongPressRecognizer : GestureRecognizer
{
    const float Duration = 1f;

    bool sent;

    public LongPressRecognizer()
    {
        EventMessageName = "OnLongPress";
    }

    void Update()
    {
        List<FingerGestures.Finger> fingers = FingerGestures.Touches;
        if (fingers.Count != RequiredFingerCount || Moved(fingers))
        {
            sent = fingers.Count > 0 && sent;
            return;
        }
        if (!sent && Time.time - fingers.Max(f => f.StartTime) >= Duration)
        {
            sent = true;
            Send(new LongPressGesture { Position = Average(fingers), Fingers = new List<FingerGestures.Finger>(fingers), ElapsedTime = Duration });
        }
    }
}
