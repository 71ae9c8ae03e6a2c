using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// Marker on one wall (socket, box, beam, column, flue...), with a type, a position in plan
    /// units (y is the height of its centre) and a specification, linked to its wall by GUID.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.example")]
    public class WallMark : AttachmentBase
    {
        public override AttachmentType Type
        {
            get { return AttachmentType.WallMark; }
        }

        [DataMember]
        public WallMarkType WallMarkType { get; private set; }

        [DataMember]
        public Vector3 Position { get; private set; }

        [DataMember]
        public Specification3 Specification { get; private set; }

        /// <summary>
        /// Set once the user has given the mark its size.
        /// </summary>
        [DataMember]
        public bool isSetted { get; private set; }

        [DataMember]
        internal string WallGUID { get; private set; }

        private GaiaWall _wall;
        /// <summary>
        /// Resolved lazily from WallGUID and cached, like Beam.Room.
        /// </summary>
        public GaiaWall Wall
        {
            get
            {
                if (_wall == null && !string.IsNullOrEmpty(WallGUID))
                {
                    _wall = DataContext.GetWall(WallGUID);
                }
                return _wall;
            }
        }

        /// <summary>
        /// Creates a mark on the wall and registers it with the data context.
        /// </summary>
        internal static WallMark CreateWallBeam(DataContext dataContent, GaiaWall wall, WallMarkType markType, Vector3 position, Specification3 specification)
        {
            var mark = new WallMark()
            {
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContent,
                WallGUID = wall.GUID,
                WallMarkType = markType,
                Position = position,
                Specification = specification,
            };
            dataContent.AddAttachment(mark);
            return mark;
        }

        /// <summary>
        /// Creates a column or flue on the length wall of its notch; it sits centred on that wall,
        /// at the height the caller gives.
        /// </summary>
        internal static WallMark CreateWallColumnOrflue(DataContext dataContent, GaiaWall lengthWall, WallMarkType markType, Vector3 position, Specification3 specification)
        {
            var mark = CreateWallBeam(dataContent, lengthWall, markType, position, specification);
            var inWall = mark.getWallColumnInWallPosition(specification);
            mark.Position = new Vector3(inWall.x, position.y, inWall.z);
            return mark;
        }

        /// <summary>
        /// The walls that form the sides of this column's notch.
        /// </summary>
        public List<GaiaWall> getWallColumnWidthRelationWalls()
        {
            return DataContext.GetWalls().Where(t => t.widthRelationWallColumnGUID == GUID).ToList();
        }

        /// <summary>
        /// Centre of a column of the given length on its wall: half the length from the wall's
        /// start, at the mark's current height.
        /// </summary>
        public Vector3 getWallColumnInWallPosition(Specification3 specification)
        {
            var point = Vector3.MoveTowards(Wall.StartingPoint.ToVector3(), Wall.EndingPoint.ToVector3(), specification.Length / 2);
            return new Vector3(point.x, Position.y, point.z);
        }

        /// <summary>
        /// A wall beam is never longer than its wall: its length is cut to the floored wall
        /// length. The specification is replaced, not changed in place, because undo copies share
        /// it.
        /// </summary>
        internal void SetWallBeamWidth()
        {
            var wallLength = Mathf.FloorToInt(Wall.GetWallRealDistance());
            if (Specification.Length > wallLength)
            {
                Specification = new Specification3() { Length = wallLength, Width = Specification.Width, Height = Specification.Height };
            }
        }

        /// <summary>
        /// Sets size and position; a size the user gave also marks the mark as set.
        /// </summary>
        internal void UpdateSpecificationAndPosition(Specification3 specification, Vector3 newPosition, bool isUserSet = false)
        {
            if (IsDeleted)
            {
                throw new ExecutionEngineException("WallMark has been deleted.");
            }
            Specification = specification;
            Position = newPosition;
            if (isUserSet)
            {
                isSetted = true;
            }
        }

        internal void Move(Vector3 newPosition)
        {
            if (IsDeleted)
            {
                throw new ExecutionEngineException("WallMark has been deleted.");
            }
            Position = newPosition;
        }

        /// <summary>
        /// Position on the floor plane: x and z.
        /// </summary>
        public Vector2 MyV2Position()
        {
            return new Vector2(Position.x, Position.z);
        }

        internal void Delete()
        {
            if (IsDeleted)
            {
                throw new ExecutionEngineException("WallMark has been deleted.");
            }
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        public WallMark Clone()
        {
            return this.Copy();
        }

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("WallMarkType", WallMarkType.ToString());
            selfElement.SetAttribute("isSetted", isSetted.ToString());
            XmlStringHelper.SetXmlAttribute(this, "WallGUID", selfElement);

            XmlElement positionElement = document.CreateElement("Position");
            selfElement.AppendChild(positionElement);
            Position.SetXmlElementAttributes(positionElement);

            XmlElement specificationElement = document.CreateElement("Specification");
            selfElement.AppendChild(specificationElement);
            Specification.SetXmlElementAttributes(specificationElement);
            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            WallMarkType = (WallMarkType)Enum.Parse(typeof(WallMarkType), selfElement.Attribute("WallMarkType").Value);
            isSetted = bool.Parse(selfElement.Attribute("isSetted").Value);
            XmlStringHelper.SetValueFromXml(this, "WallGUID", selfElement);

            var position = default(Vector3);
            position.SetValues(selfElement.Element("Position"));
            Position = position;

            Specification = new Specification3();
            Specification.SetValues(selfElement.Element("Specification"));
            _SetValuesFromXmlElement(selfElement, dataContext);
        }
    }
}
