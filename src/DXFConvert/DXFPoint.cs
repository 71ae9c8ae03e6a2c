namespace DXFConvert
{
    /// <summary>
    /// One vertex of a polyline, in drawing units (group codes 10 and 20).
    /// </summary>
    public class DXFPoint
    {
        public double X;
        public double Y;
    }
}
