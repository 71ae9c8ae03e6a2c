/// <summary>
/// 标尺数据
/// </summary>
public class BiaoChi
{
    /// <summary>
    /// Holds only GUID strings: two objects, a wall and two BiaoChi entries; nothing here checks
    /// they match.
    /// </summary>
    public string OBJ1GUID { get; set; }
    public string OBJ2GUID { get; set; }
    public string WallGUID { get; set; }
    public string BiaoChiGUID1 { get; set; }
    public string BiaoChiGUID2 { get; set; }

}
