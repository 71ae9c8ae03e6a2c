using System.Collections.Generic;

namespace DXFConvert
{
    /// <summary>
    /// A LWPOLYLINE entity: layer (8), flags (70, 1 = closed) and its vertices in order.
    /// </summary>
    public class LWPOLYLINE
    {
        public string C8;
        public int C70;
        public List<DXFPoint> P2D = new List<DXFPoint>();
    }
}
