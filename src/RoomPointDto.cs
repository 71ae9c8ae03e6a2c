/*
 * Stores one plan vertex with double coordinates and a delete flag. It finds its neighbours by
 * scanning ShareMethods.currentProgramData.WallList, whose walls refer to points by begin and end
 * GUID, and static factories build points from scan data.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomPointDto
{
    public string id { get; set; }
    public string gUID { get; set; }
    public double x { get; set; }
    public double y { get; set; }
    public string RoomDtoGuid { get; set; }
    public int DeleteStatus { get; set; }

    public bool changeXnum { get; set; }
    public bool changeYnum { get; set; }

    /// <summary>
    /// Deleted means DeleteStatus equals 1; other values count as live.
    /// </summary>
    public bool IsNullOrDeleted() {
        if (this == null || this.DeleteStatus == 1) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// All members are strings and value types, so the memberwise copy is independent of the
    /// original.
    /// </summary>
    public RoomPointDto Clone() {
        return (RoomPointDto)this.MemberwiseClone();
    }

    /// <summary>
    /// Collects the far-end GUID of each non-deleted wall starting or ending at this point, without
    /// duplicates. Example: walls a→p and p→b give [a, b].
    /// </summary>
    public List<string> GetAllRelationPointGUIDs() {
        List<string> guids = new List<string>();
        foreach (RoomWallDto tempWallDto in ShareMethods.currentProgramData.WallList) {
            if (tempWallDto != null && tempWallDto.DeleteStatus != 1) {
                if (tempWallDto.BeginPointGUID == this.gUID  && guids.Contains(tempWallDto.EndPointGUID) == false) {
                    guids.Add(tempWallDto.EndPointGUID);
                }
                else if (tempWallDto.EndPointGUID == this.gUID && guids.Contains(tempWallDto.BeginPointGUID) == false) {
                    guids.Add(tempWallDto.BeginPointGUID);
                }
            }
        }
        return guids;
    }
    /// <summary>
    /// Same scan, returning the GUIDs of the walls themselves.
    /// </summary>
    public List<string> GetAllRelationWallGUIDs() {
        List<string> guids = new List<string>();
        foreach (RoomWallDto tempWallDto in ShareMethods.currentProgramData.WallList) {
            if (tempWallDto != null && tempWallDto.DeleteStatus != 1) {
                if (tempWallDto.BeginPointGUID == this.gUID && guids.Contains(tempWallDto.gUID) == false) {
                    guids.Add(tempWallDto.gUID);
                }
                else if (tempWallDto.EndPointGUID == this.gUID && guids.Contains(tempWallDto.gUID) == false) {
                    guids.Add(tempWallDto.gUID);
                }
            }
        }
        return guids;
    }

    public static RoomPointDto CreatePointByScaningPoint(ScanningPointDtoV2 v2) {
        return new RoomPointDto() { x = v2.x, y = v2.y, gUID = v2.gUID, DeleteStatus = 0 };
    }

    /// <summary>
    /// Scales LIDAR x and y by 100 and negates y; example (1.5, 2) becomes (150, -200).
    /// </summary>
    public static RoomPointDto CreatePointByLIDARPoint(LIDARPointDto v2) {
        return new RoomPointDto() { x = v2.x*100, y = -v2.y * 100, gUID = v2.gUID, DeleteStatus = 0 };
    }

    public Vector2 MyV2()
    {
        return new Vector2((float)this.x,(float)this.y);
    }
}
