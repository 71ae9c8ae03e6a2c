/*
 * Models a beam placed in a room as a position plus a Specification3, tied to its room by GUID and
 * registered in a DataContext. CreateBeam builds and registers an instance. UpdateSpecification,
 * Move and Delete throw instead of acting once IsDeleted is set. WriteToXML and
 * SetValuesFromSelfElement mirror each other: they write and read the same Position and
 * Specification child elements and RoomGUID attribute, then pass the shared fields to the
 * base-class overloads.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace GaiaDrawingEnginee.Attachment
{
    [DataContract(Namespace = "http://gaia.drawing.example")]
    public class Beam : AttachmentBase
    {
        private const string _XMLElementName = "Beam";
        public override AttachmentType Type
        {
            get{ return AttachmentType.Beam;}
        }

        /// <summary>
        /// 绘制的点
        /// </summary>
        [DataMember]
        public Vector3 Position { get; private set; }

        /// <summary>
        /// Cache for Room; stays null until a lookup by RoomGUID returns a room.
        /// </summary>
        private GaiaRoom _room;
        /// <summary>
        /// 所属房间GUID
        /// </summary>
        [DataMember]
        internal string RoomGUID { get; private set; }

        /// <summary>
        /// 所属房间
        /// </summary>
        public GaiaRoom Room
        {
            get
            {
                // Looks the room up only while nothing is cached and a GUID exists; if GetRoom
                // yields null, the lookup is repeated on the next access.
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                {
                    _room = this.DataContext.GetRoom(this.RoomGUID);
                }
                return _room;
            }
        }
        /// <summary>
        /// 规格说明，文字，行动，位置，方向
        /// </summary>
        [DataMember]
        public Specification3 Specification { get; private set; }


        /// <summary>
        /// Assigns a fresh GUID and registers the beam with the context before returning it; room
        /// must be non-null because its GUID is read here.
        /// </summary>
        internal static Beam CreateBeam(DataContext dataContent, GaiaRoom room, Vector3 position, Specification3 specification)
        {
            var Beam = new Beam()
            {
                Position = position,
                GUID = Guid.NewGuid().ToString(),
                RoomGUID = room.GUID,
                 DataContext = dataContent,
                Specification = specification,
            };

            dataContent.AddAttachment(Beam);
            return Beam;
        }

        internal void UpdateSpecification(Specification3 specification, Vector3 newPosition)
        {
            // Specification and position are replaced together, so a caller cannot update one
            // without supplying the other.
            if(this.IsDeleted)
            {
                throw new ExecutionEngineException("地标已经删除.");
            }
            this.Specification = specification;
            this.Position = newPosition;
        }

        internal void Move(Vector3 newPosition)
        {
            if (this.IsDeleted)
            {
                throw new ExecutionEngineException("地标已经删除.");
            }

            this.Position = newPosition;
        }


        public Beam()
        {

        }

        internal void Delete()
        {
            // A second Delete throws, so callers must check IsDeleted first; the removal itself is
            // done by DataContext.DeleteAttachment.
            if(this.IsDeleted)
            {
                throw new ExecutionEngineException("地标已经删除.");
            }
            this.DataContext.DeleteAttachment(this);
        }


        public Beam Clone()
        {
            return this.Copy();
        }

        /// <summary>
        /// The Position and Specification element names and the RoomGUID attribute written here are
        /// the ones SetValuesFromSelfElement reads back, so they must change together.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            var xmlElement = document.CreateElement("Position");
            selfElement.AppendChild(xmlElement);
            this.Position.SetXmlElementAttributes(xmlElement);
      
            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);

            var specElement = document.CreateElement("Specification");
            selfElement.AppendChild(specElement);
            this.Specification.SetXmlElementAttributes(specElement);


            // Writes the fields shared with the base type through the single-argument overload.
            this.WriteToXML(selfElement);
         }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
 
            this.Position = default(Vector3);

            // Position returns a copy of the struct, so the value is filled in a local and then
            // assigned to the property.
            var position = default(Vector3);

            position.SetValues(selfElement.Element("Position"));

            this.Position = position;

            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);

            this.Specification = new Specification3();
            this.Specification.SetValues(selfElement.Element("Specification"));
            // Base-class fields are read last, with the same dataContext that was passed in.
            this._SetValuesFromXmlElement(selfElement, dataContext);
        }
    }
}
