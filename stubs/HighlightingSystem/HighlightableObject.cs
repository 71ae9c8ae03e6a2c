// Stands in for the Highlighting System's HighlightableObject: whether an object glows with a constant outline and
// in which colour (drawing is plain).
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    internal bool constantOn;
    internal Color constantColor = Color.white;

    public void ConstantParams(Color color)
    {
        constantColor = color;
    }

    public void ConstantOn()
    {
        constantOn = true;
    }

    public void ConstantOff()
    {
        constantOn = false;
    }
}
