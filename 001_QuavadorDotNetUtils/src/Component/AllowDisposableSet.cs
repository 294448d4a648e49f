/*
 * Keeps IAllowDisposable items and disposes each one as it leaves the set. Clear, Remove and
 * RemoveAt dispose the removed items, and assigning through the indexer disposes the item being
 * replaced. Dispose only calls Clear, so it goes through the same per-item disposal. Adding is not
 * overridden and disposes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace QUAVADOR.DotNetUtils.Component
{
    /// <summary>
    /// 释放可释放类集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AllowDisposableSet<T> : Collection<T>, IDisposable where T : IAllowDisposable
    {
        #region Overrides
        protected override void ClearItems()
        {
            IList<T> list = this.Items;
            if (list != null)
            {
                foreach (T item in list)
                {
                    // Items are disposed while they are still in the list; if one Dispose throws,
                    // base.ClearItems is not reached and every item stays in the set.
                    item.Dispose();
                }
            }
            base.ClearItems();
        }
        #endregion
        #region IDisposable Members
        /// <summary>
        /// 释放所有资源
        /// </summary>
        public virtual void Dispose()
        {
            this.Clear();
        }
        /// <summary>
        /// 删除指定索引号的值
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            if (index >= 0 && index < this.Count)
            {
                this[index].Dispose();
            }
            base.RemoveItem(index);
        }
        protected override void SetItem(int index, T item)
        {
            if (index >= 0 && index < this.Count)
            {
                // Assigning the instance already at that index still disposes it first, and the
                // disposed instance is then stored again.
                this[index].Dispose();
            }
            base.SetItem(index, item);
        }
        #endregion
    }
}
