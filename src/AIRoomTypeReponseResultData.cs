/*
 * Response shape that adds a Result list of AIRoomTypeReponseListData entries to the inherited
 * defaultAddData fields.
 */
using System.Collections.Generic;

/// <summary>
/// 获取当前空间的空间类型名
/// </summary>
public class AIRoomTypeReponseResultData : defaultAddData
{
    public List<AIRoomTypeReponseListData> Result { get; set; }

}
