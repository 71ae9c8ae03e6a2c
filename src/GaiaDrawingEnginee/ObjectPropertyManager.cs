/*
 * Caches, per type, the properties marked [DataMember] that have both a getter and a setter; Copy
 * reads this list. The lookup covers instance and static members, public or not, and finds the
 * attribute through inheritance. The first request for a type builds the list under a lock on the
 * dictionary, checking again inside so that a thread which waited on the lock does not add the key
 * twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;


namespace GaiaDrawingEnginee
{
    public class ObjectPropertyManager
    {
        private static Dictionary<Type, List<PropertyInfo>> mObjectPropertyInfos = new Dictionary<Type, List<PropertyInfo>>();

        public static List<PropertyInfo> GetPropertyInfos(Type type)
        {
         
            if (!mObjectPropertyInfos.ContainsKey(type))
            {
                lock (mObjectPropertyInfos)
                {
                    if (!mObjectPropertyInfos.ContainsKey(type))
                    {
                        mObjectPropertyInfos.Add(type, _GetPropertyInfos(type));
                    }
                }
            }
            return mObjectPropertyInfos[type];
        }

        private static List<PropertyInfo> _GetPropertyInfos(Type type)
        {
            var propertyInfos = type.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).ToList();

            var returnProperties = new List<PropertyInfo>();

            propertyInfos.ForEach(_propertyInfo =>
            {
                if (_propertyInfo.GetCustomAttributes(typeof(DataMemberAttribute), true).Count() > 0)
                {
                    if (_propertyInfo.CanRead && _propertyInfo.CanWrite)
                    {
                        returnProperties.Add(_propertyInfo);
                    }
                    else
                    {
                        // Nothing is cached for a type that fails this check, so every later
                        // request for it throws again.
                        throw new DrawingEngineeException("Property:" + _propertyInfo.Name + " can't be read or write ,but the property has [DataMember] attribute");
                    }
                }
            });
            return returnProperties;
        }
    }
}
