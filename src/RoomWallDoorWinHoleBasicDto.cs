using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


/// <summary>
/// Shared base class for doors, windows and holes on a wall. Positions are measured along the wall
/// from its start point, and sizes are strings of three numbers joined by underscores.
/// </summary>
public class RoomWallDoorWinHoleBasicDto
{
    /// <summary>
    /// 数据库 int型
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// ulid
    /// </summary>
    public string gUID { get; set; }
    /// <summary>
    /// wallGUID 所属墙的MeshName 双向墙 尽量使 meshA 为主 
    /// </summary>
    public string wallGUID { get; set; }
    /// <summary>
    /// 窗、门、窗户等的名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 相对于门的起点 距离因为需要敲定门的俩边长度
    /// </summary>
    public double distanceFromStart { get; set; }
    /// <summary>
    /// 是否是盖亚生成的 系统生成的-打孔数据 在计算屏幕长度的时候多计算一半门的长度
    /// </summary>
    public bool isGaiaDefault { get; set; }
    /// <summary>
    /// 背面墙面ID
    /// </summary>
    public string backWallGUID { get; set; }
    /// <summary>
    /// 背面门到开始位置的距离，该距离和distanceFromStart计算不同
    /// </summary>
    public double backWallDistanceFromStart { get; set; }
    /// <summary>
    /// 目录大小 1200_80_1000
    /// </summary>
    public string originalSize { get; set; }
    /// <summary>
    /// 门、窗户等的额大小 1200_80_1000 小数点需要被保存到小数点后一位
    /// </summary>
    public string realSize { get; set; }
    /// <summary>
    /// 翻转状态【水平翻转】【垂直翻转】 one one
    /// </summary>
    public string FlipStatus { get; set; }
    /// <summary>
    /// 距离地板距离
    /// </summary>
    public double marginFloor { get; set; }
    /// <summary>
    /// 具体门或者窗户的guid 值
    /// </summary>
    public string doorProductID { get; set; }
    /// <summary>
    /// 在生成实材花模型的数据的时候需要存储一下【打孔产品的数据】 0 非实材花  需要存数据  1 实材花生成
    /// </summary>
    public int isMaterial { get; set; }
    /// <summary>
    /// =1 时删除
    /// </summary>
    public int DeleteStatus { get; set; }
    /// <summary>
    /// 是不是微端替换的数据
    /// </summary>
    public bool isMiniVersion { get; set; }

    /// <summary>
    /// 是否能透光 就算不显示模型 也隐藏 特效
    /// </summary>
    public bool RenderCanPassLight { get; set; }

    /// <summary>
    /// 微端 数据 
    /// </summary>
    public List<RoomProductMiniModelChangeMat> miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();

    /// <summary>
    /// Flag carried with the record. Nothing in these files reads it.
    /// </summary>
    public bool ShowMatSameAs { get; set; }
}
