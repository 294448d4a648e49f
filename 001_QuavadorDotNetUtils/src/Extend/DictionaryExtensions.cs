/*
 * Appends a value to the list kept under a key, so that a dictionary of lists groups values by
 * key.
 */
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class DictionaryExtensions
    {
        // 根据键分组值
        public static void AddGroupValue<K, V>(this Dictionary<K /*键*/, List<V> /*值*/> dic, K key, V value)
        {
            List<V> values;
            // 如果不存在键时增加键并进行初始化
            if (!dic.TryGetValue(key, out values))
            {
                // The same list reference goes into the dictionary, so adding to values afterwards
                // updates the stored entry; duplicate values are kept.
                values = new List<V>();
                dic.Add(key, values);
            }

            // 再添加值
            values.Add(value);
        }
    }
}
