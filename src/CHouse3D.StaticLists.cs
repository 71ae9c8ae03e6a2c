/*
 * Static state for a 3D house view: parent objects for walls, ceilings and floors, furniture data,
 * room point groups and display flags, shared by every CHouse3D instance rather than held per
 * component.
 */
using DilitechUnityShare;
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Wall parent objects; starts empty and lives as long as the static class data, not as long as
    /// any one component.
    /// </summary>
    public static List<GameObject> all3DWallParent = new List<GameObject>();
    /// <summary>
    /// 天花板
    /// </summary>
    public static List<GameObject> all3DCeilingParent = new List<GameObject>();

    /// <summary>
    /// 地板
    /// </summary>
    public static List<GameObject> all3DFloorParent = new List<GameObject>();
    /// <summary>
    /// 家具数据
    /// </summary>
    public static List<FurnitureInfo3D> FurnitureInfoList = new List<FurnitureInfo3D>();
    /// <summary>
    /// 所有墙点
    /// </summary>
    public static List<List<RoomPointDto>> clockwisePoints = new List<List<RoomPointDto>>();
    /// <summary>
    /// 每组房间点
    /// </summary>
    public static List<RoomPointDto> roomPoints = new List<RoomPointDto>();
    /// <summary>
    /// 是否进入漫游模式
    /// </summary>
    public static bool isRoam = false;

    //是否显示隐藏墙
    public static bool isShowHideWallSwitch = true;

    /// <summary>
    /// Static, so Unity never serializes it; it starts at 0 for every load.
    /// </summary>
    [HideInInspector]
    public static int homeModeWallStatus = 0;
}
