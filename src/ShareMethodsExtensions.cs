/*
 * Lets a scene object or a GUID string call the ShareMethods lookups as extension methods. Each
 * method forwards its one argument unchanged and returns whatever ShareMethods returns, with no
 * checks or caching of its own.
 */
using UnityEngine;

/// <summary>
/// Call forms of ShareMethods lookups on the object or GUID itself.
/// </summary>
public static class ShareMethodsExtensions
{
    public static GameObject GetSubGameObjectBySubName(this GameObject parentGObj, string subName)
    {
        return ShareMethods.GetSubGameObjectBySubName(parentGObj, subName);
    }

    /// <summary>
    /// These extend string, so a null string can still call them, and the null is passed on to
    /// ShareMethods as is.
    /// </summary>
    public static RoomProductDto GetProductDataByGUID(this string GUID)
    {
        return ShareMethods.GetProductDataByGUID(GUID);
    }

    public static RoomWallDoorDto GetDoorDataByGUID(this string GUID)
    {
        return ShareMethods.GetDoorDataByGUID(GUID);
    }

    public static RoomWallWindowDto GetWindowDataByGUID(this string GUID)
    {
        return ShareMethods.GetWindowDataByGUID(GUID);
    }

    public static RoomWallHoleDto GetHoleDataByGUID(this string GUID)
    {
        return ShareMethods.GetHoleDataByGUID(GUID);
    }
}
