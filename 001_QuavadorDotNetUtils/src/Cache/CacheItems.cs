/*
 * Caches values under string keys in the dictionary it inherits, filled by caller-supplied
 * loaders. The first GetItem call runs the full loader, if one was given, and merges everything it
 * returns. Each call then turns its parameter into a key, with createKey or else ToString, and
 * looks it up. On a miss the optional miss loader runs and its entries are merged before the value
 * or default(ItemT) is returned.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Cache
{
    /// <summary>
    /// 缓存数据
    /// </summary>
    /// <typeparam name="ParameterT">参数类型</typeparam>
    /// <typeparam name="ItemT">数据类型</typeparam>
    public class CacheItems<ParameterT, ItemT> : Dictionary<string,ItemT>
    {
        /// <summary>
        /// Becomes true only after a full load finishes and is never reset, so after one successful
        /// full load that loader is not called again.
        /// </summary>
        public bool IsLoad { get; private set;}

        private Func<ParameterT, Dictionary<string, ItemT>> m_LoadAllItems;
        
        private Func<ParameterT, Dictionary<string, ItemT>> m_LoadMissItems;

        private Func<ParameterT, string> m_CreateKey;

        public CacheItems(Func<ParameterT, Dictionary<string, ItemT>> loadAllItems)
            : this(loadAllItems, null, null)
        { }
        public CacheItems(Func<ParameterT, Dictionary<string, ItemT>> loadAllItems, Func<ParameterT, string> createKey)
            : this(loadAllItems, null, createKey) { }
        public CacheItems(Func<ParameterT, Dictionary<string, ItemT>> loadAllItems, Func<ParameterT, Dictionary<string, ItemT>> loadMissItems)
            : this(loadAllItems, loadMissItems, null) { }
        public CacheItems(Func<ParameterT, Dictionary<string, ItemT>> loadAllItems, Func<ParameterT, Dictionary<string, ItemT>> loadMissItems, Func<ParameterT, string> createKey)
        {
            this.m_LoadAllItems = loadAllItems;
            this.m_LoadMissItems = loadMissItems;
            this.m_CreateKey = createKey;
        }

        public ItemT GetItem(ParameterT key)
        {
            ItemT result = default(ItemT);
            //未加载
            if (!this.IsLoad && this.m_LoadAllItems != null)
            {
                // The full loader receives the first requested parameter; if it throws, IsLoad
                // stays false and the next call tries again.
                Dictionary<string, ItemT> loadItems = this.m_LoadAllItems(key);
                foreach (var item in loadItems)
                 {
                     // Assigning through the indexer lets a later entry overwrite an earlier one
                     // instead of throwing on a duplicate key.
                     this[item.Key] = item.Value;
                 }
                this.IsLoad = true;
            }

            string strKey = null;
            if (this.m_CreateKey == null)
            {
                strKey = key.ToString();
            }
            else
            {
                strKey = this.m_CreateKey(key);
            }

            if (this.TryGetValue(strKey, out result))
            {
                return result;
            }
            else if (this.m_LoadMissItems != null)
            {
                Dictionary<string, ItemT> loadItems = this.m_LoadMissItems(key);
                foreach (var item in loadItems)
                {
                    this[item.Key] = item.Value;
                }

                // Both branches return result, which TryGetValue has set to default when the key
                // is absent. Example: for key "a" the miss loader returns only "b", so "b" is
                // cached, default is returned, and the next "a" call loads again.
                if (loadItems.TryGetValue(strKey, out result))
                {
                    return result;
                }
                else
                {
                    return result;
                }
            }

            return result;
        }
    }
}
