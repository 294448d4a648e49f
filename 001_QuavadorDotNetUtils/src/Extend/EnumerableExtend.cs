/*
 * Helpers for non-generic IEnumerable that count, copy, index and cast items by enumerating the
 * sequence from its start. A null-or-empty check treats a string as empty only when it has no
 * characters. Each call enumerates the sequence anew.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class EnumerableExtend
    {
        public static int GetCount(this IEnumerable items)
        {
            return items.Cast<object>().Count();
        }

        public static object[] GetArrary(this IEnumerable items)
        {
            // Copies the elements into an object array.
            return (from object item in items select item).ToArray();
        }

        public static T[] GetArraryT<T>(this IEnumerable items)
        {
            // Each item is cast directly to T, so a mismatched item throws InvalidCastException,
            // whereas ToList below skips such items.
            return items.Cast<object>().Select(value => (T)value).ToArray();
        }

        public static object GetByIndex(this IEnumerable items, int intIndex)
        {
            var intTemp = 0;
            // intTemp counts items as the filter visits them, so only the item at position
            // intIndex passes. An index outside 0..count-1 walks the whole sequence and returns
            // null.
            return (from object item in items where intIndex == intTemp++ select item).FirstOrDefault();
        }

        public static T GetByIndexT<T>(this IEnumerable items, int intIndex)
        {
            // An out-of-range index gives null, and unboxing null to a value type T throws
            // NullReferenceException.
            return (T)items.GetByIndex(intIndex);
        }

        public static List<T> ToList<T>(this IEnumerable items)
        {
            // OfType drops null items and items not of type T.
            return items.OfType<T>().ToList();
        }

        public static bool IsNotNullEmptyExt(this IEnumerable items)
        {
            return !items.IsNullOrEmptyExt();
        }

        public static bool IsNullOrEmptyExt(this IEnumerable items)
        {
            if (items == null) return true;
            if (items is string @s)
            {
                return string.IsNullOrEmpty(@s);
            }
            else
            {
                // Non-string sequences are enumerated in full just to test whether they are empty.
                return items.GetCount() == 0;
            }
        }
    }
}
