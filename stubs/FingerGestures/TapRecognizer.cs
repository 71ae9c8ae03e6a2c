// Stands in for FingerGestures' TapRecognizer: sends a TapGesture when RequiredTaps presses and releases that barely
// moved follow each other within MaxDelayBetweenTaps seconds, or within iPadFixMaxDuration (this program's addition,
// raised for slow frame rates) where that is longer.
using System.Collections.Generic;
using UnityEngine;

public class TapRecognizer : GestureRecognizer
{
    public int RequiredTaps = 1;

    public float MaxDelayBetweenTaps = 0.25f;

    public float iPadFixMaxDuration;

    List<FingerGestures.Finger> pressed = new List<FingerGestures.Finger>();
    bool moved;
    int taps;
    float lastTapTime;

    public TapRecognizer()
    {
        EventMessageName = "OnTap";
    }

    void Update()
    {
        List<FingerGestures.Finger> fingers = FingerGestures.Touches;
        if (fingers.Count > 0)
        {
            if (pressed.Count == 0)
            {
                moved = false;
            }
            if (fingers.Count > pressed.Count)
            {
                pressed = new List<FingerGestures.Finger>(fingers);
            }
            moved |= Moved(fingers);
            return;
        }
        if (pressed.Count == 0)
        {
            return;
        }
        bool isTap = pressed.Count == RequiredFingerCount && !moved;
        TapGesture gesture = new TapGesture { Position = Average(pressed), Fingers = pressed };
        pressed = new List<FingerGestures.Finger>();
        if (!isTap)
        {
            taps = 0;
            return;
        }
        taps = taps > 0 && Time.time - lastTapTime <= Mathf.Max(MaxDelayBetweenTaps, iPadFixMaxDuration) ? taps + 1 : 1;
        lastTapTime = Time.time;
        if (taps >= RequiredTaps)
        {
            taps = 0;
            Send(gesture);
        }
    }
}
