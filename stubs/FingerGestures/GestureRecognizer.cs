// Stands in for FingerGestures' GestureRecognizer: a component that watches the fingers each frame and sends its
// gesture to its GameObject as the message EventMessageName.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    public string EventMessageName;

    public int RequiredFingerCount = 1;

    // Pixels a finger may move and still count as held still.
    public float MoveTolerance = 10f;

    protected void Send(object gesture)
    {
        if (!string.IsNullOrEmpty(EventMessageName))
        {
            gameObject.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected static Vector2 Average(List<FingerGestures.Finger> fingers)
    {
        Vector2 sum = Vector2.zero;
        foreach (FingerGestures.Finger finger in fingers)
        {
            sum += finger.Position;
        }
        return fingers.Count > 0 ? sum / fingers.Count : (Vector2)Input.mousePosition;
    }

    protected bool Moved(List<FingerGestures.Finger> fingers)
    {
        return fingers.Any(f => Vector2.Distance(f.Position, f.StartPosition) > MoveTolerance);
    }
}
