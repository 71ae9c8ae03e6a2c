    /// <summary>
    /// Partition point: GUID plus x and y coordinates as doubles.
    /// </summary>
    public class CeilingPartitionPointDto
{
    public string GUID { set; get; }
    public double x { set; get; }
    public double y { set; get; }


}
