/*
 * Extension methods assign fixed Unity layer numbers to a GameObject and, by default, to every
 * object below it. Cameras can then choose which groups to draw. Each public method only picks a
 * constant and delegates to one recursive helper.
 */
using UnityEngine;

/// <summary>
/// Puts objects on the layers the plan and 3D cameras draw: 3D models, mini-version models,
/// hidden objects, 2D plan sprites, 3D walls and ceiling partitions.
/// </summary>
public static class Model3DLayer
{
    public const int Default3DLayer = 0;
    public const int Plan2DLayer = 5;
    public const int MiniModelLayer = 9;
    public const int NotRenderLayer = 10;
    public const int Wall3DLayer = 11;
    public const int CeilingPartitionLayer = 22;

    public static void setModel3DDefaultLayer(this GameObject obj, bool isMiniVersion = false, bool includeChildren = true)
    {
        // With isMiniVersion set, the object goes on layer 9 instead of layer 0.
        setLayer(obj, isMiniVersion ? MiniModelLayer : Default3DLayer, includeChildren);
    }

    public static void setModel3DLayerToNotRender(this GameObject obj, bool includeChildren = true)
    {
        setLayer(obj, NotRenderLayer, includeChildren);
    }

    public static void set2DGObjLayer(this GameObject obj)
    {
        setLayer(obj, Plan2DLayer, true);
    }

    public static void setWall3DLayer(this GameObject obj)
    {
        setLayer(obj, Wall3DLayer, true);
    }

    public static void setCeilingPartitions(this GameObject obj)
    {
        setLayer(obj, CeilingPartitionLayer, true);
    }

    private static void setLayer(GameObject obj, int layer, bool includeChildren)
    {
        // A null object is ignored rather than throwing, and that also ends the recursion for any
        // child that comes back null.
        if (obj == null)
        {
            return;
        }
        obj.layer = layer;
        if (includeChildren)
        {
            // Walks the tree depth-first and always passes true down, so a single call covers the
            // whole subtree. With includeChildren false, only the root object changes.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                setLayer(obj.transform.GetChild(i).gameObject, layer, true);
            }
        }
    }
}
