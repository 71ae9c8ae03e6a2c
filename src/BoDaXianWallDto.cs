    /// <summary>
    /// Wall segment tying a begin and an end point by GUID, with parent GUID and delete status.
    /// </summary>
    public class BoDaXianWallDto
    {
        public string GUID { get; set; }
        public string BeginPointGUID { get; set; }
        public string EndPointGUID { get; set; }
        public string ParentGUID { get; set; }
        public int DeleteStatus { get; set; }
    }
