/*
 * Ceiling partition record: GUID, product GUID and a point list created empty.
 */
using System.Collections.Generic;
    public class CeilingPartitionDto
{
    public string GUID { set; get; }
    public string productGUID { set; get; }
    public List<CeilingPartitionPointDto> CeilingPartitionPointList = new List<CeilingPartitionPointDto>();
}
