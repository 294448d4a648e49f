/*
 * Classifies .NET types against the value and key types that Revit extensible storage fields
 * accept, and maps a stored Field back to a matching .NET type. A static constructor fills two
 * shared type sets once. IsEffectiveContent and IsEffectiveKey look types up in them, and
 * IsEffectiveArray and IsEffectiveMap reuse those lookups on the generic arguments of IList<T> or
 * IDictionary<K,V>. GetFileType goes the other way, building the IList or IDictionary type for
 * array and map fields, and GetEntitySetMethod picks the reflection handle for Entity's
 * string-keyed Set.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// RVT数据存取工具类
    /// </summary>
    public class ExtensibleStorageUtil
    {
        #region Fields and Properties
        /// <summary>
        /// Value types accepted for simple fields, array elements and map values; filled once by
        /// the static constructor and only read afterwards.
        /// </summary>
        static HashSet<Type> ContentTypes { get; set; } = new HashSet<Type>();
        #endregion


        #region Constructor

        /// <summary>
        /// Runs before the first use of any static member, so both type sets are populated before
        /// any Is* check reads them.
        /// </summary>
        static ExtensibleStorageUtil()
        {
            InitData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Types allowed as map keys: a narrower set than ContentTypes, without float, double, XYZ,
        /// UV or Entity.
        /// </summary>
        static HashSet<Type> KeyTypes { get; set; } = new HashSet<Type>();

        /// <summary>
        /// 初始化内容值
        /// </summary>
        private static void InitData()
        {
            ContentTypes.Add(typeof(bool));
            ContentTypes.Add(typeof(byte));
            ContentTypes.Add(typeof(short));
            ContentTypes.Add(typeof(int));
            ContentTypes.Add(typeof(float));
            ContentTypes.Add(typeof(double));
            ContentTypes.Add(typeof(ElementId));
            ContentTypes.Add(typeof(Guid));
            ContentTypes.Add(typeof(string));
            ContentTypes.Add(typeof(XYZ));
            ContentTypes.Add(typeof(UV));
            ContentTypes.Add(typeof(Entity));


            KeyTypes.Add(typeof(bool));
            KeyTypes.Add(typeof(byte));
            KeyTypes.Add(typeof(short));
            KeyTypes.Add(typeof(int));
            KeyTypes.Add(typeof(ElementId));
            KeyTypes.Add(typeof(Guid));
            KeyTypes.Add(typeof(string));

        }

        /// <summary>
        /// 是否为有效值类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsEffectiveContent(Type type)
        {
            return ContentTypes.Contains(type);
        }

        /// <summary>
        /// 是否为有效的键类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsEffectiveKey(Type type)
        {
            return KeyTypes.Contains(type);
        }

        /// <summary>
        /// 是否为有效的一维数组
        /// </summary>
        /// <param name="type"></param>
        /// <param name="contentType">数组内容类型</param>
        /// <returns></returns>
        public static bool IsEffectiveArray(Type type, out Type contentType)
        {
            contentType = null;
            // Accepts the type itself when it is a closed IList<T>; otherwise it searches the
            // implemented interfaces by the full name of IList`1. For List<string> this yields
            // IList<string> and contentType string, while a type with no IList<T> returns false
            // with contentType null.
            var interfaceType = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>)
                ? type
                : type.GetInterface( typeof(IList<>).FullName);
            if (interfaceType == null)
            {
                return false;
            }
            Type valueType = interfaceType.GetGenericArguments()
                        ?.FirstOrDefault();

            var flag = valueType != null && IsEffectiveContent(valueType);
            if (flag)
            {
                contentType = valueType;
            }
            return flag;
        }

        /// <summary>
        /// 是否为有效的字典集
        /// </summary>
        /// <param name="type"></param>
        /// <param name="outKeyType"></param>
        /// <param name="outValueTYpe"></param>
        /// <returns></returns>
        public static bool IsEffectiveMap(Type type, out Type outKeyType, out Type outValueTYpe)
        {
            outKeyType = null;
            outValueTYpe = null;
            var interfaceType = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)
                ? type
                : type.GetInterface(typeof(IDictionary<,>).FullName);
            if (interfaceType == null)
            {
                return false;
            }
            // Example: Dictionary<string, XYZ> passes with key string and value XYZ.
            // Dictionary<double, int> fails because double is not a key type, and both out values
            // stay null.
            Type keyType = interfaceType.GetGenericArguments()
                ?.FirstOrDefault();
            Type valueType = interfaceType.GetGenericArguments()
                ?.ElementAtOrDefault(1);
            var flag = keyType != null && valueType != null && IsEffectiveKey(keyType) && IsEffectiveContent(valueType);
            if (flag)
            {
                outKeyType = keyType;
                outValueTYpe = valueType;
            }
            return flag;
        }

        /// <summary>
        /// 是否为自定义类
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsCoustomStorage(Type type)
        {
            // Matches by the interface's full name among the type's implemented interfaces, so
            // passing the ICoustomStorage interface type itself returns false.
            var interfaceType = type.GetInterface(typeof(ExtensibleStorage.ICoustomStorage).FullName);
           return interfaceType != null;
        }

        /// <summary>
        /// 获取储存类泛型的set字段赋值方法
        /// </summary>
        /// <returns></returns>
        public static System.Reflection.MethodInfo GetEntitySetMethod()
        {
            // Scans public instance methods named Set and returns the first whose two parameters
            // start with a string field name, or null if none matches.
            var methods = typeof(Entity).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (var method in methods)
            {
                if (method.Name != "Set")
                {
                    continue;
                }
                var args = method.GetParameters();
                if (args.Length == 2 && args[0].ParameterType == typeof(string))
                {
                    return method;
                }
            }
            return null;
        }

        /// <summary>
        /// 用于字段文件读取
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static Type GetFileType(Field field)
        {
            // Array fields become IList<ValueType>, map fields IDictionary<KeyType, ValueType>,
            // and any other container the plain ValueType. For example, a map field with string
            // keys and int values gives IDictionary<string, int>, the same shape IsEffectiveMap
            // accepts.
            return ((field.ContainerType == ContainerType.Array) ? typeof(IList<>).MakeGenericType(new Type[1] { field.ValueType }) : ((field.ContainerType != ContainerType.Map) ? field.ValueType : typeof(IDictionary<,>).MakeGenericType(new Type[2] { field.KeyType, field.ValueType })));

        }
        #endregion

    }
}
