/*
 * Represents the house as a drawing element that stores its height and reads its rooms from the
 * DataContext it belongs to. Height changes only through SetHeight or when loaded from XML.
 * WriteToXML and SetValues store and restore it as the Height attribute of a GaiaHouse child
 * element, then hand the shared element data to the DrawingElement base.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace GaiaDrawingEnginee
{
    [DataContract(Namespace = "http://Gaia.example")]
    /// <summary>
    /// 房屋
    /// </summary>
    public class GaiaHouse:DrawingElement
    {
        #region Properties

        [DataMember]
        /// <summary>
        /// 房屋的总高度单位cm
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// 房屋中的所有房间
        /// </summary>
        public List<GaiaRoom> Rooms
        {
            // Rooms are not stored here; each read asks DataContext.GetRooms, so the list reflects
            // the context's current rooms.
            get
            {
                return DataContext.GetRooms();
            }
        }

        /// <summary>
        /// 节点名称
        /// </summary>
        private const string _XMLElementName = "GaiaHouse";

        #endregion // Properties

        #region Methods
        /// <summary>
        /// 设置高度
        /// </summary>
        /// <param name="height"></param>
        public void SetHeight(int height)
        {
            Height = height;
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public GaiaHouse Clone()
        {
            return this.Copy(); 
        }

        #region Xml

        /// <summary>
        /// 转成Xml
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parentElement"></param>
        internal void WriteToXML(XmlDocument document, XmlElement parentElement)
        {
            XmlElement selfElement = document.CreateElement(_XMLElementName);
            parentElement.AppendChild(selfElement);
            // Height is written as a plain integer string, the form that int.Parse reads back in
            // SetValues.
            selfElement.SetAttribute("Height", Height.ToString());            

            WriteToXML(selfElement);
        }


        /// <summary>
        /// 从Xml赋值
        /// </summary>
        /// <param name="parentElement"></param>
        internal void SetValues(XElement parentElement, DataContext dataContext)
        {
            // A missing GaiaHouse child leaves Height and the base data unchanged.
            if (parentElement.Element(_XMLElementName) == null)
            {
                return;
            }
            XElement selfElement = parentElement.Element(_XMLElementName);

            Height = int.Parse(selfElement.Attribute("Height").Value); 

            // The base helper receives the same child element and the caller's DataContext.
            _SetValuesFromXmlElement(selfElement,dataContext);
        }

        #endregion // Xml

        #endregion // Methods
    }
}
