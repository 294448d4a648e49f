/*
 * Small dictionary helpers: AddUpdate inserts a key or overwrites its value, and GetValue reads a
 * value without throwing for absent keys.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class IDictionaryExtend
    {
        public static void AddUpdate(this IDictionary<string, object> dic, string key, string value)
        {
            if (dic.ContainsKey(key))
            {
                dic[key] = value;
            }
            else
            {
                dic.Add(key, value);
            }
        }

        public static void AddUpdate(this IDictionary<string, string> dic, string key, string value)
        {
            if (dic.ContainsKey(key))
            {
                dic[key] = value;
            }
            else
            {
                dic.Add(key, value);
            }
        }

        /// <summary>
        /// A null key returns default(V) before TryGetValue, which throws on a null key for
        /// Dictionary; an absent key also yields default, so a stored default looks the same as a
        /// missing one.
        /// </summary>
        public static V GetValue<K, V>(this IDictionary<K, V> dic, K key)
        {
            if (key == null)
            {
                return default;
            }
            dic.TryGetValue(key, out V result);
            return result;
        }
    }
}
