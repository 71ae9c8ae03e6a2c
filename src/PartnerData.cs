/// <summary>
/// Partner project code with text descriptions of its type and level.
/// </summary>
public class PartnerData
{
    public string ProjectCode { get; set; }


    public string TypeDescription { get; set; }


    public string LevelDescription { get; set; }
}
