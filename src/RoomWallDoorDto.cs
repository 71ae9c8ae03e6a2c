/*
 * Holds a door on a wall. CreateDoorByScaningData builds one from scanned data with a new GUID,
 * the system-generated flag and fixed defaults, and Clone copies it.
 */
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// 墙上门的数据
/// </summary>
public class RoomWallDoorDto : RoomWallDoorWinHoleBasicDto
{
    public static RoomWallDoorDto CreateDoorByScaningData(string wallGUID, string name, double distanceFromStartPoint, string size)
    {
        RoomWallDoorDto dto = new RoomWallDoorDto();
        dto.gUID = System.Guid.NewGuid().ToString();
        dto.wallGUID = wallGUID;
        dto.name = name;
        dto.distanceFromStart = distanceFromStartPoint;
        dto.isGaiaDefault = true;
        // Each current door dimension is multiplied by ten and joined as length_width_height. For
        // example, 90, 8 and 210 give 900_80_2100.
        dto.originalSize = (AccurateDrawCreateGObj.current.my3DDoorLength * 10).ToString() + "_" + (AccurateDrawCreateGObj.current.my3DDoorWidth * 10).ToString() + "_" + (AccurateDrawCreateGObj.current.my3DDoorHeight * 10).ToString(); //1340_1000_1200;
        dto.realSize = size;
        dto.FlipStatus = "00";
        dto.marginFloor = 0;
        dto.doorProductID = "";
        dto.isMaterial = 0;
        dto.DeleteStatus = 0;
        dto.isMiniVersion = false;

        dto.RenderCanPassLight = false;
        return dto;
    }
    /// <summary>
    /// 克隆方法
    /// </summary>
    /// <returns></returns>
    public RoomWallDoorDto Clone()
    {
        // The copy is shallow, so both copies share the miniModelChangeMat list.
        return (RoomWallDoorDto)this.MemberwiseClone();
    }
}
