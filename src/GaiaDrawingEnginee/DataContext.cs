/*
 * Holds the objects of a drawing (the house, rooms, walls, points, comments, double-face
 * attachments, floor marks, wall marks and beams) in lists that callers reach through copying
 * getters and internal add, insert and delete methods. Lookups by GUID pass this context to the
 * found object through ResetDataContext before handing it out. Clone does the same for each copied
 * object, so the copy's objects point at the copy. Points carry a Sequence number: AddPoint sets
 * it to one past the largest, while InsertPoint renumbers the whole list by position. WriteToXML
 * and SetValues write and read one DataContext element, with a group element per collection and
 * one Item element per object, so the names they use must stay matched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// The DataMember marks on the private list properties let DataContractSerializer include those
    /// lists even though outside code cannot see them.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.example")]
    public class DataContext
    {
        /// <summary>
        /// Name of the element that WriteToXML creates under the parent and that SetValues looks
        /// for; if a parent has no child with this name, SetValues leaves the context unchanged.
        /// </summary>
        private const string _XMLElementName = "DataContext";
        /// <summary>
        /// Element name for each object inside a group element; SetValues reads only children with
        /// exactly this name and ignores any others.
        /// </summary>
        private const string _XMLItemName = "Item";

        /// <summary>
        /// The constructor leaves this null; it is set by SetHouse, SetValues or Clone, and Clone
        /// and WriteToXML use it without a null check.
        /// </summary>
        [DataMember]
        public GaiaHouse House { get; private set; }

        /// <summary>
        /// Private, so outside code changes membership only through AddRoom and DeleteRoom;
        /// GetRooms hands out a new list holding the same room objects, and editing that list
        /// leaves this one unchanged.
        /// </summary>
        [DataMember]
        private List<GaiaRoom> Rooms { get; set; }
        public List<GaiaRoom> GetRooms()
        {
            return Rooms.ToList();
        }

        [DataMember]
        private List<GaiaWall> Walls { get; set; }
        public List<GaiaWall> GetWalls()
        {
            return Walls.ToList();
        }

        [DataMember]
        private List<GaiaPoint> Points { get; set; }
        public List<GaiaPoint> GetPoints()
        {
            return Points.ToList();
        }

        [DataMember]
        private List<Comment> Comments { get; set; }
        public List<Comment> GetComments()
        {
            return Comments.ToList();
        }

        [DataMember]
        private List<DoubleFaceAttachment> DoubleFaceAttachments { get; set; }
        public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            return DoubleFaceAttachments.ToList();
        }

        /// <summary>
        /// Unlike the lists above, this one is public with a private setter, so callers can reach
        /// and change the live list through the property, while GetRoomFloorMarks returns a
        /// separate copy.
        /// </summary>
        [DataMember]
        public List<RoomFloorMark> RoomFloorMarks { get; private set; }
        public List<RoomFloorMark> GetRoomFloorMarks()
        {
            return RoomFloorMarks.ToList();
        }

        /// <summary>
        /// Public like RoomFloorMarks, so the live list is reachable here as well as through the
        /// copying getter.
        /// </summary>
        [DataMember]
        public List<WallMark> WallMarks { get; private set; }
        public List<WallMark> GetWallMarks()
        {
            return WallMarks.ToList();
        }

        /// <summary>
        /// Public like RoomFloorMarks; GetBeams returns a copy, the property the live list.
        /// </summary>
        [DataMember]
        public List<Beam> Beams { get; private set; }
        public List<Beam> GetBeams()
        {
            return Beams.ToList();
        }

        /// <summary>
        /// Every list starts empty, so the getters, Add methods and Clear calls work at once; House
        /// stays null until it is set.
        /// </summary>
        public DataContext()
        {
            Rooms = new List<GaiaRoom>();
            Walls = new List<GaiaWall>();
            Points = new List<GaiaPoint>();
            Comments = new List<Comment>();
            DoubleFaceAttachments = new List<DoubleFaceAttachment>();
            RoomFloorMarks = new List<RoomFloorMark>();
            WallMarks = new List<WallMark>();
            Beams = new List<Beam>();
        }

        /// <summary>
        /// Clears each list in place, so lists obtained earlier through the public RoomFloorMarks,
        /// WallMarks or Beams properties become empty too; House is left as it is.
        /// </summary>
        public void ClearRecourses()
        {
            Rooms.ForEach(t => { t = null; });
            Rooms.Clear();
            Walls.ForEach(t => { t = null; });
            Walls.Clear();
            Points.ForEach(t => { t = null; });
            Points.Clear();
            Comments.ForEach(t => { t = null; });
            Comments.Clear();
            DoubleFaceAttachments.ForEach(t => { t = null; });
            DoubleFaceAttachments.Clear();
            RoomFloorMarks.ForEach(t => { t = null; });
            RoomFloorMarks.Clear();
            WallMarks.ForEach(t => { t = null; });
            WallMarks.Clear();
            Beams.ForEach(t => { t = null; });
            Beams.Clear();
        }

        #region 增加物体
        /// <summary>
        /// SingleOrDefault gives null when no room has this GUID and throws
        /// InvalidOperationException when two or more do; a match is given this context through
        /// ResetDataContext before it is returned. The other Get methods by GUID below follow the
        /// same steps.
        /// </summary>
        public GaiaRoom GetRoom(string guid)
        {
            var obj = Rooms.SingleOrDefault(t => { return t.GUID == guid; });
            if (obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }
        /// <summary>
        /// Contains compares with Equals, so passing a room already in the list throws
        /// DrawingEngineeException instead of listing it twice.
        /// </summary>
        internal void AddRoom(GaiaRoom room)
        {
            if (Rooms.Contains(room))
            {
                throw new DrawingEngineeException("房间已经被加入数据.");
            }
            Rooms.Add(room);
        }
        /// <summary>
        /// Replaces any earlier house with no check; the old house is simply dropped from this
        /// context.
        /// </summary>
        internal void SetHouse(GaiaHouse house)
        {
            House = house;
        }
        /// <summary>
        /// Throws when the room is absent, so a second delete of the same room fails instead of
        /// passing silently.
        /// </summary>
        internal void DeleteRoom(GaiaRoom room)
        {
            if (!Rooms.Contains(room))
            {
                throw new DrawingEngineeException("未找到房间");
            }
            Rooms.Remove(room);
        }
        #endregion

        #region 墙
        public GaiaWall GetWall(string guid)
        {
            var obj = Walls.SingleOrDefault(t => { return t.GUID == guid; });
            if (obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }
        /// <summary>
        /// Same duplicate rule as AddRoom: a wall already present throws.
        /// </summary>
        internal void AddWall(GaiaWall wall)
        {
            if (Walls.Contains(wall))
            {
                throw new DrawingEngineeException("墙已经被加入数据.");
            }
            Walls.Add(wall);
        }
        /// <summary>
        /// Throws on a missing wall, like DeleteRoom.
        /// </summary>
        internal void DeleteWall(GaiaWall wall)
        {
            if (!Walls.Contains(wall))
            {
                throw new DrawingEngineeException("没有找到墙.");
            }
            Walls.Remove(wall);
        }
        #endregion

        #region 地点
        public GaiaPoint GetPoint(string guid)
        {
            var obj = Points.SingleOrDefault(t => { return t.GUID == guid; });
            if (obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }
        /// <summary>
        /// Besides the duplicate check, gives the new point a Sequence one higher than any present,
        /// before it is appended.
        /// </summary>
        internal void AddPoint(GaiaPoint point)
        {
            if (Points.Contains(point))
            {
                throw new DrawingEngineeException("点已经被加入数据.");
            }
            //刷新点的Sequence
            var max = 1;
            // The loop scans a copy of the list, and max starts at 1, so values of 1 or below
            // never raise it.
            var points = Points.ToList();
            for (int i = 0; i < points.Count(); i++)
            {
                if (points[i].Sequence > max)
                {
                    max = points[i].Sequence;
                }
            }
            // Example: sequences 3, 7 and 5 give max 7 and the new point gets 8; with no points,
            // or none above 1, the new point gets 2.
            max++;
            point.UpdateSequence(max);
            Points.Add(point);
        }
        /// <summary>
        /// Places wall directly after baseWall. If wall is already in the list it is taken out
        /// first, so the index of baseWall is found in the list without it. Example: [A, B, C] with
        /// InsertWall(A, C) becomes [A, B], A is at 0, and C goes in at 1, giving [A, C, B].
        /// </summary>
        internal void InsertWall(GaiaWall baseWall, GaiaWall wall)
        {
            if (Walls.Contains(wall))
            {
                Walls.Remove(wall);
            }
            if (!Walls.Contains(baseWall))
            {
                throw new DrawingEngineeException("没有找到墙.");
            }
            // The Contains check above ensures the loop finds baseWall, so index keeps its
            // starting 0 only when baseWall is first.
            var index = 0;
            for (int i = 0; i < Walls.Count; i++)
            {
                if (Walls[i] == baseWall)
                {
                    index = i;
                    break;
                }
            }
            // Insert at Count is allowed, so when baseWall is last the wall is appended.
            Walls.Insert(index +1, wall);
        }
        /// <summary>
        /// Works like InsertWall, except the base is checked before point is removed. Then every
        /// point is renumbered so that Sequence follows the new list order.
        /// </summary>
        internal void InsertPoint(GaiaPoint basePoint, GaiaPoint point)
        {
            if (!Points.Contains(basePoint))
            {
                throw new DrawingEngineeException("没有找到墙.");
            }
            if (Points.Contains(point))
            {
                Points.Remove(point);
            }

            var index = 0;
            for(int i = 0; i < Points.Count; i++)
            {
                if (Points[i] == basePoint)
                {
                    index = i;
                    break;
                }
            }
            Points.Insert(index + 1, point);

            //全部刷新序列
            RefreshAllPointsSequence();
        }

        /// <summary>
        /// Numbers points by list position starting at 0: for [P, Q, R] they get 0, 1 and 2. The
        /// first point thus gets a number below any that AddPoint gives, since AddPoint's start at
        /// 2.
        /// </summary>
        public void RefreshAllPointsSequence()
        {
            for (int i = 0; i < Points.Count(); i++)
            {
                Points[i].UpdateSequence(i);
            }
        }

        /// <summary>
        /// Removes without renumbering, so the Sequence values of the remaining points can show
        /// gaps until RefreshAllPointsSequence runs.
        /// </summary>
        internal void DeletePoint(GaiaPoint point)
        {
            if (!Points.Contains(point))
            {
                throw new DrawingEngineeException("未找到点.");
            }
            Points.Remove(point);
        }
        #endregion

        #region 物体相关
        public Comment GetComment(string guid)
        {
            var obj = Comments.SingleOrDefault(t => { return t.GUID == guid; });
            if (obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }
        /// <summary>
        /// AddAttachment and DeleteAttachment are overloaded per attachment type; the static type
        /// of the argument picks the overload and so the list it lands in.
        /// </summary>
        internal void AddAttachment(Comment attachment)
        {
            if (Comments.Contains(attachment))
            {
                throw new DrawingEngineeException("物体已经被加入数据.");
            }
            Comments.Add(attachment);
        }
        /// <summary>
        /// A comment not in the list is ignored, as for double-face attachments and beams; floor
        /// marks and wall marks throw instead.
        /// </summary>
        internal void DeleteAttachment(Comment attachment)
        {
            if (Comments.Contains(attachment))
            {
                Comments.Remove(attachment);
            }
        }

        public DoubleFaceAttachment GetDoubleFaceAttachment(string guid)
        {
            var obj = DoubleFaceAttachments.SingleOrDefault(t => { return t.GUID == guid; });
            if (obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }

        /// <summary>
        /// Rejects a double-face attachment already present, like the other Add methods.
        /// </summary>
        internal void AddAttachment(DoubleFaceAttachment attachment)
        {
            if (DoubleFaceAttachments.Contains(attachment))
            {
                throw new DrawingEngineeException("物体已经被加入数据.");
            }
            DoubleFaceAttachments.Add(attachment);
        }
        internal void DeleteAttachment(DoubleFaceAttachment attachment)
        {
            if (DoubleFaceAttachments.Contains(attachment))
            {
                DoubleFaceAttachments.Remove(attachment);
            }
        }

        public RoomFloorMark GetRoomFloorMark(string guid)
        {
            var obj = RoomFloorMarks.SingleOrDefault(t => { return t.GUID == guid; });
            if(obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }
        /// <summary>
        /// A floor mark already present throws.
        /// </summary>
        internal void AddAttachment(RoomFloorMark attachment)
        {
            if (RoomFloorMarks.Contains(attachment))
            {
                throw new DrawingEngineeException("地标已经被加入数据.");
            }
            RoomFloorMarks.Add(attachment);
        }
        /// <summary>
        /// Throws when the floor mark is absent, unlike the comment and beam overloads.
        /// </summary>
        internal void DeleteAttachment(RoomFloorMark attachment)
        {
            if (!RoomFloorMarks.Contains(attachment))
            {
                throw new DrawingEngineeException("未找到地标.");
            }
            RoomFloorMarks.Remove(attachment);
        }

        public WallMark GetWallMark(string guid)
        {
            var obj = WallMarks.SingleOrDefault(t => { return t.GUID == guid; });
            if (obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }
        /// <summary>
        /// A wall mark already present throws.
        /// </summary>
        internal void AddAttachment(WallMark attachment)
        {
            if (WallMarks.Contains(attachment))
            {
                throw new DrawingEngineeException("墙壁已经被加入数据.");
            }
            WallMarks.Add(attachment);
        }

        /// <summary>
        /// Throws when the wall mark is absent.
        /// </summary>
        internal void DeleteAttachment(WallMark attachment)
        {
            if (!WallMarks.Contains(attachment))
            {
                throw new DrawingEngineeException("未找到墙壁.");
            }
            WallMarks.Remove(attachment);
        }

        public Beam GetBeam(string guid)
        {
            var obj = Beams.SingleOrDefault(t => { return t.GUID == guid; });
            if (obj != null)
            {
                obj.ResetDataContext(this);
            }
            return obj;
        }
        internal void AddAttachment(Beam attachment)
        {
            if (Beams.Contains(attachment))
            {
                throw new DrawingEngineeException("物体已经被加入数据.");
            }
            Beams.Add(attachment);
        }
        /// <summary>
        /// A beam not present is ignored without error.
        /// </summary>
        internal void DeleteAttachment(Beam attachment)
        {
            if (Beams.Contains(attachment))
            {
                Beams.Remove(attachment);
            }
        }
        #endregion

        /// <summary>
        /// Builds a new context with its own copies of the house and of every object, each given
        /// the new context through ResetDataContext, so changes to the copy do not reach this
        /// context's lists.
        /// </summary>
        public DataContext Clone()
        {
            var re = new DataContext();
            // House must be set here; the cloned house gets the new context before any other
            // object is copied.
            re.House = House.Clone();
            re.House.ResetDataContext(re);
            // Copies go straight into the new lists and bypass AddPoint and the other Add methods,
            // so no duplicate check or renumbering runs and list order is kept.
            Rooms.ForEach(_room =>
            {
                var room = _room.Clone();
                room.ResetDataContext(re);
                re.Rooms.Add(room);
            });
            Walls.ForEach(_wall =>
            {
                var wall = _wall.Clone();
                wall.ResetDataContext(re);
                re.Walls.Add(wall);
            });
            Points.ForEach(_point =>
            {
                var point = _point.Clone();
                point.ResetDataContext(re);
                re.Points.Add(point);
            });
            Comments.ForEach(_comment =>
            {
                var comment = _comment.Clone();
                comment.ResetDataContext(re);
                re.Comments.Add(comment);
            });
            DoubleFaceAttachments.ForEach(_doubleFaceAttachment =>
            {
                var doubleAttachment = _doubleFaceAttachment.Clone();
                doubleAttachment.ResetDataContext(re);
                re.DoubleFaceAttachments.Add(doubleAttachment);
            });
            RoomFloorMarks.ForEach(_roomFoolMark =>
            {
                var roomFoolMark = _roomFoolMark.Clone();
                roomFoolMark.ResetDataContext(re);
                re.RoomFloorMarks.Add(roomFoolMark);
            });
            WallMarks.ForEach(_wallMark =>
            {
                var wallMark = _wallMark.Clone();
                wallMark.ResetDataContext(re);
                re.WallMarks.Add(wallMark);
            });
            Beams.ForEach(_beam =>
            {
                var beam = _beam.Clone();
                beam.ResetDataContext(re);
                re.Beams.Add(beam);
            });
            return re;
        }

        /// <summary>
        /// Appends one DataContext element to parentElement, with the house first and then eight
        /// group elements in a fixed order, each holding one Item element per object, which that
        /// object fills itself.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement parentElement)
        {
            var dataContextElement = document.CreateElement(_XMLElementName);
            parentElement.AppendChild(dataContextElement);

            // House is written before the groups and is not checked for null.
            House.WriteToXML(document, dataContextElement);

            // The group element is added even when the list is empty or null, so the file always
            // has all eight groups; SetValues needs each of them.
            var roomElements = document.CreateElement("Rooms");
            dataContextElement.AppendChild(roomElements);
            // With a null list the group stays empty, and reading it back yields an empty list.
            if (Rooms != null)
            {
                Rooms.ForEach(_room =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    roomElements.AppendChild(element);
                    _room.WriteToXML(document, element);
                });
            }

            var wallElements = document.CreateElement("Walls");
            dataContextElement.AppendChild(wallElements);
            if (Walls != null)
            {
                Walls.ForEach(_wall =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    wallElements.AppendChild(element);
                    _wall.WriteToXML(document, element);
                });
            }

            var pointElements = document.CreateElement("Points");
            dataContextElement.AppendChild(pointElements);
            if (Points != null)
            {
                Points.ForEach(_point =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    pointElements.AppendChild(element);
                    _point.WriteToXML(document, element);
                });
            }

            var commentElements = document.CreateElement("Comments");
            dataContextElement.AppendChild(commentElements);
            if (Comments != null)
            {
                Comments.ForEach(_comment =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    commentElements.AppendChild(element);
                    _comment.WriteToXML(document, element);
                });
            }

            var doubleFaceAttachmentElements = document.CreateElement("DoubleFaceAttachments");
            dataContextElement.AppendChild(doubleFaceAttachmentElements);
            if (DoubleFaceAttachments != null)
            {
                DoubleFaceAttachments.ForEach(_doubleAttachment =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    doubleFaceAttachmentElements.AppendChild(element);
                    _doubleAttachment.WriteToXML(document, element);
                });
            }

            var roomFloorMarkElements = document.CreateElement("RoomFloorMarks");
            dataContextElement.AppendChild(roomFloorMarkElements);
            if (RoomFloorMarks != null)
            {
                RoomFloorMarks.ForEach(_roomFloorMark =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    roomFloorMarkElements.AppendChild(element);
                    _roomFloorMark.WriteToXML(document, element);
                });
            }

            var wallMarkerElements = document.CreateElement("WallMarks");
            dataContextElement.AppendChild(wallMarkerElements);
            if (WallMarks != null)
            {
                WallMarks.ForEach(_wallMark =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    wallMarkerElements.AppendChild(element);
                    _wallMark.WriteToXML(document, element);
                });
            }

            var beamsElements = document.CreateElement("Beams");
            dataContextElement.AppendChild(beamsElements);
            if (Beams != null)
            {
                Beams.ForEach(_beam =>
                {
                    var element = document.CreateElement(_XMLItemName);
                    beamsElements.AppendChild(element);
                    _beam.WriteToXML(document, element);
                });
            }
        }
        /// <summary>
        /// Rebuilds the context from the DataContext child of parentElement, reading the house
        /// first and then the groups in the order WriteToXML writes them, and passing this context
        /// to each new object.
        /// </summary>
        internal void SetValues(XElement parentElement)
        {
            // With no DataContext child, nothing is changed and the current house and lists stay
            // as they were.
            if (parentElement.Element(_XMLElementName) ==  null)
            {
                return;
            }

            var dataContextElement = parentElement.Element(_XMLElementName);

            // A new house replaces the current one; any house held elsewhere is no longer part of
            // this context.
            House = new GaiaHouse();
            House.SetValues(dataContextElement, this);

            // Each group gets a new list rather than a cleared one, so lists obtained earlier
            // through the public properties keep their old contents.
            Rooms = new List<GaiaRoom>();
            // Element returns null for a missing group, and calling Elements on it throws
            // NullReferenceException, so a file lacking any of the eight groups fails part way,
            // after earlier groups were already replaced.
            dataContextElement.Element("Rooms").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                var item = new GaiaRoom();
                item.SetValuesFromSelfElement(t, this);
                Rooms.Add(item);
            });

            Walls = new List<GaiaWall>();
            dataContextElement.Element("Walls").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                var item = new GaiaWall();
                item.SetValuesFromSelfElement(t, this);
                Walls.Add(item);
            });

            Points = new List<GaiaPoint>();
            dataContextElement.Element("Points").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                // Points are appended directly, not through AddPoint, so each point keeps whatever
                // Sequence its own SetValuesFromSelfElement reads, and the file order becomes the
                // list order.
                var item = new GaiaPoint();
                item.SetValuesFromSelfElement(t, this);
                Points.Add(item);
            });

            Comments = new List<Comment>();
            dataContextElement.Element("Comments").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                var item = new Comment();
                item.SetValuesFromSelfElement(t, this);
                Comments.Add(item);
            });

            DoubleFaceAttachments = new List<DoubleFaceAttachment>();
            dataContextElement.Element("DoubleFaceAttachments").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                var item = new DoubleFaceAttachment();
                item.SetValuesFromSelfElement(t, this);
                DoubleFaceAttachments.Add(item);
            });


            RoomFloorMarks = new List<RoomFloorMark>();
            dataContextElement.Element("RoomFloorMarks").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                var item = new RoomFloorMark();
                item.SetValuesFromSelfElement(t, this);
                RoomFloorMarks.Add(item);
            });

            WallMarks = new List<WallMark>();
            dataContextElement.Element("WallMarks").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                var item = new WallMark();
                item.SetValuesFromSelfElement(t, this);
                WallMarks.Add(item);
            });

            Beams = new List<Beam>();
            // Beams come last, matching the write order; an Item element with no beam data still
            // yields a new Beam in the list.
            dataContextElement.Element("Beams").Elements(_XMLItemName).ToList().ForEach(t =>
            {
                var item = new Beam();
                item.SetValuesFromSelfElement(t, this);
                Beams.Add(item);
            });
        }
    }
}
