using System.Collections.Generic;

/// <summary>
/// One upgrade fee option with price, free render quota and promotions.
/// </summary>
public class GetUpgradeFeeConfsReponseData
{
    /// <summary>
    /// 标题
    /// </summary>
    public string Title { get; set; }


    /// <summary>
    /// 周期类别
    /// </summary>
    public int PeriodType { get; set; }


    /// <summary>
    /// 图片URL
    /// </summary>
    public string TitleImageUrl { get; set; }


    /// <summary>
    /// 免费渲染的额度
    /// </summary>
    public int FreeRenderAmount { get; set; }


    /// <summary>
    /// 收费金额
    /// </summary>
    public double FeeAmount { get; set; }


    /// <summary>
    /// 1筑家,2builderdsRoom
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 促销活动列表
    /// </summary>
    public List<GetUpgradeFeeConfsPromotions> Promotions { get; set; }

}
