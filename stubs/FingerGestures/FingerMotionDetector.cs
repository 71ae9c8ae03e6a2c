// Stands in for FingerGestures' FingerMotionDetector: sends a FingerMotionEvent as OnFingerMove for each finger that
// moved while down.
using UnityEngine;

public class FingerMotionDetector : MonoBehaviour
{
    const string MessageName = "OnFingerMove";

    void Update()
    {
        foreach (FingerGestures.Finger finger in FingerGestures.All)
        {
            if (finger.IsDown && finger.WasDown && finger.Position != finger.PreviousPosition)
            {
                gameObject.SendMessage(MessageName, new FingerMotionEvent { Finger = finger, Position = finger.Position }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
