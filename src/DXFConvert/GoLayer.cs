using UnityEngine;

/// <summary>
/// One layer of a drawn CAD drawing: the object its entities hang under, and the layer's colour.
/// </summary>
public class GoLayer : MonoBehaviour
{
    public Color color = Color.white;

    /// <summary>
    /// Sets color from a DXF colour index: 1 to 6 are red, yellow, green, cyan, blue and magenta;
    /// any other index draws white.
    /// </summary>
    public void SetColorIndex(int index)
    {
        Color[] colors = { Color.red, new Color(1, 1, 0), Color.green, new Color(0, 1, 1), new Color(0, 0, 1), new Color(1, 0, 1) };
        color = index >= 1 && index <= 6 ? colors[index - 1] : Color.white;
    }
}
