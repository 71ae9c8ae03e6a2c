/*
 * Models one wall of a room as a segment between two points that are stored by GUID and looked up
 * lazily through the shared DataContext. That context also holds the room, wall marks and
 * double-face attachments the wall is linked to. A wall is created by CreateWall, which registers
 * it with the start point's context, and is placed in a room with AddToRoom. Delete detaches or
 * deletes its double-face attachments, then leaves the room and unregisters from the context.
 * SetDistance changes the wall's length by moving its ending point, and the neighbour, ordering
 * and collinearity helpers walk from the wall's own points to adjacent walls. WriteToXML and
 * SetValuesFromSelfElement are paired, with arc points kept as child elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// Point and room references exist twice: as the serialized GUID string and as a private cache
    /// filled on first access. Any code that changes a GUID must also clear the matching cache, as
    /// ChangeWallStartingPoint, ChangeWallEndingPoint, AddToRoom and RemoveFromRoom do.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaWall : DrawingElement
    {
        /// <summary>
        /// 起始点GUID
        /// </summary>
        [DataMember]
        public string StartingPointGUID { get; private set; }
        /// <summary>
        /// 起始点
        /// </summary>
        public GaiaPoint StartingPoint
        {
            get
            {
                // Looks up the point only when the cache is empty and a GUID exists. A null result
                // from GetPoint is not cached, so the lookup repeats on every read until it
                // succeeds; with no GUID the property returns null.
                if (_startingPoint == null && !string.IsNullOrEmpty(StartingPointGUID))
                    _startingPoint = DataContext.GetPoint(StartingPointGUID);

                return _startingPoint;
            }
        }
        private GaiaPoint _startingPoint = null;
        /// <summary>
        /// 结束点GUID
        /// </summary>
        [DataMember]
        internal string EndingPointGUID { get; private set; }
        /// <summary>
        /// 结束点
        /// </summary>
        public GaiaPoint EndingPoint
        {
            get
            {
                // Same lazy lookup as StartingPoint, keyed by EndingPointGUID;
                // ChangeWallEndingPoint clears _endingPoint so the next read picks up the new
                // point.
                if (_endingPoint == null && !string.IsNullOrEmpty(EndingPointGUID))
                    _endingPoint = DataContext.GetPoint(EndingPointGUID);

                return _endingPoint;
            }
        }
        private GaiaPoint _endingPoint = null;
        /// <summary>
        /// 该墙所在RoomGUID
        /// </summary>
        [DataMember]
        internal string RoomGUID { get; private set; }
        /// <summary>
        /// 该墙所在的Room
        /// </summary>
        public GaiaRoom Room
        {
            get
            {
                // Stays null while RoomGUID is empty, that is before AddToRoom or after
                // RemoveFromRoom.
                if (_Room == null && !string.IsNullOrEmpty(RoomGUID))
                    _Room = DataContext.GetRoom(RoomGUID);
                return _Room;
            }
        }
        private GaiaRoom _Room = null;
        /// <summary>
        /// Holds the last distance passed to SetDistance or GetNewVector3ByDistance; it is null
        /// until one of them runs, is written as an empty attribute and is read back as null.
        /// </summary>
        [DataMember]
        internal int? MeasureDistance { get; private set; }
        /// <summary>
        /// 是否设置过墙的长度。
        /// </summary>
        [DataMember]
        public bool isSetted { get; private set; }
        /// <summary>
        /// 用来手动设置墙体长度的值表示
        /// </summary>
        [DataMember]
        public int displayDistance { get; private set; }
        /// <summary>
        /// 关联左右两边的墙柱
        /// </summary>
        [DataMember]
        public string lengthRelationWallColumnGUID { get; private set; }
        /// <summary>
        /// 关联前后两边的墙柱
        /// </summary>
        [DataMember]
        public string widthRelationWallColumnGUID { get; private set; }
        /// <summary>
        /// 是否是弧形墙
        /// </summary>
        [DataMember]
        public bool isArcWall { get; private set; }
        /// <summary>
        /// 弧形墙弧度方向1表示向D空间外1表示向空间内
        /// </summary>
        [DataMember]
        public int arcOrientation { get; private set; }
        /// <summary>
        /// 弧形墙弧度大小
        /// </summary>
        [DataMember]
        public int arcDepth { get; private set; }
        /// <summary>
        /// 弧形墙上的点的集合获取点时必须修改xy轴
        /// </summary>
        [DataMember]
        public List<Vector3> arcPoints { get; private set; }


        public List<Vector3> unityArcPoints { get; private set; }
        /// <summary>
        /// 创建弧形墙上的的点的集合
        /// </summary>
        /// <param name="points"></param>
        public void createArcPoint(List<Vector3> points)
        {
            // Keeps the caller's points unchanged in unityArcPoints and builds arcPoints with y
            // and z swapped, so (1, 2, 3) becomes (1, 3, 2). Both lists are replaced rather than
            // appended to, and only arcPoints is serialized.
            unityArcPoints = new List<Vector3>(points);
            arcPoints = new List<Vector3>();
            foreach (Vector3 point in unityArcPoints)
            {
                Vector3 tempPoint = new Vector3(point.x, point.z, point.y);
                arcPoints.Add(tempPoint);
            }
        }


        /// <summary>
        /// 用来判定该墙是否属于墙柱的一部分
        /// </summary>
        public bool isWallColumnWidthRelationWall
        {
            get
            {
                // Counts the GUID as set only when it is longer than five characters, so the empty
                // string assigned by CreateWall and setMyLengthRelationWallColumn reads as false.
                if (widthRelationWallColumnGUID != null && widthRelationWallColumnGUID.Length > 5)
                {
                    return true;
                }
                return false;
            }
        }



        /// <summary>
        /// 人工设置墙体长度
        /// </summary>
        /// <param name="displayDistance"></param>
        /// <param name="isUserSet"></param>
        public void setWallDisplayDistance(int displayDistance, bool isUserSet)
        {
            // A call with isUserSet false changes nothing. setWallDisplayDistanceToFalse is the
            // only way to clear isSetted, and it leaves displayDistance as it was.
            if (isUserSet == true)
            {
                isSetted = true;
                this.displayDistance = displayDistance;
            }
        }


        internal void setWallDisplayDistanceToFalse() {

            isSetted = false;
        }

        #region Public Method
        /// <summary>
        /// 根据起始点和结束结束创建一个墙
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        internal static GaiaWall CreateWall(GaiaPoint from, GaiaPoint to)
        {
            // Both points are expected to share a DataContext, because the wall takes from's
            // context and registers there. The new wall has no RoomGUID, so AddToRoom must run
            // before Delete or RemoveFromRoom, which throw otherwise.
            GaiaWall newWall = new GaiaWall();
            newWall.StartingPointGUID = from.GUID;
            newWall.EndingPointGUID = to.GUID;
            newWall.GUID = System.Guid.NewGuid().ToString();
            newWall.DataContext = from.DataContext;
            newWall.isSetted = false;
            newWall.displayDistance = 0;
            newWall.lengthRelationWallColumnGUID = "";
            newWall.widthRelationWallColumnGUID = "";

            from.DataContext.AddWall(newWall);
            return newWall;
        }

        /// <summary>
        /// 为墙体创弧形属性
        /// </summary>
        /// <param name="myArcDepth"></param>
        /// <param name="myArcOrientation"></param>
        internal void setMyArcWall(int myArcDepth, int myArcOrientation) {

            // Marks the wall as arced and stores depth and orientation; arcPoints is not built
            // here and must be supplied through createArcPoint.
            isArcWall = true;
            updateMyArcWall(myArcDepth, myArcOrientation);
        }

        /// <summary>
        /// 更新弧形墙信息
        /// </summary>
        /// <param name="myArcDepth"></param>
        /// <param name="myArcOrientation"></param>
        internal void updateMyArcWall(int myArcDepth, int myArcOrientation) {

            // Integer division truncates, so 257 becomes 25 and 9 becomes 0. The divided value is
            // what gets serialized, and loading reads it back directly without dividing again.
            arcDepth = myArcDepth / 10;
            arcOrientation = myArcOrientation;
        }

        /// <summary>
        /// 修改墙体起始点(起始点也对应墙体)
        /// </summary>
        /// <param name="sp"></param>
        public void ChangeWallStartingPoint(GaiaPoint sp)
        {
            // Clearing the cache forces StartingPoint to look up the new GUID on its next read;
            // without this the old point would keep being returned.
            this.StartingPointGUID = sp.GUID;
            this._startingPoint = null;
        }

        /// <summary>
        /// 修改墙体结尾点(结尾点也对应墙体)
        /// </summary>
        /// <param name="ep"></param>
        public void ChangeWallEndingPoint(GaiaPoint ep)
        {
            EndingPointGUID = ep.GUID;
            _endingPoint = null;
        }
        /// <summary>
        /// 返回墙体长度(实际长度)
        /// </summary>
        /// <returns></returns>
        public float GetWallRealDistance() {

            // Throws NullReferenceException when either point cannot be resolved. The result is
            // the straight distance between the endpoints, so for an arc wall it is the chord.
            Vector3 p1 = this.StartingPoint.ToVector3();
            Vector3 p2 = this.EndingPoint.ToVector3();

            return Vector3.Distance(p1,p2);
        }

        /// <summary>
        /// 获取该墙体的相邻前一个墙体(根据墙参数而来)
        /// </summary>
        /// <returns></returns>
        public GaiaWall GetLastWall()
        {
            // Delegates to the starting point's GetEndPointWall and throws if StartingPoint is
            // null.
            return StartingPoint.GetEndPointWall();
        }

        /// <summary>
        /// 获取该墙体的相邻后一个墙体(根据墙参数而来)
        /// </summary>
        /// <returns></returns>
        public GaiaWall GetNextWall()
        {
            return EndingPoint.GetStartPointWall();
        }

        /// <summary>
        /// 根据墙柱判断该墙体是否有墙柱
        /// </summary>
        /// <returns></returns>
        public bool wallHaveWallColumn() {
            // Counts a WallColumn or a Flue mark as a column and stops at the first match; an
            // empty mark list gives false.
            var List = GetRoomWallMarks();
            bool isFind = false;


            foreach (var mark in List) {
                if (mark.WallMarkType == WallMarkType.WallColumn || mark.WallMarkType == WallMarkType.Flue) {
                    isFind = true;
                    break;
                }
            }
           
            return isFind;
        }

        public bool wallHaveWallColumnOrDoubleFaceAttachment() {
            var List = GetRoomWallMarks();
            var DoubleFaceAttachmentArr = GetDoubleFaceAttachments();
            bool isFind = false;

            foreach (var mark in List) {
                if (mark.WallMarkType == WallMarkType.WallColumn || mark.WallMarkType == WallMarkType.Flue) {
                    isFind = true;
                    break;
                }
            }

            // When no column or flue mark was found, any double-face attachment linked to this
            // wall on either side is enough.
            if (!isFind && DoubleFaceAttachmentArr.Count>0) {
                isFind = true;
            }

            return isFind;
        }


        public Vector3 GetWallCenterPoint() {
            Vector3 lastPoint = this.StartingPoint.ToVector3();
            Vector3 nextPoint = this.EndingPoint.ToVector3();

            return Vector3Extensions.getCenterPointOnLine(lastPoint,nextPoint);
        }

        #endregion

        #region Internal Method 
        /// <summary>
        /// 在house(room)中增加墙
        /// </summary>
        /// <param name="room"></param>
        internal void AddToRoom(GaiaRoom room)
        {
            // A wall belongs to at most one room, so moving it needs RemoveFromRoom first. The
            // cache is cleared so that Room looks up the new GUID.
            if (!string.IsNullOrEmpty(RoomGUID))
            {
                throw new DrawingEngineeException("Wall已经被增加到Room中.");
            }

            RoomGUID = room.GUID;
            _Room = null;
        }
        /// <summary>
        /// 删除墙体
        /// </summary>
        internal void Delete()
        {

            // An attachment linked on both sides is only detached from this wall's side and stays
            // with the other wall. One linked on a single side, which must be this wall because of
            // the GUID filter, is deleted outright. The list is a ToList copy, so the detach and
            // delete calls do not change what the loop walks over.
            var DoubBleLinks = this.GetDoubleFaceAttachments();

            for (int i = DoubBleLinks.Count-1; i >=0; i--)
            {
                DoubleFaceAttachment Model  =DoubBleLinks[i];
                // A不为空 B不为空
               if (!string.IsNullOrEmpty(Model.AttachedWallFaceGUID) && !string.IsNullOrEmpty(Model.AttachedWallBackGUID)) 
                {
                    //删除模型本身
                    if (Model.AttachedWallFaceGUID == this.GUID)
                    {
                        Model.DeleteToFaceWall();
                        continue;
                    }
                    else if(Model.AttachedWallBackGUID == this.GUID)
                    {
                        Model.DeleteToBackWall();
                        continue;
                    }
                }
                else {
                    Model.Delete();
                }
            }
            
            // Attachments are handled first, while GetDoubleFaceAttachments can still find them by
            // this GUID; then the room link is cleared, then the context drops the wall. For a
            // wall never added to a room, RemoveFromRoom throws after IsDeleted has already been
            // set.
            this.IsDeleted = true;
            RemoveFromRoom();
            this.DataContext.DeleteWall(this);
        }

        /// <summary>
        /// 将自己从House(Room)中清除
        /// </summary>
        internal void RemoveFromRoom()
        {
            // Throws when the wall is not in a room, so removing it twice fails on the second
            // call.
            if (string.IsNullOrEmpty(RoomGUID))
            {
                throw new DrawingEngineeException("Wall还没有被增加到Room中.");
            }

            this.RoomGUID = null;
            this._Room = null;
        }
        /// <summary>
        /// 返回和墙的起始点距离与给定距离相等的点
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        public Vector3 GetNewVector3ByDistance(int distance)
        {
            // Records the requested distance in MeasureDistance as a side effect, although the
            // method itself only returns a point.
            this.MeasureDistance = distance;

            var finishPoint = this.EndingPoint.ToVector3(); Vector3 startingPoint = this.StartingPoint.ToVector3();
            Vector3 endingPoint = this.EndingPoint.ToVector3();


            var oldDistance = Vector3.Distance(startingPoint, endingPoint);
            Vector3 newPoint = Vector3.zero;

            #region 基础代码
            // Both branches return the point on the start-to-end ray at the given distance from
            // the start. When the wall is longer, it steps from start toward end: for length 300
            // and distance 200 the point lies 200 from start. Otherwise MoveTowards gets a
            // negative step and moves away from its target, so the end moves outward by distance
            // minus length: for 300 and 500 it moves 200 and lands 500 from start. An equal length
            // returns the end unchanged.
            if (oldDistance > distance)
            {
                newPoint = Vector3.MoveTowards(startingPoint, endingPoint, distance);
            }
            else
            {
                newPoint = Vector3.MoveTowards(endingPoint, startingPoint, oldDistance - distance);
            }
            #endregion


            return newPoint;
        }

        /// <summary>
        /// 设置与另一面墙体之间的距离
        /// </summary>
        /// <param name="distance"></param>
        internal void SetDistance(int distance)
        {
            // Only the ending point moves and the start stays fixed; a distance of 0 puts the end
            // onto the start.
            this.MeasureDistance = distance;
            Vector3 newPoint = GetNewVector3ByDistance((int)this.MeasureDistance);
            this.EndingPoint.MoveTo(newPoint);
        }
        #endregion

        #region 返回墙体外接附件
        public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
        {

            // Matches either side, so an attachment spanning two walls is returned for both of
            // them.
            return DataContext.GetDoubleFaceAttachments().Where(t => t.AttachedWallFaceGUID == GUID || t.AttachedWallBackGUID == GUID).ToList();
        }
        #endregion


        #region 获取L型飘窗附件
        /// <summary>
        /// 返回该墙体上的LB型飘窗附件
        /// </summary>
        /// <returns></returns>
        public DoubleFaceAttachment GetLWinBDoubleFaceAttachments() {
            // Searches the previous wall, not this one, and returns its first LBayWindow
            // attachment, or null if it has none. Throws when GetLastWall returns null.
            var lastWall = this.GetLastWall();
            DoubleFaceAttachment newDoubleModel = null;
            foreach (DoubleFaceAttachment double1 in lastWall.GetDoubleFaceAttachments())
            {
                if (double1.Type == AttachmentType.LBayWindow)
                {
                    newDoubleModel = double1;
                    break;
                }
            }
            return newDoubleModel;
        }
        #endregion

        #region 墙体上是否附属其他设备
        public AttachmentBase AddAttachment(AttachmentType type, int heightFromGround,Specification3 specification)
        {
            return null;
        }
        #endregion

        public GaiaWall Clone()
        {
            return this.Copy();
        }

        #region 获取墙上的附件模型
        /// <summary>
        /// 获取墙体上附件(单面)
        /// </summary>
        /// <returns></returns>
        public List<WallMark> GetRoomWallMarks() {

            // Single-face marks are matched by WallGUID alone, unlike double-face attachments,
            // which carry a face GUID and a back GUID.
            var list = this.DataContext.WallMarks.Where(t=>t.WallGUID == this.GUID).ToList();

            return list;
        }
        #endregion

        #region 是否需要调整宽度或高度
        public void setWallDoubleFaceChangeRoomStatus() {
            // For each linked attachment, the side on this wall is marked as not needing change,
            // and the opposite side, if attached, as needing change. When both face and back are
            // this wall, only the face branch runs, so backRoomNeedChange ends up true.
            var double1 = this.GetDoubleFaceAttachments();

            foreach (var link in double1) {

                if (link.AttachedWallFaceGUID != null && link.AttachedWallFaceGUID == this.GUID)
                {
                    link.faceRoomNeedChange = false;

                    if (link.AttachedWallBackGUID != null)
                    {
                        link.backRoomNeedChange = true;
                    }

                }
                else if (link.AttachedWallBackGUID != null && link.AttachedWallBackGUID == this.GUID)
                {
                    link.backRoomNeedChange = false;
                    if (link.AttachedWallFaceGUID != null)
                    {
                        link.faceRoomNeedChange = true;
                    }
                
                }
            
            
            }
        
        
        }
        #endregion

        #region 获取房间内墙体重新排序
        public List<GaiaWall> GetReSequenceAllWalls() {
            List<GaiaWall> wallList = new List<GaiaWall>();
            // This wall always comes first, and the rest follow the room's points rotated to begin
            // at this wall's starting point. With point sequences 0 to 4 and a start at 2, the
            // order is 2, 3, 4, 0, 1. Where keeps the GetPoints order inside each half rather than
            // sorting, and Union keeps the order of first occurrence.
            wallList.Add(this);

            var pointArr = this.Room.GetPoints();
            var r = pointArr.ToList().Where(t => t.Sequence>= this.StartingPoint.Sequence).ToList();
            var r1 = pointArr.ToList().Where(t => t.Sequence < this.StartingPoint.Sequence).ToList();
            var rr = r.Union(r1).ToList();

            foreach (var tt in rr) {
                var newWall = tt.GetStartPointWall();
                if (newWall != null)
                {
                    // Contains keeps this wall, already first, and any wall already reached from
                    // an earlier point from appearing twice.
                    if (!wallList.Contains(newWall))
                    {
                        wallList.Add(newWall);
                    }
                }

            }

           

            return wallList;
        
        }
        #endregion

        #region 与墙柱的关系
        public void setMyLengthRelationWallColumn(WallMark wallMark) {
            // Length and width links are exclusive: setting one clears the other to the empty
            // string. So isWallColumnWidthRelationWall turns false here, and turns true only after
            // setMyWidthRelationWallColumn with a GUID longer than five characters.
            this.lengthRelationWallColumnGUID = wallMark.GUID;
            this.widthRelationWallColumnGUID = "";
        }

        public void setMyWidthRelationWallColumn(WallMark wallMark)
        {
            this.lengthRelationWallColumnGUID = "";
            this.widthRelationWallColumnGUID = wallMark.GUID;
        }

        #endregion

        /// <summary>
        /// 判断当前点与前一个点以及相邻的后一个墙体终点是否在同一条直线上(点数大于3个，判定有意义)
        /// </summary>
        /// <returns></returns>
        public bool lastWallIsInLine() {
            GaiaWall lastWall = GetLastWall();
            if (lastWall != null && lastWall.StartingPoint != null && lastWall.EndingPoint != null && EndingPoint != null) {
                // Tests the previous wall's start and end, together with this wall's end, for
                // collinearity on their 2D projections. Any unresolved wall or point gives false
                // instead of an exception.
                if (Vector3Extensions.ThreePointInLine(lastWall.StartingPoint.ToVector2(), lastWall.EndingPoint.ToVector2(), EndingPoint.ToVector2()))
                {
                    return true;
                }
            }
            return false;
        }

        public bool nextWallIsInLine() {
            GaiaWall nextWall = GetNextWall();
            if (nextWall != null && nextWall.EndingPoint != null && StartingPoint != null && EndingPoint != null) {
                // Mirror of lastWallIsInLine, using this wall's two points and the next wall's end
                // point.
                if (Vector3Extensions.ThreePointInLine(StartingPoint.ToVector2(), EndingPoint.ToVector2(), nextWall.EndingPoint.ToVector2()))
                {
                    return true;
                }
            }

            return false;
        }


        #region Serializable

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            // 基础属性
            XmlStringHelper.SetXmlAttribute(this, "StartingPointGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "EndingPointGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "lengthRelationWallColumnGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "widthRelationWallColumnGUID", selfElement);
            // Booleans and ints are written with ToString and parsed back with bool.Parse and
            // int.Parse; a null MeasureDistance is written as an empty string.
            selfElement.SetAttribute("isSetted", isSetted.ToString());// 手动调整长度
            selfElement.SetAttribute("displayDistance", displayDistance.ToString());
            selfElement.SetAttribute("MeasureDistance", MeasureDistance == null ? "" : MeasureDistance.Value.ToString());
            selfElement.SetAttribute("isArcWall", isArcWall.ToString());
            selfElement.SetAttribute("arcOrientation", arcOrientation.ToString());
            selfElement.SetAttribute("arcDepth", arcDepth.ToString());

            //墙体弧度点
            if (this.arcPoints != null &&this.arcPoints.Count>0) {
                XmlElement arcPoints = document.CreateElement("arcPoints");
                selfElement.AppendChild(arcPoints);
                this.arcPoints.ForEach(a => {
                    XmlElement xmlAttributePoint = document.CreateElement("arcPoint");
                    arcPoints.AppendChild(xmlAttributePoint);
                    a.SetXmlElementAttributes(xmlAttributePoint);

                });
            }
            
            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            XmlStringHelper.SetValueFromXml(this, "StartingPointGUID", selfElement);
            XmlStringHelper.SetValueFromXml(this, "EndingPointGUID", selfElement);
            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);
            // Optional attributes are read only when present; a missing one leaves the field as it
            // is, so a fresh instance keeps defaults such as false and 0.
            if (selfElement.Attribute("displayDistance") != null)
            {
                displayDistance = int.Parse(selfElement.Attribute("displayDistance").Value);
            }

            if (selfElement.Attribute("isSetted") != null)
            {
                isSetted = bool.Parse(selfElement.Attribute("isSetted").Value);
            }


            // 关联墙柱信息(关联数据)
            if (selfElement.Attribute("lengthRelationWallColumnGUID") != null)
            {
                XmlStringHelper.SetValueFromXml(this, "lengthRelationWallColumnGUID", selfElement);
            }

            if (selfElement.Attribute("widthRelationWallColumnGUID") != null)
            {
                XmlStringHelper.SetValueFromXml(this, "widthRelationWallColumnGUID", selfElement);
            }

            if(selfElement.Attribute("isArcWall") != null)
            {
                isArcWall = bool.Parse(selfElement.Attribute("isArcWall").Value);
            }

            if (selfElement.Attribute("arcOrientation") != null)
            {
                arcOrientation = int.Parse(selfElement.Attribute("arcOrientation").Value);
            }


            if (selfElement.Attribute("arcDepth") != null)
            {
                arcDepth = int.Parse(selfElement.Attribute("arcDepth").Value);
            }


            if (selfElement.Element("arcPoints") != null) {
                arcPoints = new List<Vector3>();
               
                selfElement.Element("arcPoints").Elements("arcPoint").ToList().ForEach(a => {
                    Vector3 p= new Vector3();
                    p.SetValues(a);
                    arcPoints.Add(p);
                });

            }


            // MeasureDistance is reset to null first, and its attribute is read without a presence
            // check, so an element without it throws NullReferenceException. An empty value leaves
            // null, matching what WriteToXML writes for null.
            MeasureDistance = null;
            if(selfElement.Attribute("MeasureDistance").Value != "")
            {
                MeasureDistance = int.Parse(selfElement.Attribute("MeasureDistance").Value);
            }
            _SetValuesFromXmlElement(selfElement, dataContext);

        }
        #endregion
    }

}
