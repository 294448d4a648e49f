/*
 * Formats date strings and DateTime values with a default "yyyy-MM-dd HH:mm:ss" pattern, and
 * unboxes objects into DateTime with a fallback value.
 */
using System;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class DateTimeExtend
    {
        public static string ToDateTimeStr(this string strValue, string strFormat = "yyyy-MM-dd HH:mm:ss")
        {
            DateTime value;
            // A failed parse leaves value at DateTime.MinValue, so "abc" comes out as "0001-01-01
            // 00:00:00".
            DateTime.TryParse(strValue, out value);
            return value.ToStringExt(strFormat);
        }

        public static string ToStringExt(this DateTime dt, string strFormat = "yyyy-MM-dd HH:mm:ss")
        {
            return dt.ToString(strFormat);
        }

        /// <summary>
        /// 将对象转换为DateTime
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(this Object v)
        {
            return v.ToDateTime(DateTime.Now);
        }

        /// <summary>
        /// 将对象转换为DateTime
        /// </summary>
        /// <param name="v"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(this Object v, DateTime defaultValue)
        {
            // null and DBNull give defaultValue; any other value must be a boxed DateTime, because
            // the cast throws InvalidCastException for strings and other types.
            if (v != null && v != DBNull.Value)
            {
                return (DateTime)v;
            }
            return defaultValue;
        }
    }
}
