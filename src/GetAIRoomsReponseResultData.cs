using UnityEngine;
using System.Collections.Generic;

public class GetAIRoomsReponseResultData : defaultData
{
    public AIRoomsReponseData Result { get; set; }
}

public class AIRoomsReponseData
{
    /// <summary>
    /// 房间数量
    /// </summary>
    public int RecordCount { get; set; }
    /// <summary>
    /// 房间列表
    /// </summary>
    public List<AIRoomsData> Rooms { get; set; }
}

/// <summary>
/// AI room template with its scene files.
/// </summary>
public class AIRoomsData
{
    /// <summary>
    /// 空间风格
    /// </summary>
    public int StyleID { get; set; }
    /// <summary>
    /// 空间类型ID； 1: 客厅； 2：卧室；　3：厨房；　４：儿童房
    /// </summary>
    public int RoomType { get; set; }
    /// <summary>
    /// 产品ＩＤ数组
    /// </summary>
    public List<string> ProductIDs { get; set; }
    /// <summary>
    /// 场景ＧＵＩＤ
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 场景Json文件七牛地址
    /// </summary>
    public string JsonFilePath { get; set; }
    /// <summary>
    /// 场景图片七牛地址
    /// </summary>
    public string ImageFilePath { get; set; }
    /// <summary>
    /// 场景小图七牛地址
    /// </summary>
    public string SmallImageFilePath { get; set; }

    /// <summary>
    /// 方案Json文件地址
    /// </summary>
    public string SolutionJsonUrl { get; set; }
}
