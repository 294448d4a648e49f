/*
 * Conversion and reflection helpers on object and string: a null-safe ToString, Convert-based int
 * conversion, splitting without empty entries, and a null-or-empty test. A further helper fills an
 * object's properties from a callback that receives each property's DescriptionAttribute text.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class ObjectExtend
    {
        public static string ToStr(this object obj)
        {
            var result = "";
            if (obj == null) return result;
            try
            {
                // Exceptions thrown while converting, including those from a type's own ToString,
                // leave the result as the empty string.
                result = Convert.ToString(obj);
            }
            catch (Exception)
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// 转换为整数（字符串、枚举等）
        /// </summary>
        public static int ToInt(this object obj)
        {
            // Convert.ToInt32 returns 0 for null and rounds halves to the nearest even number (2.5
            // gives 2). It throws on unparsable strings and out-of-range values.
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按分隔符拆分并去掉空项
        /// </summary>
        public static string[] SplitRemoveEmpty(this string value, string separator)
        {
            // "a,,b," split on "," gives ["a","b"].
            return value.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 对象是否为空
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this object obj)
        {
            // Only null and "" count as empty; whitespace strings and empty collections do not.
            return obj == null || obj as string == "";
        }

        /// <summary>
        /// 对象是否不为空值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsNotNullEmpty(this object obj)
        {
            return !obj.IsNullOrEmpty();
        }

        /// <summary>
        /// 遍历每个属性的描述值，并调用func获得字符
        /// </summary>
        public static void ReflectSetPropertyValue<T>(this T mode, object values, Func<object, string, string> func)
        {
            // Uses the runtime type of mode, so a derived type's properties are included even when
            // T is a base type.
            var arrInfo = mode.GetType().GetProperties();
            foreach (var refectInfo in arrInfo)
            {
                // Properties without a DescriptionAttribute still reach func, with a null
                // description.
                var description = refectInfo.GetCustomAttribute<DescriptionAttribute>()?.Description;
                var objValue = "";
                try
                {
                    objValue = func(values, description);
                }
                catch (Exception)
                {
                    // ignored
                }

                // An exception in func, or a null or empty result, leaves the property unchanged.
                // Otherwise Convert.ChangeType converts the string, turning "12" into 12 for an
                // int property, and a failed conversion throws out of the method.
                if (!objValue.IsNotNullEmpty()) continue;
                //准换类型
                refectInfo.SetValue(mode, Convert.ChangeType(objValue, refectInfo.PropertyType));
            }
        }
    }
}
