/// <summary>
/// 当前空间的空间类型名
/// </summary>
public class AIRoomTypeReponseListData
{
    /// <summary>
    /// Text shown for the RoomType number; one entry of AIRoomTypeReponseResultData.Result.
    /// </summary>
    public int RoomType { get; set; }


    public string Description { get; set; }
}
