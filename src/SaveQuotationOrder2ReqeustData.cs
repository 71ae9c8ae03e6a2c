using System;

/// <summary>
/// 保存方案报价单请求数据
/// </summary>
public class SaveQuotationOrder2ReqeustData : QuotationBasicData
{
    /// <summary>
    /// 版本号
    /// </summary>
    public int Version { get; set; }


    /// <summary>
    /// 云盘封面图片URL
    /// </summary>
    public string CoverImageKey { get; set; }


    /// <summary>
    ///（可选：默认0未知）是否正在提交财务审核
    /// </summary>
    public bool IsSendingFinanceAuditing { get; set; }
}
