/*
 * Response for reminder queries. Its defaultData-derived Result holds a total RecordCount, one
 * page of reminders, and a list of archived reminder IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetReminderReponseResultData : defaultData
{
    public GetReminderReponseData Result { get; set; }
}

public class GetReminderReponseData
{
    /// <summary>
    /// RecordCount is the total across all pages. Reminders holds only the current page, and
    /// ArchivedIDs is a separate list of int IDs.
    /// </summary>
    public int RecordCount { get; set; }
    public List<RemindersData> Reminders { get; set; }
    public List<int> ArchivedIDs { get; set; }
}

public class RemindersData
{
    public int ID { get; set; }//活动ID
    public string Title { get; set; }//活动标题
    /// <summary>
    /// The online date and the popup start and end dates are raw strings.
    /// </summary>
    public string OnLineDate { get; set; }//活动上线时间
    public bool IsPopup { get; set; }//弹出式活动标识
    public string PopupStartDate { get; set; }//活动弹框开始时间
    public string PopupEndDate { get; set; }//活动弹框结束时间
    public string Url { get; set; }//活动Url
    public bool HasRead { get; set; }//活动已经读过 用户是否已查看，true：已查看；false：未查看
}
