/*
 * Newtonsoft.Json JObject helpers for key lookup, string reads, merging two objects and building
 * an instance of a type. ConvertToInstance maps each JSON value to the property whose
 * DescriptionAttribute text equals its key. It sets string properties directly and fills generic
 * properties with a list built through CreateGeneric, whose elements come from calling
 * ConvertToInstance on each array item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class JObjectExt
    {
        public static bool IsContainKeyEx(this JObject jObject, string key)
        {
            // Property matches the name exactly, and a key whose value is JSON null still counts
            // as present.
            return jObject.Property(key) != null;
        }

        public static string GetValueEx(this JObject jObject, string key)
        {
            var re = "";
            if (jObject.TryGetValue(key, out var token))
            {
                // A missing key and a key whose value is JSON null both give the empty string.
                re = token?.ToString();
            }

            return re;
        }

        public static object ConvertToInstance(this JObject jObject, Type type)
        {
            //创建类型的实例
            var result = type.Assembly.CreateInstance(type.FullName);
            // The type needs a public parameterless constructor; CreateInstance runs before the
            // try, so its failure reaches the caller.
            try
            {
                var properties = result.GetType().GetProperties();
                foreach (var property in properties)
                {
                    //获取属性的标签
                    if (!(property.GetCustomAttribute(typeof(DescriptionAttribute), true) is DescriptionAttribute atDescription)) continue;
                    var atValue = atDescription.Description;
                    // The DescriptionAttribute text is the JSON key, and a missing key leaves the
                    // property at its default value.
                    var jValue = jObject[atValue];
                    if (jValue == null) continue;
                    var pType = property.PropertyType;
                    // Only string and generic properties are assigned; a property of any other
                    // type is skipped even when its key is present.
                    if (property.PropertyType == typeof(string))
                    {
                        var value = jValue.Value<string>();
                        property.SetValue(result, value);
                    }
                    else if (property.PropertyType.IsGenericType)
                    {
                        // Any generic property is filled with a List of its first type argument. A
                        // value that is not an array, or an element that is not an object, throws
                        // into the catch below, and the properties after it are left unset.
                        var genericT = pType.GetGenericArguments().First();
                        var list = CreateGeneric(typeof(List<>), genericT);

                        if (list == null) continue;
                        var method = list.GetType().GetMethods().FirstOrDefault(t => t.Name == "Add");
                        if (method != null)
                        {
                            foreach (var item in (JArray)jValue)
                            {
                                var itemObject = (JObject)item;
                                var instance = itemObject.ConvertToInstance(genericT);
                                method.Invoke(list, new object[] { instance });
                            }
                        }

                        property.SetValue(result, list);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is written to the console, and the partly filled instance is still
                // returned.
                Console.WriteLine(e);
            }

            return result;
        }

        public static object CreateGeneric(Type generic, Type innerType, params object[] args)
        {
            var specificType = generic.MakeGenericType(new[] { innerType });
            // args select the constructor; with no args the parameterless one runs, so (List<>,
            // typeof(Foo)) gives an empty List<Foo>.
            return Activator.CreateInstance(specificType, args);
        }

        public static JObject Merge(this JObject jObject, JObject jObject2)
        {
            var re = new JObject();
            var olist = new List<JObject> { jObject, jObject2 };
            foreach (var o in olist)
            {
                foreach (var v in o)
                {
                    // The second object's keys are written after the first's, so its value wins on
                    // a duplicate key; {a:1,b:2} merged with {b:3} gives {a:1,b:3}.
                    re[v.Key] = v.Value;
                }
            }

            return re;
        }
    }
}
