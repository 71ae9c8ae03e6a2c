using System.Collections.Generic;
using System.Globalization;

namespace DXFConvert
{
    /// <summary>
    /// The drawable entities of model space or of one block, by kind.
    /// </summary>
    public class DXFEntities
    {
        public List<LINE> Lines = new List<LINE>();
        public List<LWPOLYLINE> LwPolylines = new List<LWPOLYLINE>();
        public List<ARC> Arcs = new List<ARC>();
        public List<INSERT> Inserts = new List<INSERT>();

        /// <summary>
        /// Adds the entity of kind type read from its group code and value pairs; other kinds are
        /// skipped.
        /// </summary>
        internal void Add(string type, List<KeyValuePair<int, string>> g)
        {
            switch (type)
            {
                case "LINE":
                    Lines.Add(new LINE { C8 = Text(g, 8), C10 = Number(g, 10, 0), C20 = Number(g, 20, 0), C11 = Number(g, 11, 0), C21 = Number(g, 21, 0) });
                    break;
                case "ARC":
                    Arcs.Add(new ARC { C8 = Text(g, 8), C10 = Number(g, 10, 0), C20 = Number(g, 20, 0), C40 = Number(g, 40, 0), C50 = Number(g, 50, 0), C51 = Number(g, 51, 0) });
                    break;
                case "INSERT":
                    Inserts.Add(new INSERT { C2 = Text(g, 2), C8 = Text(g, 8), C10 = Number(g, 10, 0), C20 = Number(g, 20, 0), C41 = Number(g, 41, 1), C42 = Number(g, 42, 1), C50 = Number(g, 50, 0) });
                    break;
                case "LWPOLYLINE":
                    LWPOLYLINE polyline = new LWPOLYLINE { C8 = Text(g, 8), C70 = (int)Number(g, 70, 0) };
                    // Each vertex is a 10 (x) followed by its 20 (y).
                    foreach (KeyValuePair<int, string> pair in g)
                    {
                        if (pair.Key == 10)
                        {
                            polyline.P2D.Add(new DXFPoint { X = double.Parse(pair.Value, CultureInfo.InvariantCulture) });
                        }
                        else if (pair.Key == 20 && polyline.P2D.Count > 0)
                        {
                            polyline.P2D[polyline.P2D.Count - 1].Y = double.Parse(pair.Value, CultureInfo.InvariantCulture);
                        }
                    }
                    LwPolylines.Add(polyline);
                    break;
            }
        }

        /// <summary>
        /// The first value of group code, or "0" (the default layer) when absent.
        /// </summary>
        internal static string Text(List<KeyValuePair<int, string>> g, int code)
        {
            foreach (KeyValuePair<int, string> pair in g)
            {
                if (pair.Key == code)
                {
                    return pair.Value;
                }
            }
            return "0";
        }

        /// <summary>
        /// The first value of group code as a number, or fallback when absent.
        /// </summary>
        internal static double Number(List<KeyValuePair<int, string>> g, int code, double fallback)
        {
            foreach (KeyValuePair<int, string> pair in g)
            {
                if (pair.Key == code)
                {
                    return double.Parse(pair.Value, CultureInfo.InvariantCulture);
                }
            }
            return fallback;
        }
    }
}
