/*
 * Child list of one tree node that wraps a List and keeps each member's Parent in step with
 * membership. Every insertion path (the Add overloads, AddRange, Insert and the indexer setter)
 * sets the node's Parent to the owner. Every removal path (Remove, RemoveAt, Clear and indexer
 * replacement) sets the departing node's Parent to null. No duplicate check is made, so a node
 * added twice appears twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.DotNetUtils.Component
{
    /// <summary>
    /// <see cref="ZentanorTreeNode"/> 树节点的集合。
    /// </summary>
    [Serializable()]
    public class ZentanorTreeNodeCollection : IList<ZentanorTreeNode>
    {

        /// <summary>
        /// Node whose children this list holds; it is written into the Parent of each node added.
        /// </summary>
        private ZentanorTreeNode m_Owner;

        private List<ZentanorTreeNode> m_Items = new List<ZentanorTreeNode>();

        /// <summary>
        /// Internal, so only code in this assembly creates a collection bound to an owner.
        /// </summary>
        internal ZentanorTreeNodeCollection(ZentanorTreeNode owner)
        {
            m_Owner = owner;
        }


        /// 创建新的子节点对象，并将其追加到整个节点集合的末尾。
        public ZentanorTreeNode Add()
        {
            // A null second argument binds to the string-text overload, since string is more
            // specific than object.
            return Add(null, null, null);
        }

        /// <summary>创建新的子节点对象，并将其追加到整个节点集合的末尾。</summary>
        /// <param name="value">新节点的数据对象。</param>
        public ZentanorTreeNode Add(object value)
        {
            return Add(value, null, null);
        }

        /// <summary>创建新的子节点对象，并将其追加到整个节点集合的末尾。</summary>
        /// <param name="strText">新节点的显示文本。</param>
        public ZentanorTreeNode Add(string strText)
        {
            return Add(null, strText, null);
        }

        /// <summary>将现有的树节点追加到整个节点集合的末尾。</summary>
        /// <param name="item">要加入的树节点。</param>
        public void Add(ZentanorTreeNode item)
        {
            // Appends first and then sets Parent; the three-argument Add overloads funnel through
            // here after building the node.
            m_Items.Add(item);
            item.Parent = m_Owner;
        }

        /// <summary>创建新的子节点对象，并将其追加到整个节点集合的末尾。</summary>
        /// <param name="value">新节点的数据对象。</param>
        /// <param name="tag">新节点的标记对象。</param>
        public ZentanorTreeNode Add(object value, object tag)
        {
            // tag is typed object, so this call goes to the object-tag overload rather than the
            // text one.
            return Add(value, tag, null);
        }

        /// <summary>创建新的子节点对象，并将其追加到整个节点集合的末尾。</summary>
        /// <param name="value">新节点的数据对象。</param>
        /// <param name="strText">新节点的显示文本。</param>
        public ZentanorTreeNode Add(object value, string strText)
        {
            return Add(value, strText, null);
        }

        /// <summary>创建新的子节点对象，并将其追加到整个节点集合的末尾。</summary>
        /// <param name="value">新节点的数据对象。</param>
        /// <param name="tag">新节点的标记对象。</param>
        /// <param name="nodes">新节点的子节点集合。</param>
        public ZentanorTreeNode Add(object value, object tag, ZentanorTreeNode[] nodes)
        {
            // The node's constructor receives the child array as given; the new node gets its
            // Parent only when it is appended.
            ZentanorTreeNode node = new ZentanorTreeNode(value, tag, nodes);
            this.Add(node);
            return node;
        }

        /// <summary>创建新的子节点对象，并将其追加到整个节点集合的末尾。</summary>
        /// <param name="value">新节点的数据对象。</param>
        /// <param name="strText">新节点的显示文本。</param>
        /// <param name="nodes">新节点的子节点集合。</param>
        public ZentanorTreeNode Add(object value, string strText, ZentanorTreeNode[] nodes)
        {
            ZentanorTreeNode node = new ZentanorTreeNode(value, strText, nodes);
            this.Add(node);
            return node;
        }

        public void AddRange(IEnumerable<ZentanorTreeNode> collection)
        {
            // Nodes are added one at a time in enumeration order, each getting its Parent set.
            foreach (var item in collection)
            {
                this.Add(item);
            }
        }

        public void Clear()
        {
            // Parents are cleared before the list is emptied, so every former child ends with a
            // null Parent.
            foreach (ZentanorTreeNode item in m_Items)
            {
                item.Parent = null;
            }
            m_Items.Clear();
        }

        public bool Contains(ZentanorTreeNode item)
        {
            return m_Items.Contains(item);
        }

        public void CopyTo(ZentanorTreeNode[] array, int arrayIndex)
        {
            m_Items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return m_Items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public IEnumerator<ZentanorTreeNode> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        public int IndexOf(ZentanorTreeNode item)
        {
            return m_Items.IndexOf(item);
        }

        public void Insert(int index, ZentanorTreeNode item)
        {
            // List.Insert allows an index equal to Count, which appends; an index out of range
            // throws before any Parent changes.
            m_Items.Insert(index, item);
            item.Parent = m_Owner;
        }

        public bool Remove(ZentanorTreeNode item)
        {
            // Parent is reset only when a node was actually found; List.Remove removes just the
            // first equal entry.
            if (m_Items.Remove(item))
            {
                item.Parent = null;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void RemoveAt(int index)
        {
            // The node is read first so its Parent can be cleared after removal; an invalid index
            // throws before anything changes.
            ZentanorTreeNode item = this[index];
            m_Items.RemoveAt(index);
            item.Parent = null;
        }

        public void Sort(IComparer<ZentanorTreeNode> comparer)
        {
            // List.Sort is not stable, so nodes that compare equal may change order; Parents are
            // untouched.
            m_Items.Sort(comparer);
        }

        public void Sort(Comparison<ZentanorTreeNode> comparison)
        {
            m_Items.Sort(comparison);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        public ZentanorTreeNode this[int index]
        {
            get
            {
                return m_Items[index];
            }
            set
            {
                // The old node is cleared before the new one is set, so writing the same node back
                // at its own index still leaves its Parent as the owner.
                ZentanorTreeNode item = m_Items[index];
                m_Items[index] = value;
                item.Parent = null;
                value.Parent = m_Owner;
            }
        }

        /// <summary>获取 <see cref="QUAVADOR.DotNetUtils.Component.ZentanorTreeNodeCollection"/> 列表所属的 <see cref="QUAVADOR.DotNetUtils.Component.ZentanorTreeNode"/>。</summary>
        internal ZentanorTreeNode Owner
        {
            get
            {
                return m_Owner;
            }
        }

        /// <summary>
        /// Returns a copy; changing the copy alters neither this collection nor any Parent.
        /// </summary>
        public List<ZentanorTreeNode> ToList()
        {
            return new List<ZentanorTreeNode>(this.m_Items.ToArray());
        }
    }

}
