using UnityEngine;

/// <summary>
/// 客户详细数据
/// </summary>
public class ClientData {
    /// <summary>
    /// Unique key for the client record.
    /// </summary>
    public string GUID { get; set; } //  客户端唯一值
    public string Name { get; set; } // 客户姓名
    public string Category { get; set; } // 客户类型 老客户  潜在客户 
    public string HouseName { get; set; } // 项目名称
    public string HouseAddress { get; set; } // 项目地址
    /// <summary>
    /// Nullable; null means the area was not entered.
    /// </summary>
    public int? HouseAreaSquareMeter { get; set; } // 项目面积
    public string HouseType { get; set; } // 房型
    public string WeiXin { get; set; } // 微信号码
    public string PhoneNumber { get; set; } // 电话
    /// <summary>
    /// Kept as a string; its format is decided by the server.
    /// </summary>
    public string ReminderTime { get; set; } // 提醒时间
    public string ReminderContent { get; set; } // 提醒内容
    public string CreatedOn { get; set; } // 客户创建日期
    public string Country { get; set; } // 国家所在地
    public string Provience { get; set; } // 省份所在地
    public string City { get; set; } // 城市所在地
    public string ContactName { get; set; } // 客户联系人
}
