/// <summary>
/// 公司颜色数据
/// </summary>
public class CompanyColorsData
{
    public int ID { get; set; }


    /// <summary>
    /// Colour value kept as hex text rather than numeric components, paired with ColorName.
    /// </summary>
    public string ColorHEX { get; set; }


    public string ColorName { get; set; }


    public int Sequence { get; set; }
}
