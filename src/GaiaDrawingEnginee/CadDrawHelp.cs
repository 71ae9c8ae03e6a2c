/*
 * Builds the outline drawn around a set of rooms. Each room polygon is offset by a fixed distance
 * and turned into closed edge lines. Edges where two offset polygons cross are cut at the crossing
 * points. Every line whose midpoint lies strictly inside any offset polygon is dropped, which
 * leaves the boundary of their union. GetPolygonFourPoints reduces that outline to the corners of
 * its axis-aligned bounding box. All tests work in the x-z plane and ignore y; crossing points and
 * midpoints created here get y = 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace GaiaDrawingEnginee
{
    public class CadDrawHelp
    {
        /// <summary>
        /// Room polygons read through GetV3Points on each GetCadLines call; the list reference is
        /// stored as given.
        /// </summary>
        public List<GaiaRoom> rooms { get; set; }
        /// <summary>
        /// Distance passed to KuozhanDuoBianXing for every room; whether it grows or shrinks a
        /// polygon depends on that polygon's vertex order.
        /// </summary>
        public int offset { get; set; }

        public CadDrawHelp(List<GaiaRoom> rooms, int offset)
        {
            this.rooms = rooms;
            this.offset = offset;
        }

        /// <summary>
        /// Rebuilds the outline from the current rooms and offset on every call. With a single room
        /// it returns just that room's offset edges, since both the crossing pass and the inside
        /// test need at least two polygons.
        /// </summary>
        public List<CadLine> GetCadLines()
        {
            // linepoints[i] is the offset polygon of rooms[i], in the same order.
            List<List<Vector3>> linepoints = new List<List<Vector3>>();
            foreach (GaiaRoom wall in rooms)
            {
                List<Vector3> lastpo = wall.GetV3Points();
                List<Vector3> newpoints = KuozhanDuoBianXing(lastpo);
                linepoints.Add(newpoints);
            }

            List<CadLine> cadLines = new List<CadLine>();

            // Each polygon gives one line per vertex, the last closing back to vertex 0, so a
            // 4-vertex polygon gives 4 lines.
            for (int i = 0; i < linepoints.Count(); i++)
            {
                List<Vector3> new_points = linepoints[i];
                for (int j = 0; j < new_points.Count(); j++)
                {
                    Vector3 axis_point = new_points[j];
                    Vector3 axis_point2 = new_points[j == new_points.Count() - 1 ? 0 : j + 1];
                    CadLine line = new CadLine();
                    line.startPoint = axis_point;
                    line.endPoint = axis_point2;
                    cadLines.Add(line);
                }
            }

            // Snapshot of the unsplit edges: the removal loop walks this copy while removing from
            // cadLines, and pieces added later are not in it.
            List<CadLine> temLines = new List<CadLine>();
            temLines.AddRange(cadLines);

            //检测多边形分离

            for (int i = 0; i < linepoints.Count(); i++)
            {
                List<Vector3> cur_point2D = linepoints[i];
                // Each unordered pair of polygons is compared once (j > i). crossPoints and
                // crossCadLines hold only the current pair's crossings and run in parallel:
                // crossCadLines[k] holds the two edges that meet at crossPoints[k].
                for (int j = (i + 1); j < linepoints.Count(); j++)
                {
                    List<Vector3> cur2_point2D = linepoints[j];
                    List<Vector3> crossPoints = new List<Vector3>();
                    List<List<CadLine>> crossCadLines = new List<List<CadLine>>();
                    if(linepoints.Count() > 1)
                    {
                        for (int k = 0; k < cur_point2D.Count(); k++)
                        {
                            int nextK = (k + 1) % cur_point2D.Count();

                            for (int m = 0; m < cur2_point2D.Count(); m++)
                            {
                                int nextM = (m + 1) % cur2_point2D.Count();

                                Vector3 crossPoint = GetCrossPoint2D(cur_point2D[k], cur_point2D[nextK], cur2_point2D[m], cur2_point2D[nextM]);

                                // GetCrossPoint2D returns a zero vector when there is no crossing,
                                // so the crossing is tested directly rather than by its coordinates.
                                if (IsRectCross(cur_point2D[k], cur_point2D[nextK], cur2_point2D[m], cur2_point2D[nextM]) && IsLineSegmentCross(cur_point2D[k], cur_point2D[nextK], cur2_point2D[m], cur2_point2D[nextM]))
                                {
                                    // Parallel or collinear edges can pass both tests, because
                                    // IsLineSegmentCross lets two zero cross products through, but
                                    // they have no single crossing, so a zero divisor skips them.
                                    if (GetCrossDivisor2D(cur_point2D[k], cur_point2D[nextK], cur2_point2D[m], cur2_point2D[nextM]) != 0)
                                    {
                                        // Only x and z are copied, so every crossing point has y =
                                        // 0.
                                        Vector3 crossP = new Vector3();
                                        crossP.x = crossPoint.x;
                                        crossP.z = crossPoint.z;

                                        crossPoints.Add(crossP);

                                        List<CadLine> crosscad = new List<CadLine>();
                                        CadLine l1 = new CadLine();
                                        l1.startPoint = cur_point2D[k];
                                        l1.endPoint = cur_point2D[nextK];

                                        CadLine l2 = new CadLine();
                                        l2.startPoint = cur2_point2D[m];
                                        l2.endPoint = cur2_point2D[nextM];
                                        crosscad.Add(l1);
                                        crosscad.Add(l2);
                                        crossCadLines.Add(crosscad);

                                        // A crossed edge is removed whole from cadLines, matched
                                        // on the x and z of its start and end in the same
                                        // direction; its pieces are added back in the loop below.
                                        for (int l = 0; l < temLines.Count(); l++)
                                        {
                                            CadLine temLine = temLines[l];
                                            if (temLine.startPoint.x == l1.startPoint.x && temLine.startPoint.z == l1.startPoint.z)
                                            {
                                                if (temLine.endPoint.x == l1.endPoint.x && temLine.endPoint.z == l1.endPoint.z)
                                                {
                                                    cadLines.Remove(temLine);
                                                }
                                            }
                                            if (temLine.startPoint.x == l2.startPoint.x && temLine.startPoint.z == l2.startPoint.z)
                                            {
                                                if (temLine.endPoint.x == l2.endPoint.x && temLine.endPoint.z == l2.endPoint.z)
                                                {
                                                    cadLines.Remove(temLine);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Each crossed edge is rebuilt from its crossings. The piece from a
                        // crossing to the next crossing further along the edge, or else to the
                        // edge end, is added every time. The piece from the edge start is added
                        // only at the crossing nearest the start. Example: edge (0,0)-(10,0)
                        // crossed at (3,0) and (7,0) gives (3,0)-(7,0) and (0,0)-(3,0) from the
                        // first crossing and (7,0)-(10,0) from the second, with no piece repeated.
                        for (int k = 0; k < crossPoints.Count(); k++)
                        {
                            Vector3 crossP = crossPoints[k];
                            List<CadLine> cadlist = crossCadLines[k];
                            foreach (CadLine line in cadlist)
                            {
                                Vector3 nextP;
                                CadLine l1 = new CadLine();
                                l1.startPoint = line.startPoint;
                                l1.endPoint = crossP;
                                CadLine l2 = new CadLine();
                                l2.startPoint = crossP;
                                l2.endPoint = TryGetNeighbourCross(line, crossP, 1f, crossPoints, crossCadLines, out nextP) ? nextP : line.endPoint;
                                if (!TryGetNeighbourCross(line, crossP, -1f, crossPoints, crossCadLines, out nextP))
                                    cadLines.Add(l1);
                                cadLines.Add(l2);
                            }
                        }
                    }
                }
            }

            //检测个每个边是否在多边形内部
            if (linepoints.Count() > 1)
            {
                // The inside test walks a copy, so removing from cadLines does not shift the
                // indices being walked.
                List<CadLine> check_temLines = new List<CadLine>();
                check_temLines.AddRange(cadLines);

                for (int i = 0; i < check_temLines.Count(); i++)
                {
                    CadLine temLine = check_temLines[i];
                    Vector3 tempoint = GetPointCenter(temLine.startPoint, temLine.endPoint);

                    for (int j = 0; j < linepoints.Count(); j++)
                    {
                        // A line is dropped when its midpoint is strictly inside any offset
                        // polygon. A midpoint on a polygon's boundary counts as outside, so no
                        // line is dropped by the polygon it lies on.
                        if (Point2DIsInRectTest(linepoints[j], tempoint))
                        {
                            cadLines.Remove(temLine);
                        }
                    }
                }
            }

            return cadLines;
        }

        /// <summary>
        /// Collects the start point of each outline line and returns the corners of their bounding
        /// box. An empty outline yields four points at the origin, since FirstOrDefault then gives
        /// a zero vector.
        /// </summary>
        public List<Vector3> GetPolygonFourPoints()
        {
            List<CadLine> line = GetCadLines();

            List<Vector3> points = new List<Vector3>();
            for (int i = 0; i < line.Count(); i++)
            {
                CadLine temLine = line[i];
                points.Add(temLine.startPoint);
            }

            return ReturnFourPoint2D(points);
        }

        /// <summary>
        /// Midpoint in x and z only, with y left at zero; for example, x,z (0,0) and (4,2) give
        /// (2,1).
        /// </summary>
        public static Vector3 GetPointCenter(Vector3 point1, Vector3 point2)
        {
            return new Vector3() { x = ((point1.x + point2.x) / 2.0f), z = ((point1.z + point2.z) / 2.0f) };
        }


        /// <summary>
        /// 判断某个点是否在某个多边形内
        /// </summary>
        /// <param name="Point2Ds">多边形的各个定点</param>
        ///<param name="pt">所判断的点，即鼠标点击点</param>
        public static bool Point2DIsInRectTest(List<Vector3> Point2Ds, Vector3 pt)
        {
            float X = pt.x; //鼠标点击点的x值
            float Y = pt.z;//鼠标点击点的y值
            double result = 0;//度数
            int j = 0;//用于循环
            //多边形描述的点的数组
            int Point2DsCount = Point2Ds.Count(); //顶点数
            // The walk starts with the closing edge from the last vertex to the first; after that,
            // endPoint trails j by one vertex.
            int endPoint = Point2DsCount - 1;

            while (j < Point2DsCount)
            {
                float tempX = Point2Ds[j].x;//多边形某点的X值
                float tempY = Point2Ds[j].z;//多边形某点的Y值
                float lastX = Point2Ds[endPoint].x;//多边形某点的X值
                float lastY = Point2Ds[endPoint].z;//多边形某点的Y值

                // A point on an edge returns false, so boundary points count as outside. On an
                // edge means within the edge's x and z range and exactly collinear with it.
                if (((tempX - X) * (X - lastX) >= 0) && ((tempY - Y) * (Y - lastY) >= 0) && ((X - tempX) * (lastY - tempY) == ((Y - tempY) * (lastX - tempX))))
                {
                    return false;
                }
                // Each step adds the signed angle the edge sweeps as seen from the point, brought
                // into (-π, π). The sum is about ±2π inside and about 0 outside. Example: for
                // square (0,0),(2,0),(2,2),(0,2) and point (1,1), each edge adds π/2, the total is
                // 2π, and result/π rounds to 2, so the point is in.
                double temavg = System.Math.Atan2(tempY - Y, tempX - X);
                double lastavg = System.Math.Atan2(lastY - Y, lastX - X);
                double newresult = temavg - lastavg;
                if (newresult >= System.Math.PI)
                {
                    newresult -= System.Math.PI * 2.0;
                }
                else if (newresult <= -System.Math.PI)
                {
                    newresult = newresult + System.Math.PI * 2.0;
                }
                result += newresult;
                endPoint = j;
                j++;
            }


            // An empty polygon leaves result at 0 and so counts as outside.
            string inout = (System.Math.Round(result / System.Math.PI) == 0) ? "out" : "in";//0表示在多边形外，1表示在多边形内
            if (inout == "out")
            {
                return false;
            }
            return true;
        }

        #region 计算多边形的四个定点
        /// <summary>
        /// Sorts the given list in place, first by x and then by z, to read the extremes, so the
        /// caller's list is left ordered by z. Corners come back as (minX,maxY), (maxX,maxY),
        /// (maxX,minY), (minX,minY), walking the box edge to edge. Example: x,z points (1,5),
        /// (4,2), (3,7) give (1,7), (4,7), (4,2), (1,2).
        /// </summary>
        public List<Vector3> ReturnFourPoint2D(List<Vector3> lastPoint2Ds)
        {
            List<Vector3> Point4Ds = new List<Vector3>();

            lastPoint2Ds.Sort(new Point2DxComparer());
            float minX = lastPoint2Ds.FirstOrDefault().x;
            float maxX = lastPoint2Ds.LastOrDefault().x;

            lastPoint2Ds.Sort(new Point2DyComparer());
            float minY = lastPoint2Ds.FirstOrDefault().z;
            float maxY = lastPoint2Ds.LastOrDefault().z;


            #region 四个重要点
            Vector3 pointX1 = new Vector3();
            pointX1.x = minX;
            pointX1.z = maxY;


            Vector3 pointX2 = new Vector3();
            pointX2.x = maxX;
            pointX2.z = maxY;

            Vector3 pointX3 = new Vector3();
            pointX3.x = minX;
            pointX3.z = minY;

            Vector3 pointX4 = new Vector3();
            pointX4.x = maxX;
            pointX4.z = minY;
            #endregion

            Point4Ds.Add(pointX1);
            Point4Ds.Add(pointX2);
            Point4Ds.Add(pointX4);
            Point4Ds.Add(pointX3);


            return Point4Ds;
        }

        /// <summary>
        /// Orders by x only; List.Sort is unstable, so equal x values keep no defined order.
        /// </summary>
        public class Point2DxComparer : IComparer<Vector3>
        {
            public int Compare(Vector3 p1, Vector3 p2)
            {
                return p1.x.CompareTo(p2.x);
            }
        }

        /// <summary>
        /// Orders by z rather than y, because the class treats z as the second plan coordinate.
        /// </summary>
        public class Point2DyComparer : IComparer<Vector3>
        {
            public int Compare(Vector3 p1, Vector3 p2)
            {
                return p1.z.CompareTo(p2.z);
            }
        }


        #endregion

        //判断两条线段是否相交
        #region 线段相交逻辑

        //矩形判断清场，即两条线段最小矩形范围，以判断两线段是否相交  
        public static bool IsRectCross(Vector3 p1, Vector3 p2, Vector3 q1, Vector3 q2)
        {
            // Inclusive overlap of the two segments' bounding boxes in x and z. Touching boxes
            // count as overlapping, and a true result alone does not mean the segments cross.
            return (System.Math.Min(p1.x, p2.x) <= System.Math.Max(q1.x, q2.x) &&
                System.Math.Min(q1.x, q2.x) <= System.Math.Max(p1.x, p2.x) &&
                System.Math.Min(p1.z, p2.z) <= System.Math.Max(q1.z, q2.z) &&
             System.Math.Min(q1.z, q2.z) <= System.Math.Max(p1.z, p2.z));
        }

        //叉乘判断，线段的端点q1，q2相对线段[p1, p2]。正常情况应该两个端点位于线段的两端。  
        public static bool IsLineSegmentCross(Vector3 pFirst1, Vector3 pFirst2, Vector3 pSecond1, Vector3 pSecond2)
        {
            // Each pair holds the cross products that place the other segment's two endpoints
            // relative to one segment's line. (line1 ^ line2) >= 0 means the signs match (both
            // non-negative or both negative), so there is no crossing. Two zeros mean collinear,
            // and that case passes on. The products are truncated to long first, so values between
            // -1 and 1 become zero. Example: (0,0)-(2,2) against (0,2)-(2,0) gives -4 and 4, then
            // 4 and -4, so the result is true.
            long line1, line2;
            line1 = (long)(pFirst1.x * (pSecond1.z - pFirst2.z) + pFirst2.x * (pFirst1.z - pSecond1.z) + pSecond1.x * (pFirst2.z - pFirst1.z));
            line2 = (long)(pFirst1.x * (pSecond2.z - pFirst2.z) + pFirst2.x * (pFirst1.z - pSecond2.z) + pSecond2.x * (pFirst2.z - pFirst1.z));
            if ((line1 ^ line2) >= 0 && !(line1 == 0 && line2 == 0))
                return false;
            line1 = (long)(pSecond1.x * (pFirst1.z - pSecond2.z) + pSecond2.x * (pSecond1.z - pFirst1.z) + pFirst1.x * (pSecond2.z - pSecond1.z));
            line2 = (long)(pSecond1.x * (pFirst2.z - pSecond2.z) + pSecond2.x * (pSecond1.z - pFirst2.z) + pFirst2.x * (pSecond2.z - pSecond1.z));
            if ((line1 ^ line2) >= 0 && !(line1 == 0 && line2 == 0))
                return false;
            return true;
        }


        /// <summary>
        /// Returns a zero vector when the segments don't cross or are parallel.
        /// </summary>
        public static Vector3 GetCrossPoint2D(Vector3 p1, Vector3 p2, Vector3 q1, Vector3 q2)
        {
            Vector3 point = new Vector3();
            if (IsRectCross(p1, p2, q1, q2))
            {
                if (IsLineSegmentCross(p1, p2, q1, q2))
                {

                    // The two divisors are negatives of each other, so they are zero together, and
                    // checking the second covers both. Float division by zero yields infinity or
                    // NaN instead of throwing, and that result is discarded. Example: (0,0)-(2,2)
                    // and (0,2)-(2,0) give divisors -8 and 8 and numerators -8 and 8, so the
                    // crossing is (1,1).
                    float divisor = (q2.x - q1.x) * (p1.z - p2.z) - (p2.x - p1.x) * (q1.z - q2.z);
                    float xx = ((p1.z - q1.z) * (p2.x - p1.x) * (q2.x - q1.x) + q1.x * (q2.z - q1.z) * (p2.x - p1.x) - p1.x * (p2.z - p1.z) * (q2.x - q1.x)) / divisor;
                    divisor = (p1.x - p2.x) * (q2.z - q1.z) - (p2.z - p1.z) * (q1.x - q2.x);
                    float yy = (p2.z * (p1.x - p2.x) * (q2.z - q1.z) + (q2.x - p2.x) * (q2.z - q1.z) * (p1.z - p2.z) - q2.z * (q1.x - q2.x) * (p2.z - p1.z)) / divisor;

                    if (divisor != 0)
                    {
                        point = new Vector3();
                        point.x = xx;
                        point.z = yy;
                    }
                }
            }
            return point;
        }
        #endregion



        /// <summary>
        /// Each vertex moves along the difference of its outgoing and incoming unit edge
        /// directions, scaled by offset over their cross product. This puts the new vertex at
        /// distance offset from both neighbouring edge lines. The side follows the vertex order:
        /// with (0,0),(10,0),(10,10),(0,10) and offset 1, corner (10,0) becomes (9,1); with the
        /// order reversed it becomes (11,-1).
        /// </summary>
        public List<Vector3> KuozhanDuoBianXing(List<Vector3> lastPoint2Ds)
        {
            List<Vector3> newPoint2Ds = new List<Vector3>();
   
            List<Vector3> Vlin = new List<Vector3>();
            List<Vector3> Vlin_ = new List<Vector3>();

            //向量
            // Consecutive repeated points (including a last point equal to the first) are dropped
            // so that no edge has zero length.
            int rawCount = lastPoint2Ds.Count();
            // Where runs to completion inside ToList before the reassignment, so the lambda
            // indexes the original list.
            lastPoint2Ds = lastPoint2Ds.Where((p, n) => p.x != lastPoint2Ds[(n + rawCount - 1) % rawCount].x || p.z != lastPoint2Ds[(n + rawCount - 1) % rawCount].z).ToList();
            int count = lastPoint2Ds.Count();
            for (int i = 0; i < count; i++)
            {
                // Vlin[i] is the edge from vertex i to vertex i+1, with the last edge wrapping
                // back to vertex 0.
                Vlin.Add(lastPoint2Ds[i == (lastPoint2Ds.Count() - 1) ? 0 : (i + 1)] - lastPoint2Ds[i]);
            }

            //单位化
            for (int i = 0; i < Vlin.Count(); i++)
            {
                float sq = (float)System.Math.Sqrt(Vlin[i].x * Vlin[i].x + Vlin[i].z * Vlin[i].z);
                // Zero-length edges would be skipped here; repeated points were dropped above, so
                // Vlin_ keeps the same length as count.
                if (sq != 0)
                {
                    sq = 1.0f / sq;
                    Vector3 sq_add = Vlin[i] * sq;
                    Vlin_.Add(sq_add);
                }
            }

        
            float d = offset;
            for (int i = 0; i < count; i++)
            {
                int _i = i == 0 ? (count - 1) : (i - 1);
                int __i = i;
                // mix is the sine of the turn at vertex i, the cross product of the incoming and
                // outgoing unit edges.
                float mix = xlJi(Vlin_[_i], Vlin_[__i]);

                // A vertex with no turn, going straight through or reversing, gives mix 0 and is
                // left out, so the result can have fewer vertices than the input.
                if (mix != 0)
                {
                    float l = d / mix;
                    Vector3 add = (Vlin_[__i] - Vlin_[_i]);
                    Vector3 newxy = (lastPoint2Ds[i] + add * l);

                    newPoint2Ds.Add(newxy);

                    // Writes each new vertex to the console output.
                    Console.WriteLine("newxx==" + newxy.x.ToString() + "--newy==" + newxy.z.ToString());
                }
            }

            return newPoint2Ds;
        }

        /// <summary>
        /// Cross product in the x-z plane. It is zero for parallel vectors and positive when b
        /// turns from a toward the z axis; for example, a=(1,0,0) and b=(0,0,1) give 1.
        /// </summary>
        public static float xlJi(Vector3 a, Vector3 b)
        {
            return a.x * b.z - a.z * b.x;
        }

        // Same divisor that GetCrossPoint2D checks; zero means the segments are parallel.
        private static float GetCrossDivisor2D(Vector3 p1, Vector3 p2, Vector3 q1, Vector3 q2)
        {
            return (p1.x - p2.x) * (q2.z - q1.z) - (p2.z - p1.z) * (q1.x - q2.x);
        }

        // Nearest other crossing on the same edge beyond from; sign 1 looks towards endPoint, -1 towards startPoint.
        private static bool TryGetNeighbourCross(CadLine line, Vector3 from, float sign, List<Vector3> crossPoints, List<List<CadLine>> crossCadLines, out Vector3 neighbour)
        {
            // Positions along the edge are compared as dot products with the unnormalised edge
            // direction, which keeps their order without a square root; t0 is that position for
            // from.
            Vector3 dir = line.endPoint - line.startPoint;
            float t0 = (from.x - line.startPoint.x) * dir.x + (from.z - line.startPoint.z) * dir.z;
            float best = float.MaxValue;
            neighbour = from;
            for (int n = 0; n < crossPoints.Count(); n++)
            {
                foreach (CadLine other in crossCadLines[n])
                {
                    // Only crossings recorded on this exact edge count, matched on the x and z of
                    // both endpoints. From itself gives dt = 0 and is skipped by dt > 0.
                    if (other.startPoint.x == line.startPoint.x && other.startPoint.z == line.startPoint.z && other.endPoint.x == line.endPoint.x && other.endPoint.z == line.endPoint.z)
                    {
                        float dt = sign * ((crossPoints[n].x - line.startPoint.x) * dir.x + (crossPoints[n].z - line.startPoint.z) * dir.z - t0);
                        if (dt > 0 && dt < best)
                        {
                            best = dt;
                            neighbour = crossPoints[n];
                        }
                    }
                }
            }
            // With no such crossing it returns false, and neighbour stays equal to from.
            return best != float.MaxValue;
        }

        

    }


}
