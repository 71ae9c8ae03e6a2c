/// <summary>
/// 设置提醒已读请求数据
/// </summary>
public class ReadReminderRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 提醒ID
    /// </summary>
    public int ReminderID { get; set; }
}
