/*
 * Data tree for a detail list. DetailedList holds totals for wall, ceiling and floor area plus one
 * DetailedRoom per room. Each room has its own area totals, a list of wall entries, one floor
 * entry and one ceiling entry, and each wall entry keeps separate lists for doors, windows and
 * holes. All lists and nested entries are created on construction, so a new object starts with no
 * null collections. The area fields are plain values, and nothing here derives the totals from the
 * parts.
 */
using System.Collections.Generic;

/// <summary>
/// //明细表数据结构
/// </summary>
public class DetailedList
{
    public string MainImage { get; set; }
    public string MainImageName { get; set; }
    public double AllWallArea { get; set; }
    public double AllCeilArea { get; set; }
    public double AllFloorArea { get; set; }
    public List<DetailedRoom> Rooms = new List<DetailedRoom>();

    /// <summary>
    /// Memberwise copy: strings and areas are copied, but Rooms is the same list object, so adding
    /// a room to the clone also changes the original.
    /// </summary>
    public DetailedList Clone()   //克隆
    {
        return (DetailedList)this.MemberwiseClone();
    }
}

/// <summary>
/// 空间
/// </summary>
public class DetailedRoom
{
    public string RoomTypeCode { get; set; }
    public double WallArea { get; set; }
    public double CeilArea { get; set; }
    public double FloorArea { get; set; }
    /// <summary>
    /// 墙信息集合
    /// </summary>
    public List<DetailedListWallData> WallDataList = new List<DetailedListWallData>();
    /// <summary>
    /// 地面信息集合
    /// </summary>
    public DetailedListFloorData FloorData = new DetailedListFloorData();
    /// <summary>
    /// 吊顶信息集合
    /// </summary>
    public DetailedListCeilData CeilData = new DetailedListCeilData();
}

/// <summary>
/// 墙
/// </summary>
public class DetailedListWallData
{
    public string CategoryName { get; set; }
    public int ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
    public double Area { get; set; }
    /// <summary>
    /// 门
    /// </summary>
    public List<DetailedListDoorWinHole> DoorsList = new List<DetailedListDoorWinHole>();
    /// <summary>
    /// 窗
    /// </summary>
    public List<DetailedListDoorWinHole> WindowsList = new List<DetailedListDoorWinHole>();
    /// <summary>
    /// 洞
    /// </summary>
    public List<DetailedListDoorWinHole> HolesList = new List<DetailedListDoorWinHole>();
}
/// <summary>
/// 地面
/// </summary>
public class DetailedListFloorData
{
    public string CategoryName { get; set; }
    public int ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
    public double Area { get; set; }
}
/// <summary>
/// 吊顶
/// </summary>
public class DetailedListCeilData
{
    public string CategoryName { get; set; }
    public int ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
    public double Area { get; set; }
}

/// <summary>
/// 门窗洞
/// </summary>
public class DetailedListDoorWinHole
{
    public string CategoryName { get; set; }
    /// <summary>
    /// ProductID is a string here, unlike the int ProductID of the wall, floor and ceiling entries.
    /// </summary>
    public string ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
    public double Up { get; set; }
    public double Down { get; set; }
    public double Left { get; set; }
    public double Right { get; set; }
}
