/*
 * Models a text note in a room: Content shown at ContentPosition with a marker at AnchorPosition,
 * tied to its room by GUID and registered in a DataContext. CreateComment builds and registers it.
 * Update, Move and Delete throw once IsDeleted is set, and Move also keeps the text out of every
 * other room. WriteToXML and SetValuesFromSelfElement write and read the same Content and RoomGUID
 * attributes and the two position child elements, then pass the shared fields to the base-class
 * overloads.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace GaiaDrawingEnginee.Attachment
{
    [DataContract(Namespace = "http://gaia.drawing.example")]
    public class Comment :DrawingElement
    {
        private const string _XMLElementName = "Comment";
        /// <summary>
        /// 文案
        /// </summary>
        [DataMember]
        public string Content { get; private set; }

        /// <summary>
        /// 文字位置-0.5
        /// </summary>
        [DataMember]
        public Vector3 ContentPosition { get; private set; }

        /// <summary>
        /// 标号位置
        /// </summary>
        [DataMember]
        public Vector3 AnchorPosition { get; private set; }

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
                // Looks the room up only while nothing is cached and a GUID exists; a null result
                // from GetRoom means the lookup runs again on the next access.
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                {
                    _room = this.DataContext.GetRoom(this.RoomGUID);
                }
                return _room;
            }
        }

        /// <summary>
        /// Gives the note a new GUID and adds it to the context as an attachment; room must be
        /// non-null since its GUID is read.
        /// </summary>
        public static Comment CreateComment(DataContext dataContent, GaiaRoom room,
            string content, Vector3 contentPosition, Vector3 anchorPosition)
        {
            var comment = new Comment()
            {
                RoomGUID = room.GUID,
                DataContext = dataContent,
                ContentPosition = contentPosition,
                AnchorPosition =  anchorPosition,
                GUID = Guid.NewGuid().ToString(),
                Content = content
            };

            dataContent.AddAttachment(comment);
            return comment;
        }

        internal void Update(string newContent)
        {
            if(this.IsDeleted)
            {
                throw new ExecutionEngineException("物体已经被删除");
            }

            this.Content = newContent;
        }

        internal void Move(Vector3 newContentPosition, Vector3 newAnchorPosition)
        {
            if (this.IsDeleted)
            {
                throw new ExecutionEngineException("物体已经被删除");
            }

            // Tests the new text position against every room except the note's own and throws if
            // it lies inside one. The anchor position is not tested. Because the assignments come
            // after this loop, a throw leaves both positions unchanged.
            this.DataContext.GetRooms().Where(t => t.GUID != this.RoomGUID).ToList().ForEach(_room =>
             {
                 if(newContentPosition.IsInRoom(_room))
                 {
                     throw new DrawingEngineeException("物体不能放到其他房间里面");
                 }
             });

            this.ContentPosition = newContentPosition;
            this.AnchorPosition = newAnchorPosition;
        }

        internal void Delete()
        {
            // A second Delete throws; the removal itself goes through
            // DataContext.DeleteAttachment.
            if (this.IsDeleted)
            {
                throw new ExecutionEngineException("物体已经被删除");
            }
            this.DataContext.DeleteAttachment(this);
        }


        public Comment Clone()
        {
            return this.Copy();
        }

        /// <summary>
        /// The names written here must match those read in SetValuesFromSelfElement, or a saved
        /// note will not load back.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            XmlStringHelper.SetXmlAttribute(this, "Content", selfElement);

            var xmlElement = document.CreateElement("ContentPosition");
            selfElement.AppendChild(xmlElement);
            this.ContentPosition.SetXmlElementAttributes(xmlElement);

            var secondElement = document.CreateElement("AnchorPosition");
            selfElement.AppendChild(secondElement);
            this.AnchorPosition.SetXmlElementAttributes(secondElement);

            // RoomGUID is written directly as an attribute, matching the direct Attribute read in
            // SetValuesFromSelfElement.
            selfElement.SetAttribute("RoomGUID", this.RoomGUID.ToString());
            this.WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {

            XmlStringHelper.SetValueFromXml(this, "Content", selfElement);

            // Vector3 is a struct, so assigning position copies it; ContentPosition keeps its
            // value when the same local is refilled for AnchorPosition below.
            var position = default(Vector3);
            position.SetValues(selfElement.Element("ContentPosition"));
            this.ContentPosition = position;

            position.SetValues(selfElement.Element("AnchorPosition"));
            this.AnchorPosition = position;

            // Attribute returns null when RoomGUID is absent, so an element without it makes this
            // line throw NullReferenceException.
            this.RoomGUID = selfElement.Attribute("RoomGUID").Value;
            this._SetValuesFromXmlElement(selfElement, dataContext);

        }

    }
}
