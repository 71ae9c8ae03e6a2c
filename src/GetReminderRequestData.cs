/*
 * Request body for fetching reminders. It filters by popup-only and archived-ID flags, and is
 * paged by PageSize and PageIndex for one device type.
 */
using UnityEngine;

public class GetReminderRequestData 
{
    public int CustomerID { get; set; }             //客户ID
    public bool IsOnlyPopup { get; set; }           //是否需要上限弹出的提醒
    public bool IsAllArchivedIDsRequired { get; set; }      //是否需要返回当前所有归档提醒id集合
    public int PageSize { get; set; }               //每页显示数据
    public int PageIndex { get; set; }              //当前页
    public int DeviceType { get; set; }             //发送设备类型
}
