/// <summary>
/// Ranks one brand by name, with an integer order and a double recommendation score.
/// </summary>
public class BrandSequencesData
{
    public string Name { get; set; }


    public int Sequence { get; set; }


    /// <summary>
    /// 公司推荐度
    /// </summary>
    public double CompanySequence { get; set; }
}
