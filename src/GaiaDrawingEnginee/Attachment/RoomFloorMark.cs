// 地面标识
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// A marker on a room's floor. It holds the room's GUID, a 3D position and a display
    /// specification, and its Type is always RoomFloorMark.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.example")]
    public class RoomFloorMark : AttachmentBase
    {
        private const string _XMLElementName = "RoomFloorMark";

        /// <summary>
        /// WALL API
        /// </summary>
        public override AttachmentType Type
        {
            get { return AttachmentType.RoomFloorMark; }
        }

        [DataMember]
        public RoomFloorMarkType RoomFloorMarkType { get; private set; }

        [DataMember]
        public Vector3 Position { get; private set; }

        [DataMember]
        internal string RoomGUID { get; private set; }

        /// <summary>
        /// Room is looked up through the DataContext on first access and then cached. A null result
        /// is not cached, so the lookup is repeated on the next access.
        /// </summary>
        private GaiaRoom _room;
        public GaiaRoom Room
        {
            get
            {
                if (_room == null && string.IsNullOrEmpty(this.RoomGUID) == false)
                {
                    _room = DataContext.GetRoom(this.RoomGUID);
                }
                return _room;
            }
        }
        [DataMember]
        public Specification3 Specification { get; private set; }   // specification to display

        #region 

        /// <summary>
        /// Projects the position onto the floor plane by keeping x and z and dropping y. For
        /// example, (3, 0.5, 7) becomes (3, 7).
        /// </summary>
        public Vector2 PositionToV2()
        {
            return new Vector2(Position.x, Position.z);
        }

        #endregion

        #region CreateAttachment / Delete
        /// <summary>
        /// room must be non-null because its GUID is read. The marker is registered with the
        /// DataContext before it is returned.
        /// </summary>
        internal static RoomFloorMark CreateRoomFloorMark(
            DataContext dataContent, GaiaRoom room, RoomFloorMarkType markerType, Vector3 position, Specification3 specification)
        {
            RoomFloorMark RoomFloorMark = new RoomFloorMark()
            {
                Position = position,
                RoomFloorMarkType = markerType,
                GUID = Guid.NewGuid().ToString(),
                RoomGUID = room.GUID,
                DataContext = dataContent,
                Specification = specification
            };

            dataContent.AddAttachment(RoomFloorMark);

            return RoomFloorMark;
        }
        /// <summary>
        /// Like Move and Delete, this throws once IsDeleted is set.
        /// </summary>
        internal void UpdateSpecification(Specification3 specification)
        {
            if (IsDeleted)
            {
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            }

            this.Specification = specification;
        }
        internal void Move(Vector3 newPosition)
        {
            if (IsDeleted)
            {
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            }

            this.Position = newPosition;
        }
        #endregion

        /// <summary>
        /// Unlike DoubleFaceAttachment.Delete, this method does not set IsDeleted itself before
        /// removing the marker from the DataContext.
        /// </summary>
        internal void Delete()
        {
            if (IsDeleted)
            {
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            }

            DataContext.DeleteAttachment(this);
        }

        #region Redo/Undo
        public RoomFloorMark Clone()
        {
            return CloneExtension.Copy(this);
        }
        #endregion

        #region Write/Read
        /// <summary>
        /// Writes the type as an attribute, and Position and Specification as child elements. The
        /// base-class overload writes shared state last.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("RoomFloorMarkType", this.RoomFloorMarkType.ToString());

            XmlElement positionElement = document.CreateElement("Position");
            selfElement.AppendChild(positionElement);
            Vector3Extensions.SetXmlElementAttributes(this.Position, positionElement);

            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);

            XmlElement specificationElement = document.CreateElement("Specification");
            selfElement.AppendChild(specificationElement);
            this.Specification.SetXmlElementAttributes(specificationElement);
            this.WriteToXML(selfElement);
        }

        /// <summary>
        /// Position and Specification are read without null checks, so both elements must be
        /// present. The base class then reads its own state.
        /// </summary>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            this.RoomFloorMarkType = (RoomFloorMarkType)Enum.Parse(typeof(RoomFloorMarkType), selfElement.Attribute("RoomFloorMarkType").Value);

            this.Position = new Vector3();
            Vector3 localPostion = new Vector3();

            Vector3Extensions.SetValues(ref localPostion, selfElement.Element("Position"));

            this.Position = localPostion;

            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);

            this.Specification = new Specification3();
            this.Specification.SetValues(selfElement.Element("Specification"));

            this._SetValuesFromXmlElement(selfElement, dataContext);
        }
        #endregion

    }
}
