/// <summary>
/// Same settings as the update request, but flags arrive as bools.
/// </summary>
public class GetCustomerPreferenceResponseRessultData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 产品宣传画册是否启用房地产公司logo
    /// </summary>
    public bool DisplayLogoOnBrochure { get; set; }


    /// <summary>
    /// 方案设计模式logo是否启用房地产公司logo
    /// </summary>
    public bool DisplayLogoOnDesign { get; set; }


    /// <summary>
    /// 报价单是否启用房地产公司logo
    /// </summary>
    public bool DisplayLogoOnQuotation { get; set; }


    /// <summary>
    /// 报价单是否不显示价格
    /// </summary>
    public bool dontDisplayProductPrice { get; set; }


    /// <summary>
    /// 设备类型: 1筑家 2builderdsRoom
    /// </summary>
    public int DeviceType { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }
}
