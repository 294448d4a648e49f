/*
 * Adds ForEach and AddRange to ObservableCollection<T>; both do nothing when their arguments are
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class ObservableCollectionExtension
    {
        public static void ForEach<T>(this ObservableCollection<T> collection, Action<T> action)
        {
            if (action == null) return;
            if (collection == null) return;
            // Iterates a copy, so action may add or remove items without breaking the loop.
            collection.ToList().ForEach(action);
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            // Items are added one by one, so CollectionChanged fires once per item.
            foreach (var item in items)
            {
                collection?.Add(item);
            }
        }
    }
}
