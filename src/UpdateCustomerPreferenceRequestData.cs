/// <summary>
/// Flags are sent as 0 or 1 ints, while the matching response returns bools.
/// </summary>
public class UpdateCustomerPreferenceRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 产品宣传画册是否启用房地产公司logo（0：不启用；1：启用）
    /// </summary>
    public int DisplayLogoOnBrochure { get; set; }


    /// <summary>
    /// 方案设计模式logo是否启用房地产公司logo（0：不启用；1：启用）  
    /// </summary>
    public int DisplayLogoOnDesign { get; set; }


    /// <summary>
    /// 报价单是否启用房地产公司logo（0：不启用；1：启用）
    /// </summary>
    public int DisplayLogoOnQuotation { get; set; }


    /// <summary>
    /// 报价单是否不显示价格（0：显示；1：不显示）
    /// </summary>
    public int dontDisplayProductPrice { get; set; }


    /// <summary>
    /// 设备类型: 1筑家 2builderdsRoom
    /// </summary>
    public int DeviceType { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }
}
