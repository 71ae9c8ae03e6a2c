using UnityEngine;
using Newtonsoft.Json;



/// <summary>
/// 墙上的洞口
/// </summary>
public class RoomWallHoleDto : RoomWallDoorWinHoleBasicDto
{
    /// <summary>
    /// 克隆方法
    /// </summary>
    /// <returns></returns>
    public RoomWallHoleDto Clone()
    {
        // Shallow copy. The inherited miniModelChangeMat list is shared with the copy.
        return (RoomWallHoleDto)this.MemberwiseClone();
    }
}
