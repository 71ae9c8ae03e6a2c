/*
 * Holds a window on a wall. CreateWinByScaningData builds one from scanned data with a new GUID,
 * the system-generated flag and the given height above the floor. Its original size comes from the
 * current AccurateDrawCreateGObj casement window dimensions, and Clone copies the result.
 */
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// 墙上窗户的数据
/// </summary>
public class RoomWallWindowDto : RoomWallDoorWinHoleBasicDto
{

    /// <summary>
    /// 当前节点默认的类型 【参照当初目录界面中有分类】窗、飘窗。。。
    /// </summary>
    public AttachmentType CurWinType { get; set; }



    public static RoomWallWindowDto CreateWinByScaningData(string wallGUID, string name, double distanceFromStartPoint, string size, double marginFloor)
    {
        RoomWallWindowDto dto = new RoomWallWindowDto();
        dto.gUID = System.Guid.NewGuid().ToString();
        dto.wallGUID = wallGUID;
        dto.name = name;
        dto.distanceFromStart = distanceFromStartPoint;
        dto.isGaiaDefault = true;
        // This uses the same length_width_height format as doors, with each value multiplied by
        // ten. For example, 120, 24 and 150 give 1200_240_1500.
        dto.originalSize = (AccurateDrawCreateGObj.current.my3DwinPingkaiChuangLength * 10).ToString() + "_" + (AccurateDrawCreateGObj.current.my3DwinPingkaiChuangWidth * 10).ToString() + "_" + (AccurateDrawCreateGObj.current.my3DwinPingkaiChuangHeight * 10).ToString(); //1340_1000_1200;
        dto.realSize = size;
        dto.FlipStatus = "00";
        dto.marginFloor = marginFloor;
        dto.doorProductID = "";
        dto.isMaterial = 0;
        dto.DeleteStatus = 0;
        dto.isMiniVersion = false;

        dto.RenderCanPassLight = false;

        // Both names tested here set Window. Any other name leaves CurWinType at the enum's
        // default value.
        if (name == "窗")
        {
            dto.CurWinType = AttachmentType.Window;
        }
        else if (name == "飘窗")
        {
            dto.CurWinType = AttachmentType.Window;
        }

        return dto;
    }
    /// <summary>
    /// 克隆方法
    /// </summary>
    /// <returns></returns>
    public RoomWallWindowDto Clone()
    {
        // The copy is shallow, so both copies share the miniModelChangeMat list.
        return (RoomWallWindowDto)this.MemberwiseClone();
    }

}
