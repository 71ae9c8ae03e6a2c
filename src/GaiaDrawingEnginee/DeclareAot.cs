/*
 * Declares support types for the drawing engine: a holder of concrete generic collections over the
 * drawing element types, size specifications that write and read themselves as XML attributes, an
 * attachment base registered for data-contract serialization, and plain vector holders.
 * Specification3 extends Specification2 through virtual overrides, adding Height and delegating
 * Length and Width to the base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;
using System.Xml;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Xml.Linq;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// Each private field initializer constructs one closed generic collection over a drawing
    /// element or reflection type, so creating an instance instantiates all of them; the class has
    /// no public members.
    /// </summary>
    public class DeclareAot
    {
        private IReDoUndoStatus _;

        #region Aot构建列表

        private List<GaiaRoom> rooms = new List<GaiaRoom>();
        private List<GaiaWall> walls = new List<GaiaWall>();
        private List<GaiaPoint> points = new List<GaiaPoint>();
        private List<Comment> comments = new List<Comment>();
        private List<DoubleFaceAttachment> doubleFaceAttachments = new List<DoubleFaceAttachment>();
        private List<RoomFloorMark> roomFoorMarks = new List<RoomFloorMark>();
        private List<WallMark> wallMarks = new List<WallMark>();
        private List<GaiaHouse> house = new List<GaiaHouse>();
        private Stack<DrawingResult> stackDrawingReulst = new Stack<DrawingResult>();
        private List<PropertyInfo> propertyInfos = new List<PropertyInfo>();
        private Dictionary<Type, List<PropertyInfo>> mObjectPropertyInfos = new Dictionary<Type, List<PropertyInfo>>();
        int? abcd = 0;
        private IEnumerable<GaiaRoom> rooms2 = new List<GaiaRoom>();
        private IEnumerable<GaiaWall> walls2 = new List<GaiaWall>();
        private IEnumerable<GaiaPoint> points2 = new List<GaiaPoint>();
        private IEnumerable<Comment> comments2 = new List<Comment>();
        private IEnumerable<GaiaHouse> house2 = new List<GaiaHouse>();
        private IEnumerable<DoubleFaceAttachment> doubleFaceAttachments2 = new List<DoubleFaceAttachment>();
        private IEnumerable<RoomFloorMark> roomFoorMarks2 = new List<RoomFloorMark>();
        private IEnumerable<WallMark> wallMarks2 = new List<WallMark>();
        #endregion


    }

    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Specification2
    {
        [DataMember()]
        public int Length { get; set; }

        [DataMember()]
        public int Width { get; set; }


        /// <summary>
        /// Writes each size through int.ToString under its property name, and SetValues reads the
        /// same names back, so a Length of 1200 becomes "1200" and parses back to 1200.
        /// </summary>
        internal virtual void SetXmlElementAttributes(XmlElement element)
        {
            element.SetAttribute("Length", this.Length.ToString());
            element.SetAttribute("Width", this.Width.ToString());
        }

        /// <summary>
        /// int.Parse throws FormatException on non-integer text, and a missing attribute makes
        /// Attribute return null, so .Value throws.
        /// </summary>
        internal virtual void SetValues(XElement element)
        {
            this.Length = int.Parse(element.Attribute("Length").Value);
            this.Width = int.Parse(element.Attribute("Width").Value);
        }
    }

    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Specification3 : Specification2
    {

        [DataMember()]
        public int Height { get; set; }

        /// <summary>
        /// Height is set before the base sizes, so the attributes are written in the order Height,
        /// Length, Width; reading is by name, so the order does not matter there.
        /// </summary>
        internal override void SetXmlElementAttributes(XmlElement element)
        {
            element.SetAttribute("Height", this.Height.ToString());
            base.SetXmlElementAttributes(element);
        }

        internal override void SetValues(XElement element)
        {
            // A missing or bad Height throws before Length and Width are read.
            this.Height = int.Parse(element.Attribute("Height").Value);
            base.SetValues(element);
        }
    }

    /// <summary>
    /// KnownType lets DataContractSerializer resolve these two subclasses wherever an
    /// AttachmentBase is declared.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    [KnownType(typeof(DoubleFaceAttachment))]
    [KnownType(typeof(RoomFloorMark))]
    public abstract class AttachmentBase : DrawingElement
    {
        public abstract AttachmentType Type { get; }
    }


    public class BoxPoint
    {
        public DirectionType PositionType { get; set; }
        public Vector3 Point { get; set; }

    }

    public class BoxPointToLine
    {

        public DirectionType PositionType { get; set; }
        public Vector3 BoxPoint { get; set; }
        public Vector3 LinePoint { get; set; }
        public float Distance { get; set; } 

    }


    public class CadLine
    {
        public Vector3 startPoint { get; set; }
        public Vector3 endPoint { get; set; }

    }
}
