/// <summary>
/// One price band whose bounds are nullable, so either end may be absent.
/// </summary>
public class PriceRangesChildData
{
    public int _CategoryID { get; set; }


    public string Description { get; set; }


    public double? FromPrice { get; set; }


    public double? ToPrice { get; set; }
}
