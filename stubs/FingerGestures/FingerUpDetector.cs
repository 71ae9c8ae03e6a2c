// Stands in for FingerGestures' FingerUpDetector: sends a FingerUpEvent as OnFingerUp for each finger that lifts.
using UnityEngine;

public class FingerUpDetector : MonoBehaviour
{
    const string MessageName = "OnFingerUp";

    void Update()
    {
        foreach (FingerGestures.Finger finger in FingerGestures.All)
        {
            if (!finger.IsDown && finger.WasDown)
            {
                gameObject.SendMessage(MessageName, new FingerUpEvent { Finger = finger, Position = finger.Position }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
