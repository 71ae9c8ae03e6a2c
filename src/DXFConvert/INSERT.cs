namespace DXFConvert
{
    /// <summary>
    /// An INSERT entity placing a block: block name (2), layer (8), insertion point (10, 20),
    /// x and y scale (41, 42) and rotation in degrees (50).
    /// </summary>
    public class INSERT
    {
        public string C2;
        public string C8;
        public double C10;
        public double C20;
        public double C41 = 1;
        public double C42 = 1;
        public double C50;
    }
}
