// Stands in for NGUI's NGUIMath helpers.
using UnityEngine;

public static class NGUIMath
{
    // World-space bounds of the widgets under t (t itself included); a zero-size box at t without widgets.
    public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
    {
        Bounds bounds = new Bounds(t.position, Vector3.zero);
        bool any = false;
        foreach (UIWidget widget in t.GetComponentsInChildren<UIWidget>())
        {
            foreach (Vector3 corner in widget.LocalCorners)
            {
                Vector3 world = widget.transform.TransformPoint(corner);
                if (!any)
                {
                    bounds = new Bounds(world, Vector3.zero);
                    any = true;
                }
                else
                {
                    bounds.Encapsulate(world);
                }
            }
        }
        return bounds;
    }
}
