/// <summary>
/// 促销活动
/// </summary>
public class GetUpgradeFeeConfsPromotions
{
    /// <summary>
    /// 1筑家,2builderdsRoom
    /// </summary>
    public int DeviceType { get; set; }


    /// <summary>
    /// 是否和收费配置是相同的收费周期
    /// </summary>
    public bool IsSamePeriodAsFeeConf { get; set; }


    /// <summary>
    /// （如果PeriodType用会员，且非优惠活动，则支持自定义数天）
    /// </summary>
    public int? MemberShipCountDay { get; set; }
}
