/*
 * Models a drawing vertex with X, Y and Z coordinates and a Sequence number, registered in a
 * DataContext and identified by a GUID string. Walls refer to points by GUID, so the wall and
 * neighbour lookups scan DataContext.GetWalls for matching StartingPointGUID or EndingPointGUID
 * values. GetLastPoint and GetNextPoint then treat the found wall's room point list as a closed
 * loop. CreatePoint gives a point its GUID and context. WriteToXML and SetValuesFromSelfElement
 * write and read the coordinates as culture-invariant attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using System.Runtime.Serialization;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// 绘图点
    /// </summary>
    [DataContract(Namespace = "http://Gaia.example")]
    public class GaiaPoint:DrawingElement
    {
        #region Properties
        [DataMember]
        /// <summary>
        /// 原始图纸坐标
        /// </summary>
        public float X { get; private set; }

        [DataMember]
        /// <summary>
        /// 原始图纸坐标
        /// </summary>
        public float Y { get; private set; }

        [DataMember]
        /// <summary>
        /// 坐标图框中的Z
        /// </summary>
        public float Z { get; private set; }

        [DataMember]
        /// <summary>
        /// 顺序号
        /// </summary>
        public int Sequence { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// 更新绘制顺序
        /// </summary>
        /// <param name="sequence"></param>
        internal void UpdateSequence(int sequence)
        {
            Sequence = sequence;
        }

        /// <summary>
        /// 创建一个顶点
        /// </summary>
        /// <param name="dataContent"></param>
        /// <param name="pointF"></param>
        /// <returns></returns>
        internal static GaiaPoint CreatePoint(DataContext dataContent, Vector3 pointF)
        {
            // The point gets a fresh GUID and its context before AddPoint is called, so the
            // context receives a fully identified point.
            GaiaPoint returnObj = new GaiaPoint();
            returnObj.X = pointF.x;
            returnObj.Y = pointF.y;
            returnObj.Z = pointF.z;

            returnObj.GUID = Guid.NewGuid().ToString();
            returnObj.DataContext = dataContent;
            dataContent.AddPoint(returnObj);
            return returnObj;
        }

        /// <summary>
        /// 重新设置顶点坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        internal void ReSetPosition(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// 转成Vector3
        /// </summary>
        /// <returns></returns>
        public Vector3 ToVector3()
        {
            return new Vector3(X, Y, Z);
        }

        /// <summary>
        /// Converts through a Vector3 built from (X, Z), so the result's x is X and its y is Z,
        /// with Y dropped; for example, (3, 5, 7) gives (3, 7).
        /// </summary>
        public Vector2 ToVector2()
        {
            return new Vector3(X, Z);
        }
        /// <summary>
        /// 连接到该顶点的墙
        /// </summary>
        /// <returns></returns>
        public List<GaiaWall> GetWalls()
        {
            // Matches on either end, so a point shared by two walls returns both, in DataContext
            // order.
            List<GaiaWall> walls = this.DataContext.GetWalls();
            List<GaiaWall> returnWalls = new List<GaiaWall>();
            walls.ForEach(delegate(GaiaWall t)
            {
                if (t.StartingPointGUID == this.GUID || t.EndingPointGUID == this.GUID)
                {
                    returnWalls.Add(t);
                }
            });
            return returnWalls;
        }

        /// <summary>
        /// 起始点为当前点的墙
        /// </summary>
        /// <returns></returns>
        public GaiaWall GetStartPointWall()
        {
            List<GaiaWall> walls = this.DataContext.GetWalls();
            GaiaWall _returnWall = null;
            // ForEach does not stop at the first match, so when several walls start here the last
            // one in DataContext order is returned. Null is returned when none does.
            walls.ForEach(delegate(GaiaWall t)
            {
                if (t.StartingPointGUID == this.GUID)
                {
                    _returnWall = t;
                }
            });
            return _returnWall;
        }

        /// <summary>
        /// 结束点为当前点的墙
        /// </summary>
        /// <returns></returns>
        public GaiaWall GetEndPointWall()
        {
            List<GaiaWall> walls = this.DataContext.GetWalls();
            GaiaWall _returnWall = null;
            // Same scan as GetStartPointWall, but on EndingPointGUID: the last matching wall wins,
            // and the result is null when none matches.
            walls.ForEach(delegate(GaiaWall t)
            {
                if (t.EndingPointGUID == this.GUID)
                {
                    _returnWall = t;
                }
            });
            return _returnWall;
        }

        /// <summary>
        /// 获取上一个点
        /// </summary>
        /// <returns></returns>
        public GaiaPoint GetLastPoint()
        {
            GaiaPoint lastPont = null;
            List<GaiaWall> walls = this.DataContext.GetWalls();
            GaiaWall myWall = null;
            // Takes the last wall touching this point and uses its room's point list to find the
            // neighbour.
            walls.ForEach(delegate(GaiaWall t)
            {
                if (t.StartingPointGUID == this.GUID || t.EndingPointGUID == this.GUID)
                {
                    myWall = t;
                }
            });
            List<GaiaPoint> points = myWall.Room.GetPoints();
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].GUID == this.GUID)
                {
                    // The room's points form a closed loop, so the point before index 0 is the
                    // last one. With four points, index 0 gives points[3] and index 2 gives
                    // points[1]. Returns null if this point is not in that list.
                    if (i == 0)
                    {
                        lastPont = points[points.Count - 1];
                        break;
                    }
                    lastPont = points[i - 1];
                    break;
                }
            }
            return lastPont;
        }

        /// <summary>
        /// 获取下一个点
        /// </summary>
        /// <returns></returns>
        public GaiaPoint GetNextPoint()
        {
            GaiaPoint nextPoint = null;
            List<GaiaWall> walls = this.DataContext.GetWalls();
            GaiaWall myWall = null;
            walls.ForEach(delegate(GaiaWall t)
            {
                if (t.StartingPointGUID == this.GUID || t.EndingPointGUID == this.GUID)
                {
                    myWall = t;
                }
            });
            List<GaiaPoint> points = myWall.Room.GetPoints();
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].GUID == this.GUID)
                {
                    // Wraps the other way: with four points, index 3 gives points[0] and index 1
                    // gives points[2].
                    if (i == points.Count - 1)
                    {
                        nextPoint = points[0];
                        break;
                    }
                    nextPoint = points[i + 1];
                    break;
                }
            }
            return nextPoint;
        }

        /// <summary>
        /// Sets the same three coordinates as ReSetPosition, taking them from a Vector3.
        /// </summary>
        internal void MoveTo(Vector3 point)
        {
            X = point.x;
            Y = point.y;
            Z = point.z;
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public GaiaPoint Clone()
        {
            return this.Copy();
        }

        public Vector3 GetMMV3()
        {
            // GetCMV3 returns the stored coordinates unchanged, while this scales them by 10; for
            // example, (1.5, 0, 2) becomes (15, 0, 20).
            return ToVector3() * 10;
        }

        public Vector3 GetCMV3()
        {
            return ToVector3();
        }

        #region Xml

        /// <summary>
        /// 转成Xml
        /// </summary>
        /// <param name="document"></param>
        /// <param name="selfElement"></param>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            // Floats are written with the invariant culture so they read back the same under any
            // number format.
            selfElement.SetAttribute("X", X.ToString(CultureInfo.InvariantCulture));
            selfElement.SetAttribute("Y", Y.ToString(CultureInfo.InvariantCulture));
            selfElement.SetAttribute("Z", Z.ToString(CultureInfo.InvariantCulture));
            // Sequence is an integer and is written with default formatting.
            selfElement.SetAttribute("Sequence", Sequence.ToString());

            // The inherited single-argument overload writes the DrawingElement data onto the same
            // element, after the point's own attributes.
            WriteToXML(selfElement);
        }

        /// <summary>
        /// 从Xml赋值
        /// </summary>
        /// <param name="selfElement"></param>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            // The X, Y, Z and Sequence attributes must be present; these are the names WriteToXML
            // writes.
            X = ParseFloat(selfElement.Attribute("X").Value);
            Y = ParseFloat(selfElement.Attribute("Y").Value);
            Z = ParseFloat(selfElement.Attribute("Z").Value);

            Sequence = int.Parse(selfElement.Attribute("Sequence").Value);

            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        internal static float ParseFloat(string value)
        {
            float result;
            // The invariant parse is tried first to match what WriteToXML writes, and the current
            // culture is tried if it fails. For example, "1,5" fails the invariant parse but reads
            // as 1.5 under a culture with a comma decimal separator. If both fail, float.Parse
            // throws a FormatException.
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return float.Parse(value);
        }

        #endregion // Xml

        internal void Delete()
        {
            // The point is flagged as deleted before the context is told to remove it.
            IsDeleted = true;
            DataContext.DeletePoint(this);
        }
        #endregion // Methods
    }
}
