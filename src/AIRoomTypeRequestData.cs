/// <summary>
/// 获取当前空间的空间类型名
/// </summary>
public class AIRoomTypeRequestData
{
    /// <summary>
    /// Property is spelled CutomerID; renaming it changes the serialized name.
    /// </summary>
    public int CutomerID { get; set; }

}
