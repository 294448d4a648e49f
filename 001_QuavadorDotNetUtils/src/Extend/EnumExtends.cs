/*
 * Reflection helpers for enums: they read a member's DescriptionAttribute text, list an enum's
 * values, build an int-backed enum type at runtime from a key-to-name dictionary, and convert a
 * value to a target type. ChangeType unwraps Nullable<T>, parses enums from strings or numbers,
 * and wraps values into single-argument generic types. Otherwise it falls back to
 * Convert.ChangeType. Each CreateEnum call defines a new dynamic assembly holding a module named
 * after the enum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class EnumExtends
    {
        /// <summary>   
        /// 获取枚举变量值的 Description 属性   
        /// </summary>   
        /// <param name="enumName">枚举变量</param>   
        /// <returns>Description属性</returns>      
        public static string GetDescription(this Enum enumName)
        {
            var str = "";
            // ToString of a single defined member gives its name, which GetField finds. A combined
            // flags value or an undefined number gives text such as "A, B" or "5" that matches no
            // field. Then fieldInfo is null, da is null, and the exception below is raised.
            var fieldInfo = enumName.GetType().GetField(enumName.ToString());
            var da = GetDescriptAttr(fieldInfo);
            if (da != null && da.Length > 0)
            {
                str = da[0].Description;
            }
            else
            {
                throw new ArgumentException(string.Format("{0} 未能找到对应的枚举描述.", enumName), "enumName");
            }

            return str;
        }

        private static DescriptionAttribute[] GetDescriptAttr(FieldInfo fieldInfo)
        {
            // A null field passes through as null, which GetDescription treats the same as a field
            // without the attribute.
            return (DescriptionAttribute[])fieldInfo?.GetCustomAttributes(typeof(DescriptionAttribute), false);
        }

        /// <summary>
        /// 遍历枚举类型
        /// </summary>
        public static Array GetEnums<T>()
        {
            // T must be an enum type, otherwise Enum.GetValues throws ArgumentException.
            return Enum.GetValues(typeof(T));
        }

        /// <summary>
        /// 运行时创建枚举类型
        /// </summary>
        /// <param name="enumname">枚举名称</param>
        /// <param name="dic">键值对（值必须从0开始）</param>
        /// <returns></returns>
        public static Type CreateEnum(string enumname, Dictionary<int, string> dic)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();
            const string enumAssemblyName = "EnumAssembly";
            // If an assembly named EnumAssembly is already loaded, its AssemblyName is reused for
            // the new dynamic assembly; otherwise a fresh name is created.
            var loadedAssembly = assemblies.FirstOrDefault(t => t.GetName().Name == enumAssemblyName);
            var assemblyName = loadedAssembly == null ? new AssemblyName(enumAssemblyName) : loadedAssembly.GetName();

            var enumAssemblyBuilder =
                currentDomain.DefineDynamicAssembly(assemblyName,
                    AssemblyBuilderAccess.RunAndSave);
            // The module name joins the assembly name and the enum name, so an enum named Color
            // gives the module EnumAssemblyColor.
            var dynamicModule = enumAssemblyBuilder.DefineDynamicModule(enumAssemblyName + enumname);
            var eb = dynamicModule.DefineEnum(enumname, TypeAttributes.Public, typeof(int));
            // A null or empty dictionary returns typeof(string) instead of an enum type, and the
            // builder defined above never creates its type.
            if (dic.IsNullOrEmptyExt()) return typeof(string);
            foreach (var d in dic)
            {
                // Each value becomes a member name and its key that member's int value;
                // {0:"Red",1:"Green"} gives Red = 0 and Green = 1.
                eb.DefineLiteral(d.Value, d.Key);
            }
            return eb.CreateType();
        }

        /// <summary>
        /// 转换数值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static object ChangeType(object value, Type targetType)
        {
            // For Nullable<T> a null value stays null and any other value is converted to T.
            if (targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                //处理可空类型
                if (value == null) return null;
                var nullConverter = new NullableConverter(targetType);
                var forType = nullConverter.UnderlyingType;
                return ChangeType(value, forType);
            }

            // A null value with a non-Nullable generic target gets a new instance from the
            // target's parameterless constructor.
            if (value == null && targetType.IsGenericType)
                return Activator.CreateInstance(targetType);

            if (value == null)
                return null;

            // An exact type match returns the same object without conversion.
            if (targetType == value.GetType())
                return value;

            if (targetType.IsEnum)
            {
                var str = value as string;
                if (str != null)
                {
                    // An empty string becomes "0", which Enum.Parse reads as the numeric value 0.
                    // Other strings are trimmed first, so " Red " and " 2 " both parse.
                    if (str.IsNullOrEmptyExt()) str = "0";
                    str = str.Trim();
                    return Enum.Parse(targetType, str);
                }
                else
                {
                    // Non-string values such as 3 go through Enum.ToObject, which accepts integral
                    // values even when no member has that value.
                    return Enum.ToObject(targetType, value);
                }
            }
            if (!targetType.IsInterface && targetType.IsGenericType)
            {
                // The value is converted to the first type argument and passed to a one-argument
                // constructor; target List<int> with value "5" converts to 5 and calls new
                // List<int>(5).
                Type innerType = targetType.GetGenericArguments()[0];
                object innerValue = ChangeType(value, innerType);
                return Activator.CreateInstance(targetType, new[] { innerValue });
            }

            if (value is string && targetType == typeof(Guid))
                return new Guid(value as string);

            if (value is string && targetType == typeof(Version))
                return new Version(value as string);

            // Values that are not IConvertible are returned unchanged, so the result need not be
            // of targetType.
            if (!(value is IConvertible))
                return value;

            return Convert.ChangeType(value, targetType);
        }
    }
}
