/*
 * Extension methods for copying objects. ToXmlString and ToObject convert an object to UTF-8 XML
 * text through DataContractSerializer and back again. Copy creates a new instance and copies the
 * properties that ObjectPropertyManager lists for the type.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace GaiaDrawingEnginee
{
    #region 序列化-反序列化  object2string
    public static class DataContractSerializerHelper
    {
        /// <summary>
        /// 序列化-object转string
        /// </summary>
        /// <param name="obj">要序列化成string的object对象</param>
        /// <returns>object序列化成string之后的字符串</returns>
        public static string ToXmlString(this object obj)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The serializer is built for the runtime type, so a null obj throws at GetType.
                DataContractSerializer formatter = new DataContractSerializer(obj.GetType());
                formatter.WriteObject(memoryStream, obj);
                string result = Encoding.UTF8.GetString(memoryStream.ToArray());
                return result;
            }
        }

        /// <summary>
        /// 反序列化-string到object
        /// </summary>
        /// <typeparam name="T">object具体类型</typeparam>
        /// <param name="str">object序列化之后的字符串</param>
        /// <returns>序列化之前的object对象</returns>
        public static T ToObject<T>(this string str)
        {
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
            {
                // Any exception from ReadObject or from the cast to T reaches the caller.
                var formatter = new DataContractSerializer(typeof(T));
                try
                {
					object materials1 = formatter.ReadObject(memoryStream);
					return (T)materials1;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
    }
    #endregion

    #region Clone用扩展
    /// <summary>
    /// T类型（引用类型或值类型）的扩展方法：深度克隆
    /// </summary>
    public static class CloneExtension
    {
        //T t是this作用域，C#3.0扩展方法
        public static T Copy<T>(this T t) where T : new()
        {
            // A null t gives default(T). Properties are taken from typeof(T), so members that
            // exist only on a derived runtime type are not copied.
            if (t == null) return default(T);
            object returObj = new T();
            ObjectPropertyManager
                .GetPropertyInfos(typeof(T))
                .ForEach(_property =>
                         {
                             if (!_property.CanRead) return;
                             if (!_property.CanWrite) return;
                             // GetGetMethod(true) also returns non-public getters. Each value is
                             // assigned to the copy as it stands, so a reference-typed property of
                             // the copy refers to the same object as in t.
                             var value = _property.GetGetMethod(true).Invoke(t, null);
                             if (value != null) value.ToString();
                             _property.SetValue(returObj, value, null);
                         });

            return (T)returObj;
        }
    }
    #endregion
}
