/*
 * Copies string properties between objects and XML attributes by property name, using reflection
 * through ObjectPropertyManager.GetPropertyInfos.
 */
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace GaiaDrawingEnginee
{
    public static class XmlStringHelper
    {
        /// <summary>
        /// Reads the named property, also through a non-public getter, and writes it as an
        /// attribute of the same name. A null value writes nothing and a non-string value throws. A
        /// missing name throws, and so does SingleOrDefault when the name matches more than one
        /// property.
        /// </summary>
        public static void SetXmlAttribute(this object obj, string propertyName, XmlElement element)
        {
            PropertyInfo property = ObjectPropertyManager.GetPropertyInfos(obj.GetType()).SingleOrDefault(t => t.Name == propertyName);
            if (property == null)
                throw new System.Exception("未找到属性名称，请确认此属性可读可写.(" + propertyName + ",Type=" + obj.GetType().ToString() +
                                           ")");
            object resultObj = property.GetGetMethod(true).Invoke(obj, null);
            if (resultObj == null)
                return;
            if (resultObj.GetType() != typeof(string))
                throw new System.Exception("只有属性类型是string的，才可以调用此方法(SetXmlAttribute).(" + propertyName + ",Type=" +
                                           obj.GetType().ToString() + ")");
            element.SetAttribute(propertyName, resultObj.ToString());
        }

        public static void SetValueFromXml(this object obj, string propertyName, XElement element)
        {
            var property =
                ObjectPropertyManager.GetPropertyInfos(obj.GetType()).SingleOrDefault(t => t.Name == propertyName);
            if (property == null)
                throw new System.Exception("未找到属性名称，请确认此属性可读可写.(" + propertyName + ",Type=" + obj.GetType().ToString() +
                                           ")");

            string propertyValueStr = null;
            // A missing attribute leaves the string null, so the property is set to null rather
            // than left as it was.
            if (element.Attribute(XName.Get(propertyName)) != null)
            {
                propertyValueStr = element.Attribute(XName.Get(propertyName)).Value;
            }

            property.SetValue(obj, propertyValueStr, null);
        }
    }
}
