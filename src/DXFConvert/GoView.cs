using System;
using DXFConvert;
using UnityEngine;

/// <summary>
/// Draws a DXF drawing under this object in drawing units: one child per layer, named as the
/// layer, holding its lines and polylines, its arcs (objects named GoArc) and its block inserts
/// (objects named Insert_ and the block name, placed and turned like the insert).
/// </summary>
public class GoView : MonoBehaviour
{
    /// <summary>
    /// The view that is drawing; polylines find their layers through it.
    /// </summary>
    public static GoView Content;

    /// <summary>
    /// Extents of the model-space entities, in drawing units.
    /// </summary>
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;

    private DXFStructure dxf;

    // The template every segment and arc is copied from: a LineRenderer with an unlit material, and a GoLine.
    private GameObject goLine;

    // Line width; changeSize keeps it the same on screen as the plan zooms.
    private float lineWidth = 10f;

    /// <summary>
    /// Replaces whatever is drawn with the drawing data.
    /// </summary>
    public void Set(DXFStructure data)
    {
        Content = this;
        dxf = data;
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
        if (goLine == null)
        {
            goLine = new GameObject("GoLine");
            goLine.AddComponent<LineRenderer>().material = new Material(Shader.Find("Sprites/Default"));
            goLine.AddComponent<GoLine>();
        }
        Draw(data.ENTITIES, null, 1, 1);

        MinX = MinY = float.MaxValue;
        MaxX = MaxY = float.MinValue;
        foreach (LINE line in data.ENTITIES.Lines)
        {
            Extend(line.C10, line.C20);
            Extend(line.C11, line.C21);
        }
        foreach (LWPOLYLINE polyline in data.ENTITIES.LwPolylines)
        {
            foreach (DXFPoint p in polyline.P2D)
            {
                Extend(p.X, p.Y);
            }
        }
        foreach (ARC arc in data.ENTITIES.Arcs)
        {
            Extend(arc.C10 - arc.C40, arc.C20 - arc.C40);
            Extend(arc.C10 + arc.C40, arc.C20 + arc.C40);
        }
        foreach (INSERT insert in data.ENTITIES.Inserts)
        {
            Extend(insert.C10, insert.C20);
        }
    }

    /// <summary>
    /// The child for layer name, made (with the layer's colour) when it is not there yet.
    /// </summary>
    public GoLayer GetLayer(string name)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == name)
            {
                return transform.GetChild(i).GetComponent<GoLayer>();
            }
        }
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        GoLayer layer = go.AddComponent<GoLayer>();
        int colorIndex;
        layer.SetColorIndex(dxf.LAYER.TryGetValue(name, out colorIndex) ? colorIndex : 7);
        return layer;
    }

    /// <summary>
    /// Keeps the lines the same width on screen when the plan is drawn at size.
    /// </summary>
    public void changeSize(float size)
    {
        lineWidth = 10f / size;
        foreach (LineRenderer line in GetComponentsInChildren<LineRenderer>(true))
        {
            line.SetWidth(lineWidth, lineWidth);
        }
    }

    /// <summary>
    /// Puts points into line, in the layer's colour and the current width.
    /// </summary>
    public void Paint(LineRenderer line, GoLayer layer, Vector3[] points)
    {
        line.positionCount = points.Length;
        for (int i = 0; i < points.Length; i++)
        {
            line.SetPosition(i, points[i]);
        }
        line.SetWidth(lineWidth, lineWidth);
        line.material.color = layer.color;
    }

    /// <summary>
    /// Draws entities under parent, or under each one's layer when parent is null, with their
    /// coordinates scaled by sx and sy.
    /// </summary>
    private void Draw(DXFEntities entities, Transform parent, float sx, float sy)
    {
        foreach (LINE line in entities.Lines)
        {
            GoLayer layer = GetLayer(line.C8);
            GameObject go = Instantiate(goLine, parent ?? layer.transform);
            go.GetComponent<GoLine>().Set(dxf, new DXFPoint { X = line.C10, Y = line.C20 }, new DXFPoint { X = line.C11, Y = line.C21 }, layer, sx, sy);
        }
        foreach (LWPOLYLINE polyline in entities.LwPolylines)
        {
            GameObject go = new GameObject("GoLwpolyLine");
            go.transform.SetParent(parent ?? GetLayer(polyline.C8).transform, false);
            GoLwpolyLine goPolyline = go.AddComponent<GoLwpolyLine>();
            goPolyline.goLine = goLine;
            goPolyline.Set(dxf, polyline, sx, sy);
        }
        foreach (ARC arc in entities.Arcs)
        {
            GoLayer layer = GetLayer(arc.C8);
            GameObject go = Instantiate(goLine, parent ?? layer.transform);
            go.name = "GoArc";
            // Counter-clockwise from C50 to C51, one point every 5 degrees or closer.
            double sweep = arc.C51 < arc.C50 ? arc.C51 + 360 - arc.C50 : arc.C51 - arc.C50;
            int count = Math.Max(2, (int)Math.Ceiling(sweep / 5));
            Vector3[] points = new Vector3[count + 1];
            for (int i = 0; i <= count; i++)
            {
                double angle = (arc.C50 + sweep * i / count) * Math.PI / 180;
                points[i] = new Vector3((float)(arc.C10 + arc.C40 * Math.Cos(angle)) * sx, (float)(arc.C20 + arc.C40 * Math.Sin(angle)) * sy, 0);
            }
            Paint(go.GetComponent<LineRenderer>(), layer, points);
        }
        foreach (INSERT insert in entities.Inserts)
        {
            BLOCK block;
            if (!dxf.BLOCKS.TryGetValue(insert.C2, out block))
            {
                continue;
            }
            GameObject go = new GameObject("Insert_" + insert.C2);
            go.transform.SetParent(parent ?? GetLayer(insert.C8).transform, false);
            go.transform.localRotation = Quaternion.Euler(0, 0, (float)insert.C50);
            float bx = sx * (float)insert.C41;
            float by = sy * (float)insert.C42;
            // The block's base point lands on the insertion point.
            go.transform.localPosition = new Vector3((float)insert.C10 * sx, (float)insert.C20 * sy, 0) - go.transform.localRotation * new Vector3((float)block.C10 * bx, (float)block.C20 * by, 0);
            Draw(block, go.transform, bx, by);
        }
    }

    private void Extend(double x, double y)
    {
        MinX = Mathf.Min(MinX, (float)x);
        MaxX = Mathf.Max(MaxX, (float)x);
        MinY = Mathf.Min(MinY, (float)y);
        MaxY = Mathf.Max(MaxY, (float)y);
    }
}
