/*
 * A tree node carries a Value, display Text and a free Tag, along with a child collection created
 * on first use and a raw parent link. Navigation such as siblings, Level, Path and TopNode is
 * worked out afresh on each read from m_Parent and the parent's child list. The owning tree is
 * found by climbing m_Parent to a node with m_Tree set, which for ZentanorTree is its hidden root.
 * Parent returns null in place of that root. A node not under any tree acts as the top of its own
 * detached tree.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Component
{
    /// <summary>
    /// 树节点
    /// </summary>
    [Serializable]
    public class ZentanorTreeNode : ICloneable
    {
        #region Fields
        private ZentanorTreeNodeCollection m_Nodes = null;
        /// <summary>
        /// Raw link; for a top-level node it points at the tree's hidden root, and Parent gives the
        /// public view. FirstNode, LastNode, Index, NextNode, PrevNode and Tree read this field
        /// directly.
        /// </summary>
        internal ZentanorTreeNode m_Parent = null;
        private object m_Tag;
        private string m_Text;
        /// <summary>
        /// Set by ZentanorTree on its root; a node without it asks its parent.
        /// </summary>
        private ZentanorTree m_Tree = null;
        private object m_Value = null;
        #endregion

        public ZentanorTreeNode()
        {
        }

        public ZentanorTreeNode(object value)
        {
            m_Value = value;
        }

        public ZentanorTreeNode(object value, string text)
        {
            m_Value = value;
            m_Text = text;
        }

        public ZentanorTreeNode(object value, object tag, ZentanorTreeNode[] nodes)
        {
            m_Value = value;
            m_Tag = tag;
            // A null array leaves the node with no children and with no child collection.
            if (nodes != null)
            {
                // The collection is created with this node as owner; parent links are set by
                // ZentanorTreeNodeCollection.Add.
                ZentanorTreeNodeCollection listNodes = this.Nodes;
                for (int i = 0; i < nodes.Length; i++)
                {
                    listNodes.Add(nodes[i]);
                }
            }
        }

        public ZentanorTreeNode(object value, string text, object tag)
        {
            m_Value = value;
            m_Text = text;
            m_Tag = tag;
        }

        public ZentanorTreeNode(object value, string text, ZentanorTreeNode[] nodes)
        {
            m_Value = value;
            m_Text = text;
            if (nodes != null)
            {
                ZentanorTreeNodeCollection listNodes = this.Nodes;
                for (int i = 0; i < nodes.Length; i++)
                {
                    listNodes.Add(nodes[i]);
                }
            }
        }

        /// <summary>
        /// 复制此实例不包含父节点
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: Value and Tag are shared with this node, while children, parent and
            // tree are not carried over, so the copy is a detached leaf.
            ZentanorTreeNode node = new ZentanorTreeNode();
            node.m_Value = m_Value;
            node.Text = m_Text;
            node.m_Tag = m_Tag;
            return node;
        }

        /// <summary>
        /// 合并数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        private T[] CombineArray<T>(T[] first, T[] second)
        {
            // Example: lengths 2 and 3 give a 5-element array, with second starting at index 2; a
            // null argument throws on Length.
            T[] combined = new T[first.Length + second.Length];
            Array.Copy(first, 0, combined, 0, first.Length);
            Array.Copy(second, 0, combined, first.Length, second.Length);
            return combined;
        }

        private void GetAllNodes(ZentanorTreeNode node, List<ZentanorTreeNode> listItems)
        {
            // Same pre-order walk as ZentanorTree's helper; reading node.Nodes creates an empty
            // collection on nodes that had none.
            if (node != null && node.Nodes.Count > 0)
            {
                foreach (ZentanorTreeNode item in node.Nodes)
                {
                    listItems.Add(item);
                    GetAllNodes(item, listItems);
                }
            }
        }

        /// <summary>
        /// 从Value值转换值类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetValue<T>()
        {
            // This is a direct cast, and a boxed value unboxes only to its exact type. A stored
            // int read as long throws InvalidCastException, and a null Value read as a
            // non-nullable value type throws NullReferenceException.
            return (T)m_Value;
        }

        public override string ToString()
        {
            // Non-empty Text wins; otherwise Value's string is used, or an empty string when Value
            // is null.
            if (Text != null && Text.Length > 0)
            {
                return Text;
            }
            if (Value == null)
            {
                return string.Empty;
            }
            return Value.ToString();
        }

        /// <summary>
        /// 返回当前节点及其子节点
        /// </summary>
        /// <returns></returns>
        public List<ZentanorTreeNode> AllNodes
        {
            get
            {
                List<ZentanorTreeNode> listItems = new List<ZentanorTreeNode>();
                // Unlike ZentanorTree.AllNodes, this list starts with the node itself.
                listItems.Add(this);
                GetAllNodes(this, listItems);
                return listItems;
            }
        }

        /// <summary>
        /// 返回子集第一个节点
        /// </summary>
        public ZentanorTreeNode FirstChildNode
        {
            get
            {
                ZentanorTreeNodeCollection listNodes = this.Nodes;
                if (listNodes.Count <= 0)
                {
                    return null;
                }
                return listNodes[0];
            }
        }

        public ZentanorTreeNode FirstNode
        {
            get
            {
                // Uses m_Parent, so a top-level node gets the first top-level node; the result may
                // be this node itself.
                if (m_Parent == null)
                {
                    return null;
                }
                ZentanorTreeNodeCollection listNodes = m_Parent.Nodes;
                if (listNodes.Count <= 0)
                {
                    return null;
                }
                return listNodes[0];
            }
        }

        /// <summary>
        /// 返回当前节点的索引
        /// </summary>
        public int Index
        {
            get
            {
                // Returns -1 for a node with no raw parent, such as a tree's root. Top-level nodes
                // get their real position because m_Parent is the root.
                if (m_Parent == null)
                {
                    return -1;
                }
                return m_Parent.Nodes.IndexOf(this);
            }
        }

        /// <summary>
        /// 返回指定索引的子节点
        /// </summary>
        /// <param name="intIndex"></param>
        /// <returns></returns>
        public ZentanorTreeNode this[int intIndex]
        {
            get
            {
                return this.Nodes[intIndex];
            }
            set
            {
                this.Nodes[intIndex] = value;
            }
        }

        public ZentanorTreeNode LastChildNode
        {
            get
            {
                ZentanorTreeNodeCollection listNodes = this.Nodes;
                if (listNodes.Count <= 0)
                {
                    return null;
                }
                return listNodes[listNodes.Count - 1];
            }
        }

        public ZentanorTreeNode LastNode
        {
            get
            {
                // The last sibling, possibly this node; null when there is no raw parent.
                if (m_Parent == null)
                {
                    return null;
                }
                ZentanorTreeNodeCollection listNodes = m_Parent.Nodes;
                if (listNodes.Count <= 0)
                {
                    return null;
                }
                return listNodes[listNodes.Count - 1];
            }
        }

        public int Level
        {
            get
            {
                // Goes through Parent, so top-level nodes are 0 and their children 1; e.g. a
                // grandchild of a top-level node is 2. A detached node and a tree's root are also
                // 0.
                ZentanorTreeNode parent = this.Parent;
                if (parent == null)
                {
                    return 0;
                }
                return parent.Level + 1;
            }
        }

        public int LevelIndex
        {
            get
            {
                List<ZentanorTreeNode> listNodes;
                // Position of this node among all nodes of the same level, in pre-order. Example:
                // top-level A (holding B and C) and D (holding E) give level 1 as B, C, E, so E
                // returns 2. The tree's root is missing from tree.AllNodes and gets -1.
                int nLevel = Level;
                ZentanorTree tree = Tree;
                if (tree == null)
                {
                    // Without a tree, only this node's subtree is searched; the node is then the
                    // only one at its level there, so the result is 0.
                    listNodes = this.AllNodes;
                }
                else
                {
                    listNodes = tree.AllNodes;
                }
                List<ZentanorTreeNode> listNodes2 = new List<ZentanorTreeNode>();
                foreach (ZentanorTreeNode node in listNodes)
                {
                    if (node.Level == nLevel)
                    {
                        listNodes2.Add(node);
                    }
                }
                return listNodes2.IndexOf(this);
            }
        }

        public ZentanorTreeNode NextNode
        {
            get
            {
                if (m_Parent == null)
                {
                    return null;
                }
                int iIndex = -1;
                ZentanorTreeNodeCollection listNodes = m_Parent.Nodes;
                // IndexOf on the raw parent's list; the last sibling gets null.
                iIndex = listNodes.IndexOf(this);
                if (iIndex >= (listNodes.Count - 1))
                {
                    return null;
                }
                return listNodes[iIndex + 1];
            }
        }

        public ZentanorTreeNodeCollection Nodes
        {
            get
            {
                // Created on first read with this node as owner, so even looking at a leaf's Nodes
                // allocates an empty collection.
                if (m_Nodes == null)
                {
                    m_Nodes = new ZentanorTreeNodeCollection(this);
                }
                return m_Nodes;
            }
        }

        public ZentanorTreeNode Parent
        {
            get
            {
                ZentanorTree tree = this.Tree;
                // Hides the tree's root, so a top-level node reports null. Each read climbs to
                // find the tree, so Level and Path, which recurse through Parent, climb again at
                // every step.
                if (tree != null && m_Parent == tree.m_RootNode)
                {
                    return null;
                }
                return m_Parent;
            }
            internal set
            {
                this.m_Parent = value;
            }
        }

        public ZentanorTreeNode[] ParentNodes
        {
            get
            {
                // Collected from this node upward and then reversed, so the array runs from the
                // top-level ancestor down to this node. Example: A > B > C gives C the array [A,
                // B, C].
                List<ZentanorTreeNode> listNodes = new List<ZentanorTreeNode>();
                ZentanorTreeNode currentNode = this;
                do
                {
                    listNodes.Add(currentNode);
                    currentNode = currentNode.Parent;
                    if (currentNode == null)
                    {
                        break;
                    }
                }
                while (true);
                listNodes.Reverse();
                return listNodes.ToArray();
            }
        }

        /// <summary>
        /// 返回Text路径
        /// </summary>
        public string Path
        {
            get
            {
                // Uses Text and falls back to Value's string only when Text is null; an empty Text
                // stays empty.
                string strPath = this.Text;
                if (strPath == null && this.Value != null)
                {
                    strPath = this.Value.ToString();
                }
                ZentanorTreeNode parent = this.Parent;
                if (parent == null)
                {
                    return strPath;
                }
                // Segments are joined with a backslash up to the top-level node; e.g. Texts A and
                // B give A\B. A segment with neither Text nor Value adds nothing after its
                // backslash.
                return parent.Path + "\\" + strPath;
            }
        }

        /// <summary>
        /// 返回节点的节点路径
        /// </summary>
        public ZentanorTreeNode[] PathNodes
        {
            get
            {
                List<ZentanorTreeNode> listNodes = new List<ZentanorTreeNode>();
                ZentanorTreeNode currentNode = this;
                do
                {
                    // Same walk as ParentNodes: this node and its ancestors, top-level first,
                    // without the hidden root.
                    listNodes.Add(currentNode);
                    currentNode = currentNode.Parent;
                    if (currentNode == null)
                    {
                        break;
                    }
                }
                while (true);
                listNodes.Reverse();
                return listNodes.ToArray();
            }
        }

        public ZentanorTreeNode PrevNode
        {
            get
            {
                if (m_Parent != null)
                {
                    int iIndex = -1;
                    ZentanorTreeNodeCollection listNodes = m_Parent.Nodes;
                    iIndex = listNodes.IndexOf(this);
                    // The first sibling gets null, as do a node with no raw parent and one missing
                    // from its parent's list.
                    if (iIndex > 0)
                    {
                        return listNodes[iIndex - 1];
                    }
                }
                return null;
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
            set
            {
                m_Tag = value;
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                m_Text = value;
            }
        }

        /// <summary>
        /// 返回顶层节点
        /// </summary>
        public ZentanorTreeNode TopNode
        {
            get
            {
                // Climbs Parent to the top-level ancestor; a top-level or detached node returns
                // itself.
                ZentanorTreeNode parent = this.Parent;
                if (parent == null)
                {
                    return this;
                }
                return parent.TopNode;
            }
        }

        public ZentanorTree Tree
        {
            get
            {
                // m_Tree is tried first, then the raw parent is asked recursively; a chain that
                // never reaches a tree root gives null.
                if (m_Tree != null)
                {
                    return m_Tree;
                }
                ZentanorTreeNode root = m_Parent;
                if (root != null)
                {
                    return root.Tree;
                }
                return null;
            }
            internal set
            {
                m_Tree = value;
            }
        }

        /// <summary>
        /// 可以存储任何类型的数据
        /// 如果下层有子节点统一类型的会影响GetValue方法的使用
        /// </summary>
        public object Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

    }
}
