// Stands in for FingerGestures' FingerDownDetector: sends a FingerDownEvent as OnFingerDown for each finger that
// goes down.
using UnityEngine;

public class FingerDownDetector : MonoBehaviour
{
    const string MessageName = "OnFingerDown";

    void Update()
    {
        foreach (FingerGestures.Finger finger in FingerGestures.All)
        {
            if (finger.IsDown && !finger.WasDown)
            {
                gameObject.SendMessage(MessageName, new FingerDownEvent { Finger = finger, Position = finger.Position }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
