using DXFConvert;
using UnityEngine;

/// <summary>
/// One straight CAD segment, drawn by the LineRenderer on the same object.
/// </summary>
public class GoLine : MonoBehaviour
{
    /// <summary>
    /// Draws the segment from a to b in the parent's space, scaled by ScaleX and ScaleY, in the
    /// layer's colour.
    /// </summary>
    public void Set(DXFStructure dxf, DXFPoint a, DXFPoint b, GoLayer layer, float ScaleX = 1, float ScaleY = 1)
    {
        GoView.Content.Paint(GetComponent<LineRenderer>(), layer, new Vector3[]
        {
            new Vector3((float)a.X * ScaleX, (float)a.Y * ScaleY, 0),
            new Vector3((float)b.X * ScaleX, (float)b.Y * ScaleY, 0),
        });
    }
}
