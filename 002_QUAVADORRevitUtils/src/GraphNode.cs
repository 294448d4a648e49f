using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// T is the concrete subclass, so Parent, Children and GetRoot return that type without casts.
    /// </summary>
    public class GraphNode<T> where T : GraphNode<T>
    {

        /// <summary>
        /// Keeps each child's Parent in step with membership on every insert, replace, remove and
        /// clear.
        /// </summary>
        public class GraphNodeCollection<N> : ObservableCollection<N>
           where N : GraphNode<N>
        {
            private N m_Parent;

            internal GraphNodeCollection(N parent)
            {
                m_Parent = parent;
            }

            protected override void ClearItems()
            {
                // Parents are detached before base clearing, while the items can still be
                // enumerated.
                foreach (var item in this)
                {
                    if (item != null)
                    {
                        item.Parent = null;
                    }
                }
                base.ClearItems();
            }

            protected override void InsertItem(int index, N item)
            {
                base.InsertItem(index, item);
                // Parent is set after the base insert, so the item is in the list by the time the
                // link exists.
                item.Parent = m_Parent;
            }

            protected override void RemoveItem(int index)
            {
                // The parent is cleared before removal, while this[index] still points at the
                // item.
                if (this[index] != null)
                {
                    this[index].Parent = null;
                }
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, N item)
            {
                if (this[index] != null)
                {
                    this[index].Parent = null;
                }
                base.SetItem(index, item);
                item.Parent = m_Parent;
            }

            /// <summary>
            /// Adds the range.
            /// </summary>
            /// <param name="items">The items.</param>
            public void AddRange(IEnumerable<N> items)
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }

            /// <summary>
            /// Reverses this instance.
            /// </summary>
            public void Reverse()
            {
                // Items is reversed in place without raising a collection change, and Parent links
                // are not touched. The cast relies on the collection's backing list being a List
                // of T.
                var list = this.Items as List<T>;
                if (list != null)
                {
                    list.Reverse();
                }
            }
        }
        /// <summary>
        /// A fixed key in the reference dictionary that stores the value used by SetClass and
        /// GetClass.
        /// </summary>
        private const string CLASS = "{8576A703-2562-4613-896D-C97E362AA238}";

        /// <summary>
        /// The m_ dic reference
        /// </summary>
        protected Dictionary<string, object> m_DicRef = new Dictionary<string, object>();
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphNode{T}"/> class.
        /// </summary>
        public GraphNode()
        {
            // The collection is given this node as the parent assigned to every child added later.
            Children = new GraphNodeCollection<T>(this as T);
        }


        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }


        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
        public GraphNodeCollection<T> Children { get; private set; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public T Parent { get; private set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }


        #region 图上数量信息
        /// <summary>
        /// Gets the root.
        /// </summary>
        /// <returns>T.</returns>
        public T GetRoot()
        {
            T node = this as T;
            if (node == null) return node;
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node;
        }


        /// <summary>
        /// 获取深度，根节点为1
        /// </summary>
        /// <value>The deep.</value>
        public int Deep
        {
            get
            {
                int deep = 1;
                T node = this as T;
                if (node == null) return deep;
                // The root counts as depth 1, so a child of the root is 2.
                while (node.Parent != null)
                {
                    node = node.Parent;
                    deep++;
                }
                return deep;
            }
        }


        /// <summary>
        /// 获取末尾子元素，
        /// </summary>
        /// <returns>List&lt;T&gt;.</returns>
        public List<T> GetLeaves()
        {
            // Breadth-first walk; a childless node returns itself.
            List<T> result = new List<T>();
            Queue<T> queue = new Queue<T>();
            queue.Enqueue(this as T);
            while (queue.Any())
            {
                T next = queue.Dequeue();
                if (next != null)
                {
                    if (next.Children.Count == 0)
                    {
                        result.Add(next);
                    }
                    else
                    {
                        next.Children.ToList().ForEach(c => queue.Enqueue(c));
                    }
                }
            }
            return result;
        }



        #endregion
        /// <summary>
        /// Sets the reference.
        /// </summary>
        /// <typeparam name="V">The type of the v.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="refObject">The reference object.</param>
        public void SetRef<V>(String key, V refObject)
        {
            m_DicRef[key] = refObject;
        }

        /// <summary>
        /// Gets the reference.
        /// </summary>
        /// <typeparam name="V">The type of the v.</typeparam>
        /// <param name="key">The key.</param>
        /// <returns>V.</returns>
        public V GetRef<V>(String key)
        {
            // A missing key gives default(V), and a stored value of another type throws
            // InvalidCastException.
            if (!m_DicRef.ContainsKey(key)) return default(V);
            return (V)m_DicRef[key];
        }

        /// <summary>
        /// Sets the class.
        /// </summary>
        /// <typeparam name="V">The type of the v.</typeparam>
        /// <param name="className">Name of the class.</param>
        public void SetClass<V>(V className)
        {
            SetRef(CLASS, className);
        }
        /// <summary>
        /// Gets the class.
        /// </summary>
        /// <typeparam name="V">The type of the v.</typeparam>
        /// <returns>V.</returns>
        public V GetClass<V>()
        {
            return GetRef<V>(CLASS);
        }

    }

}
