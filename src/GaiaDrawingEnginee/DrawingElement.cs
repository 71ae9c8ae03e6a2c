/*
 * Base class for drawing elements: each has a GUID identity, a deletion flag and an attached
 * DataContext, and is written to and read back from XML attributes. Reading also re-attaches the
 * element to the given DataContext before any values are set.
 */
using System.Xml;
using System.Xml.Linq;

namespace GaiaDrawingEnginee
{
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.drawing.example")]
    public abstract class DrawingElement
    {
        [System.Runtime.Serialization.DataMember]
        public string GUID { get; protected set; }

        [System.Runtime.Serialization.DataMember]
        public bool IsDeleted { get; protected set; }

        /// <summary>
        /// Not marked as a DataMember, so it is not serialized and must be supplied through
        /// ResetDataContext.
        /// </summary>
        public DataContext DataContext { get; protected set; }

        public bool HasRender { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Requires the exact same runtime type, so two different subclasses sharing a GUID are
            // unequal.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return GUID == ((DrawingElement)obj).GUID;
        }

        internal void ResetDataContext(DataContext dataContext)
        {
            DataContext = dataContext;
        }

        public override int GetHashCode()
        {
            // Hashes only GUID, matching Equals.
            return GUID.GetHashCode();
        }

        protected void WriteToXML(XmlElement selfElement)
        {
            XmlStringHelper.SetXmlAttribute(this, nameof(GUID), selfElement);
            // Written as "True" or "False", which bool.Parse reads back.
            selfElement.SetAttribute(nameof(IsDeleted), IsDeleted.ToString());
        }

        protected void _SetValuesFromXmlElement(XElement selfElement, DataContext dataContext)
        {
            ResetDataContext(dataContext);
            XmlStringHelper.SetValueFromXml(this, nameof(GUID), selfElement);
            // Throws if the IsDeleted attribute is missing or not a boolean string.
            IsDeleted = bool.Parse(selfElement.Attribute(nameof(IsDeleted)).Value);
        }
    }
}
