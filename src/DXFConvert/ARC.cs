namespace DXFConvert
{
    /// <summary>
    /// An ARC entity: layer (8), centre (10, 20), radius (40), and start and end angles in
    /// degrees, counter-clockwise (50, 51).
    /// </summary>
    public class ARC
    {
        public string C8;
        public double C10;
        public double C20;
        public double C40;
        public double C50;
        public double C51;
    }
}
