    /// <summary>
    /// Image record with id, GUID, scale, angle and two name and download-link pairs, the second
    /// suffixed V2; it holds data only.
    /// </summary>
    public class HouseLayoutSolutionDiagramDto
    {
        public string id { get; set; }
        public string gUID { get; set; }
        public string facsimileImagename { get; set; }
        public double scale { get; set; }
        public double angle { get; set; }
        public string downLoadUrl { get; set; }
        public string facsimileImagenameV2 { get; set; }
        public string downLoadUrlV2 { get; set; }
    }
