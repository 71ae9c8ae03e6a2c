/*
 * Holds the outcome of a drawing operation: a DataContext that owns the house and its rooms, plus
 * room GUID lists and the GUID of the current room. Rooms are stored as GUID strings and resolved
 * through DataContext.GetRoom only when read. ActiveRooms and CurrentRoom keep the resolved
 * objects in _ActiveRooms and _CurrentRoom after the first lookup. SetCurrentRoom and
 * AddAffactedRoom maintain the affected list, which GetAffactedRooms turns back into room objects.
 * WriteToXML and SetValues write and read the same element layout, and SetValues and
 * ClearRecourses reset the caches so later reads resolve against current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.Runtime.Serialization;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// The data members are the DataContext, the two GUID lists and CurrentRoomGuID. The
    /// _ActiveRooms and _CurrentRoom caches are not members, so their objects are rebuilt from the
    /// GUIDs on first read.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.example")]
    public class DrawingResult
    {
        #region Properties

        [DataMember]
        public DataContext DataContext { get; set; }

        /// <summary>
        /// House and Rooms hold no state of their own; each read goes to the current DataContext,
        /// so replacing DataContext changes what they return.
        /// </summary>
        public GaiaHouse House
        {
            get
            {
                return DataContext.House;
            }
        }

        public List<GaiaRoom> Rooms 
        {
            get 
            {
                return DataContext.GetRooms();
            }
        }

        [DataMember]
        /// <summary>
        /// 受到影响的房间的guid
        /// </summary>
        public List<string> AffactRoomGUIDs { get; set; } 

        [DataMember]
        private List<string> ActiveRoomsGuIDs { get; set; }
        /// <summary>
        /// Filled on the first ActiveRooms read. Later changes to ActiveRoomsGuIDs do not show up
        /// until ClearRecourses or SetValues sets this back to null.
        /// </summary>
        private List<GaiaRoom> _ActiveRooms;
        /// <summary>
        /// 操作中的房间
        /// </summary>
        public List<GaiaRoom> ActiveRooms
        {
            get
            {
                if (_ActiveRooms == null)
                {
                    _ActiveRooms = new List<GaiaRoom>();
                    if (ActiveRoomsGuIDs != null)
                    {
                        // Rooms are resolved in stored GUID order, one entry per GUID.
                        ActiveRoomsGuIDs.ForEach(
                        (guid) =>
                        {
                            _ActiveRooms.Add(DataContext.GetRoom(guid));
                        });
                    }
                }
                return _ActiveRooms;
            }
            private set 
            {
                if (value == null || value.Count==0)
                {
                    ActiveRoomsGuIDs.Clear();
                }
                ActiveRoomsGuIDs = value.Select(t => t.GUID).ToList();
            }
        }

        [DataMember]
        public String CurrentRoomGuID { get; set; }
        public GaiaRoom _CurrentRoom;
        /// <summary>
        /// 当前操作的房间
        /// </summary>
        public GaiaRoom CurrentRoom
        {
            get
            {
                // The lookup runs only when no room is cached and a GUID is present; a null or
                // empty CurrentRoomGuID yields null.
                if (_CurrentRoom == null && !string.IsNullOrEmpty(CurrentRoomGuID))
                {
                    _CurrentRoom = DataContext.GetRoom(CurrentRoomGuID);
                }
                return _CurrentRoom;
            }
            private set
            {
                // Keeps CurrentRoomGuID in step with the cached room, so the GUID written to XML
                // and copied by Clone names the room last passed here, unless CurrentRoomGuID is
                // set directly.
                _CurrentRoom = value;
                if (_CurrentRoom == null)
                {
                    CurrentRoomGuID = null;
                }
                else
                {
                    CurrentRoomGuID=value.GUID;
                }
            }
        }

        /// <summary>
        /// 绘图结果的节点名称
        /// </summary>
        private const string _XMLElementName = "DrawingResult";
      
        #endregion Properties

        #region Methods

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public DrawingResult()
        {
            // Every new result starts with its own DataContext holding an empty house. Its GUID
            // lists start empty and non-null, so Add, Contains and Clear can be called straight
            // away.
            DataContext = new DataContext();
            DataContext.SetHouse(new GaiaHouse());
            ActiveRoomsGuIDs = new List<string>();
            AffactRoomGUIDs = new List<string>();
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public DrawingResult Clone()
        {
            // Only the DataContext and CurrentRoomGuID are carried over. The clone's affected and
            // active GUID lists stay empty from the constructor, and its current room is resolved
            // lazily against the cloned context.
            DrawingResult returnObj = new DrawingResult();
            returnObj.DataContext = DataContext.Clone();
            returnObj.CurrentRoomGuID = CurrentRoomGuID;
            return returnObj;
        }

        #endregion

        #region AffectedRoom

        /// <summary>
        /// 设置当前房间
        /// </summary>
        /// <param name="room"></param>
        public void SetCurrentRoom(GaiaRoom room)
        {
            // Example: with affected list [A, B] and A current, SetCurrentRoom(C) removes A and
            // then appends C, giving [B, C]. Passing null clears the current room and adds
            // nothing.
            if (CurrentRoom != null)
            {
                AffactRoomGUIDs = AffactRoomGUIDs.Where(t => t != CurrentRoom.GUID).ToList();
            }
            CurrentRoom = room;
            AddAffactedRoom(room);
        }

        /// <summary>
        /// 添加受影响的房间
        /// </summary>
        /// <param name="room"></param>
        public void AddAffactedRoom(GaiaRoom room)
        {
            // Null rooms and GUIDs already listed are ignored, so a GUID added through this method
            // appears at most once.
            if (room == null)
            {
                return;
            }
            if (AffactRoomGUIDs.Contains(room.GUID))
            {
                return;
            }
            AffactRoomGUIDs.Add(room.GUID);
        }

        /// <summary>
        /// 获取受影响的房间
        /// </summary>
        /// <returns></returns>
        public List<GaiaRoom> GetAffactedRooms()
        {
            // rooms is the same list object as AffactRoomGUIDs, so the current room's GUID added
            // below stays in AffactRoomGUIDs after the call. Example: with [B] and C current, the
            // result holds rooms B and C, and AffactRoomGUIDs becomes [B, C].
            List<string> rooms=AffactRoomGUIDs;
            if (CurrentRoom != null && !rooms.Contains(CurrentRoomGuID))
            {
                rooms.Add(CurrentRoom.GUID);
            }
            List<GaiaRoom> returnObj = new List<GaiaRoom>();
            rooms.ForEach((_guid)=> { returnObj.Add(DataContext.GetRoom(_guid)); });
            return returnObj;
        }
        #endregion //AffectedRoom

        /// <summary>
        /// Resets all tracked room state, including the lazy _CurrentRoom and _ActiveRooms caches.
        /// </summary>
        internal void ClearRecourses()
        {
            // The DataContext instance is kept and cleared in place, whereas SetValues replaces it
            // with a new one.
            DataContext.ClearRecourses();
            AffactRoomGUIDs.Clear();
            ActiveRoomsGuIDs.Clear();
            CurrentRoomGuID = null;
            _CurrentRoom = null;
            _ActiveRooms = null;
        }

        #region Xml

        /// <summary>
        /// 转成Xml
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parentElement"></param>
        internal void WriteToXML(XmlDocument document, XmlElement parentElement)
        {
            // Layout: a DrawingResult element under parentElement holds the DataContext output, an
            // AffactRoomGUIDs element with one AffactRoomGUID child per GUID, and an
            // ActiveRoomsGuIDs element with one ActiveRoomsGuID child each. SetValues reads back
            // these same names.
            XmlElement selfElement = document.CreateElement(_XMLElementName);
            parentElement.AppendChild(selfElement);

            DataContext.WriteToXML(document, selfElement);

            XmlElement affactRoomElements = document.CreateElement("AffactRoomGUIDs");
            selfElement.AppendChild(affactRoomElements);
            // A null list still produces the empty wrapper element, which SetValues dereferences
            // when reading back.
            if (AffactRoomGUIDs!=null)
            {
                AffactRoomGUIDs.ForEach((a) => 
                {
                    XmlElement affactRoomElement = document.CreateElement("AffactRoomGUID");
                    affactRoomElement.InnerText = a;
                    affactRoomElements.AppendChild(affactRoomElement);
                });
            }

            XmlElement activeRoomElements = document.CreateElement("ActiveRoomsGuIDs");
            selfElement.AppendChild(activeRoomElements);
            if (ActiveRoomsGuIDs != null)
            {
                ActiveRoomsGuIDs.ForEach((a) =>
                {
                    XmlElement affactRoomElement = document.CreateElement("ActiveRoomsGuID");
                    affactRoomElement.InnerText = a;
                    activeRoomElements.AppendChild(affactRoomElement);
                });
            }
            
            // CurrentRoomGuID is passed by property name to XmlStringHelper.SetXmlAttribute, and
            // SetValues reads it back by the same name through SetValueFromXml.
            XmlStringHelper.SetXmlAttribute(this, "CurrentRoomGuID", selfElement);
        }

        /// <summary>
        /// 从Xml赋值
        /// </summary>
        /// <param name="parentElement"></param>
        internal void SetValues(XElement parentElement)
        {
            // Without a DrawingResult child, the method returns and leaves every field unchanged.
            if (parentElement.Element(_XMLElementName) == null)
	        {
		        return;
	        }
            XElement selfElement = parentElement.Element(_XMLElementName);

            // The caches are cleared together with the DataContext swap, so ActiveRooms and
            // CurrentRoom resolve against the newly loaded rooms instead of returning objects from
            // the old context.
            DataContext = new DataContext();
            _CurrentRoom = null;
            _ActiveRooms = null;
            DataContext.SetValues(selfElement);

            // Both GUID lists are rebuilt from scratch in document order, replacing their earlier
            // contents rather than merging with them.
            AffactRoomGUIDs = new List<string>();
            selfElement.Element("AffactRoomGUIDs").Elements("AffactRoomGUID").ToList().ForEach((a) =>
            {
                AffactRoomGUIDs.Add(a.Value);
            });
            ActiveRoomsGuIDs = new List<string>();
            selfElement.Element("ActiveRoomsGuIDs").Elements("ActiveRoomsGuID").ToList().ForEach((a) =>
            {
                ActiveRoomsGuIDs.Add(a.Value);
            });
            
            XmlStringHelper.SetValueFromXml(this, "CurrentRoomGuID", selfElement);
        }
#endregion // Xml

#endregion // Methods
    }
}
