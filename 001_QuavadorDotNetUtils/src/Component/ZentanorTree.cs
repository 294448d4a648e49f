/*
 * Holds a general tree under a hidden root node. The public Nodes are the root's children, and
 * those top-level nodes report Level 0 and a null Parent. Every query rebuilds AllNodes, a
 * depth-first pre-order list of all nodes except the root, and then filters it. Nothing is cached,
 * so each lookup walks the whole tree. Finds by Tag compare references, finds by Value use
 * object.Equals, and finds by Text use string equality. Level queries index into one level's nodes
 * in that same pre-order.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Component
{
    /// <summary>
    /// 树
    /// </summary>
    [Serializable]
    public class ZentanorTree
    {
        object m_Tag;

        /// <summary>
        /// Nodes find their tree by climbing m_Parent until they reach this root, whose m_Tree is
        /// set by the constructor below.
        /// </summary>
        internal ZentanorTreeNode m_RootNode = new ZentanorTreeNode();

        public ZentanorTree()
        {
            // The root's Value is set to 0, but the root never appears in AllNodes, so no find by
            // value returns it.
            m_RootNode.Value = 0;
            m_RootNode.Parent = null;
            m_RootNode.Tree = this;
        }

        /// <summary>
        /// 确定指定谓词与指定数组中的任何元素是否匹配。
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public bool Exists(Predicate<ZentanorTreeNode> match)
        {
            // Builds the full node list on every call, even though only existence is asked.
            return AllNodes.Find(match) != null;
        }

        /// <summary>
        /// 搜索与指定谓词所定义的条件相匹配的元素，并返回整个一维数组中的第一个匹配项。
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public ZentanorTreeNode Find(Predicate<ZentanorTreeNode> match)
        {
            return AllNodes.Find(match);
        }

        /// <summary>
        /// 搜索与指定谓词所定义的条件匹配的所有元素，并返回整个list。
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public List<ZentanorTreeNode> FindAll(Predicate<ZentanorTreeNode> match)
        {
            return AllNodes.FindAll(match);
        }

        /// <summary>
        /// 查找所有符合Tag
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public List<ZentanorTreeNode> FindAllNodeByTag(object value)
        {
            // == on object compares references, so a boxed Tag such as 5 matches only that same
            // boxed instance, not another boxed 5.
            return AllNodes.FindAll(delegate(ZentanorTreeNode node) { return node.Tag == value; });
        }

        /// <summary>
        /// 查找所有符合Text
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public List<ZentanorTreeNode> FindAllNodeByText(string value)
        {
            // string == compares contents; passing null matches nodes whose Text is null.
            return AllNodes.FindAll(delegate(ZentanorTreeNode node) { return node.Text == value; });
        }

        /// <summary>
        /// 查找所有符合Value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public List<ZentanorTreeNode> FindAllNodeByValue(object value)
        {
            // object.Equals handles null on either side and uses the stored value's Equals, so a
            // boxed 5 matches another boxed 5.
            return AllNodes.FindAll(delegate(ZentanorTreeNode node) { return object.Equals(node.Value, value); });
        }

        /// <summary>
        /// 查找首个符合
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ZentanorTreeNode FindFirstNodeByTag(object value)
        {
            return AllNodes.Find(delegate (ZentanorTreeNode node) { return node.Tag == value; });
        }

        /// <summary>
        /// 查找首个符合
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ZentanorTreeNode FindFirstNodeByText(string value)
        {
            return AllNodes.Find(delegate(ZentanorTreeNode node) { return node.Text == value; });
        }

        /// <summary>
        /// 查找首个符合
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ZentanorTreeNode FindFirstNodeByValue(object value)
        {
            return AllNodes.Find(delegate(ZentanorTreeNode node) { return object.Equals(node.Value, value); });
        }

        /// <summary>
        /// 搜索与指定谓词所定义的条件相匹配的元素，并返回整个数组中的最后一个匹配项。
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public ZentanorTreeNode FindLast(Predicate<ZentanorTreeNode> match)
        {
            // Last in pre-order, so a match in a later subtree wins over one in an earlier
            // subtree.
            return AllNodes.FindLast(match);
        }

        /// <summary>
        /// 查找最后符号项
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ZentanorTreeNode FindLastNodeByTag(object value)
        {
            return AllNodes.FindLast(delegate(ZentanorTreeNode node) { return node.Tag == value; });
        }

        /// <summary>
        /// 查找最后符合项
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ZentanorTreeNode FindLastNodeByText(string value)
        {
            return AllNodes.FindLast(delegate(ZentanorTreeNode node) { return node.Text == value; });
        }

        /// <summary>
        /// 查找最后符合项
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ZentanorTreeNode FindLastNodeByValue(object value)
        {
            return AllNodes.FindLast(delegate(ZentanorTreeNode node) { return object.Equals(node.Value, value); });
        }

        /// <summary>
        /// Pre-order: each child is added before its own subtree. Example: children A (holding B
        /// and C) and D give A, B, C, D. The recursion depth equals the tree's depth.
        /// </summary>
        private void GetAllNodes(ZentanorTreeNode node, List<ZentanorTreeNode> listItems)
        {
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
        /// 返回指定的节点
        /// </summary>
        /// <param name="intLevel"></param>
        /// <param name="intIndex"></param>
        /// <returns></returns>
        public ZentanorTreeNode LevelNode(int intLevel, int intIndex)
        {
            return this[intLevel, intIndex];
        }

        /// <summary>
        /// 返回指定级别的所有节点
        /// </summary>
        /// <param name="intLevel"></param>
        /// <returns></returns>
        public List<ZentanorTreeNode> LevelNodes(int intLevel)
        {
            return this[intLevel];
        }

        public List<ZentanorTreeNode> AllNodes
        {
            get
            {
                // A new list on every read; editing it does not change the tree.
                List<ZentanorTreeNode> listItems = new List<ZentanorTreeNode>();
                GetAllNodes(m_RootNode, listItems);
                return listItems;
            }
        }

        /// <summary>
        /// 返回指定级别的所有节点
        /// </summary>
        /// <param name="intLevel"></param>
        /// <returns></returns>
        public List<ZentanorTreeNode> this[int intLevel]
        {
            get
            {
                List<ZentanorTreeNode> listNodes = new List<ZentanorTreeNode>();
                foreach (ZentanorTreeNode node in AllNodes)
                {
                    // node.Level climbs the parents each time, so each node costs a walk on top of
                    // the full traversal.
                    if (node.Level == intLevel)
                    {
                        listNodes.Add(node);
                    }
                }
                return listNodes;
            }
        }

        /// <summary>
        /// 返回指定的节点
        /// </summary>
        /// <param name="intLevel"></param>
        /// <param name="intIndex"></param>
        /// <returns></returns>
        public ZentanorTreeNode this[int intLevel, int intIndex]
        {
            get
            {
                // A negative index, or one at or past the level's count, yields null instead of an
                // exception; e.g. a level holding 3 nodes gives null for index 3.
                if (intIndex >= 0)
                {
                    List<ZentanorTreeNode> listNodes = this[intLevel];
                    if (listNodes.Count > intIndex)
                    {
                        return listNodes[intIndex];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 返回所有的叶子节点
        /// </summary>
        public ZentanorTreeNode[] LeafNodes 
        {
            get 
            {
                List<ZentanorTreeNode> listNodes = new List<ZentanorTreeNode>();
                foreach (ZentanorTreeNode node in AllNodes)
                {
                    // A leaf is a node with no children; reading Nodes here creates an empty child
                    // collection on every leaf that lacked one.
                    if (node.Nodes.Count <= 0)
                    {
                        listNodes.Add(node);
                    }
                }
                return listNodes.ToArray();
            }
        }

        /// <summary>
        /// 返回树的最大层次
        /// </summary>
        public int MaxLevel 
        {
            get 
            {
                List<ZentanorTreeNode> listNodes = AllNodes;
                // Starts at -1, which is returned for an empty tree; a tree with only top-level
                // nodes gives 0.
                int nLevel = -1;
                foreach (ZentanorTreeNode node in listNodes)
                {
                    int nTempLevel = node.Level;
                    if (nTempLevel > nLevel)
                    {
                        nLevel = nTempLevel;
                    }
                }
                return nLevel;
            }
        }

        public ZentanorTreeNodeCollection Nodes 
        {
            get 
            {
                // The root's child collection; nodes held here are top-level, with Level 0.
                return m_RootNode.Nodes;
            }
        }

        /// <summary>
        /// 可存储任何类型的数据
        /// </summary>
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
    }
}
