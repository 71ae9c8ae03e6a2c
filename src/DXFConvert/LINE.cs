namespace DXFConvert
{
    /// <summary>
    /// A LINE entity: layer (8), start point (10, 20) and end point (11, 21).
    /// </summary>
    public class LINE
    {
        public string C8;
        public double C10;
        public double C20;
        public double C11;
        public double C21;
    }
}
