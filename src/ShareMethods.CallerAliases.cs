using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names under which callers reach existing ShareMethods members.
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    // DeleteStatus/State value of a deleted item.
    public const int ProductDelState = 1;

    public static Ray EvnorenScreenPointToRay(Vector3 mousePos, Camera camera)
    {
        return DiliScreenPointToRay(mousePos, camera);
    }

    public static Vector3 EvnorenScreenToWorldPoint(Vector3 mousePos, Camera camera)
    {
        return DiliScreenToWorldPoint(mousePos, camera);
    }

    public static bool TriangleInPolygonOuterOther_dilitech(List<string> wallList, Vector2 p1, Dictionary<string, RoomWallDto> allWallDic = null)
    {
        return TriangleInPolygonOuterOther_lantavia(wallList, p1, allWallDic);
    }
}
