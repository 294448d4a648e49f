/*
 * Extension method returning the first attribute of type T declared directly on a type, or null.
 */
using System;
using System.Linq;

namespace QUAVADOR.DotNetUtils
{
    public static class RefletcExtend
    {
        /// <summary>
        /// 获取类型中的指定特性
        /// </summary>
        public static T GetAttribute<T>( this Type type) where T : Attribute
        {
            return (T)type.GetCustomAttributes(typeof(T), false).FirstOrDefault();
        }
    }
}
