/*
 * Raises events after each change to its contents. Inserts and removals fire ItemChanged with
 * NotifyActions.Add or Remove and the affected item, replacing an element through the indexer
 * fires ItemOverrided with the old and new values, and Clear fires ItemCleared with every removed
 * item. Each override lets the base collection change first and raises the event afterwards, so
 * handlers already see the updated list. Events are raised synchronously through protected virtual
 * On methods, which a subclass can override to intercept them. Of the nested argument classes' two
 * type parameters, T1 is used only by ItemChangedEventArgs, where it picks the NotifyActions enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace QUAVADOR.DotNetUtils.Component
{
    /// <summary>
    /// 变更通知列表
    /// </summary>
    /// <typeparam name="T">集合表类型</typeparam>
    public class NotifyList<T> : Collection<T>
    {
        public NotifyList()
            : base()
        {

        }
        /// <summary>
        /// The source is copied into a new List&lt;T&gt;, so later changes to it are not seen here;
        /// a null source throws from the List&lt;T&gt; constructor.
        /// </summary>
        public NotifyList(IEnumerable<T> collection)
            : base(new List<T>(collection))
        {

        }
        public event EventHandler<ItemClearEventArgs<T, T>> ItemCleared;
        public event EventHandler<ItemChangedEventArgs<T, T>> ItemChanged;
        public event EventHandler<ItemOverrideEventArgs<T, T>> ItemOverrided;

        /// <summary>
        /// 清空所有项时调用
        /// </summary>
        protected override void ClearItems()
        {
            // The snapshot must be taken before base.ClearItems empties the store; clearing an
            // empty list still raises ItemCleared, with an empty array.
            T[] arrayItems = this.ToArray();
            base.ClearItems();
            OnItemCleared(new ItemClearEventArgs<T, T>(arrayItems));
        }

        /// <summary>
        /// 插入表项时调用
        /// </summary>
        /// <param name="index">表项 索引</param>
        /// <param name="item">表项</param>
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            // The index is not passed on, so handlers learn what was added but not where.
            OnItemChanged(new ItemChangedEventArgs<T, T>(NotifyActions.Add, item));
        }

        /// <summary>
        /// Handlers run on the calling thread before the Add, Insert or Remove call returns.
        /// </summary>
        protected virtual void OnItemChanged(ItemChangedEventArgs<T, T> e)
        {
            if (this.ItemChanged != null)
            {
                ItemChanged(this, e);
            }
        }

        protected virtual void OnItemCleared(ItemClearEventArgs<T, T> e)
        {
            if (this.ItemCleared != null)
            {
                ItemCleared(this, e);
            }
        }

        protected virtual void OnItemOverrided(ItemOverrideEventArgs<T, T> e)
        {
            if (this.ItemOverrided != null)
            {
                ItemOverrided(this, e);
            }
        }

        /// <summary>
        /// 删除表项时调用
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal so the event can still carry it.
            T oldItem = this[index];
            base.RemoveItem(index);
            OnItemChanged(new ItemChangedEventArgs<T, T>(NotifyActions.Remove, oldItem));
        }

        /// <summary>
        ///设置表项时触发
        /// </summary>
        /// <param name="index">表项索引</param>
        /// <param name="item">表项</param>
        protected override void SetItem(int index, T item)
        {
            T oldItem = default(T);
            // If the index falls outside the list, OldData stays default(T).
            if (index >= 0 && index < this.Count)
            {
                oldItem = this[index];
            }
            base.SetItem(index, item);
            // When an element is assigned to its own index, OldData and NewData are the same
            // instance.
            OnItemOverrided(new ItemOverrideEventArgs<T, T>(oldItem, item));
        }

        /// <summary>
        /// 变更事件参数
        /// </summary>
        /// <typeparam name="T1">list类型</typeparam>
        /// <typeparam name="T2">表项数据类型</typeparam>
        public class ItemChangedEventArgs<T1, T2> : EventArgs
        {
            #region 属性

            /// <summary>
            /// 变更类型
            /// </summary>
            public NotifyList<T1>.NotifyActions ChangedAction { private set; get; }
            /// <summary>
            /// 变更事件
            /// </summary>
            public T2 Data { private set; get; }

            #endregion

            /// <param name="changedAction">变更类型</param>
            /// <param name="data">变更表项</param>
            public ItemChangedEventArgs(NotifyList<T1>.NotifyActions changedAction, T2 data)
            {
                this.ChangedAction = changedAction;
                this.Data = data;
            }
        }

        /// <summary>
        /// 表清空事件
        /// </summary>
        /// <typeparam name="T1">List类型</typeparam>
        /// <typeparam name="T2">表项数据类型</typeparam>
        public class ItemClearEventArgs<T1, T2> : EventArgs
        {
            /// <summary>
            /// 清空的的表项数组
            /// </summary>
            public T2[] Datas { private set; get; }

            public ItemClearEventArgs(T2[] data)
            {
                // The array is kept as given; from ClearItems it is the fresh snapshot, so no
                // other list shares it.
                this.Datas = data;
            }
        }

        /// <summary>
        /// 表项覆盖事件参数
        /// </summary>
        /// <typeparam name="T1">List类型</typeparam>
        /// <typeparam name="T2">表项数据类型</typeparam>
        public class ItemOverrideEventArgs<T1, T2> : EventArgs
        {
            /// <summary>
            /// 旧值
            /// </summary>
            public T2 OldData { private set; get; }
            /// <summary>
            /// 新值
            /// </summary>
            public T2 NewData { private set; get; }

            public ItemOverrideEventArgs(T2 oldData, T2 newData)
            {
                this.OldData = oldData;
                this.NewData = newData;
            }
        }

        /// <summary>
        /// 变更类型
        /// </summary>
        public enum NotifyActions
        {
            /// <summary>
            /// 增加
            /// </summary>
            Add = 0,
            /// <summary>
            /// 删除
            /// </summary>
            Remove = 1
        }
    }
}
