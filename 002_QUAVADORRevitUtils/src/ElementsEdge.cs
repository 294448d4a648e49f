using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// An edge in the pipe network tree that holds an ordered run of elements between two vertices;
    /// an edge with children is either a parallel group or a series chain, per EdgeType.
    /// </summary>
    public class ElementsEdge : GraphNode<ElementsEdge>
    {
        protected List<Element> m_RefElelemts;

        /// <summary>
        /// 真正起始Vertex
        /// </summary>
        public ElementsVertex m_RealStart;
        /// <summary>
        /// 真正结束Vertex
        /// </summary>
        public ElementsVertex m_RealEnd;

        /// <summary>
        /// 反转是否应用到子级
        /// </summary>
        private bool m_IsReverseDeep;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:QUAVADOR.RevitUtils.ElementsEdge" /> class.
        /// </summary>
        /// <param name="elements">The elements.</param>
        public ElementsEdge(List<Element> elements)
        {
            // The list is copied so that later changes to the caller's list do not reach the edge,
            // while Reverse can still reorder it behind the read-only view.
            m_RefElelemts = new List<Element>(elements);
            RefData = new ReadOnlyCollection<Element>(m_RefElelemts);
        }

        /// <summary>
        /// Gets the reference element.
        /// </summary>
        /// <value>The reference element.</value>
        public ReadOnlyCollection<Element> RefData { get; private set; }

        /// <summary>
        /// Creates the edge.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <param name="path">The path.</param>
        /// <returns>ElementsEdge.</returns>
        public static ElementsEdge CreateEdge(ElementsVertex start, ElementsVertex end, List<Element> path)
        {
            ElementsEdge item = new ElementsEdge(path);
            item.Start = start;
            item.End = end;
            return item;
        }


        public EdgeType EdgeType { get; set; }

        public ElementsVertex Start { get; set; }


        /// <summary>
        /// Gets or sets the end.
        /// </summary>
        /// <value>The end.</value>
        public ElementsVertex End { get; set; }

        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>The name of the system.</value>
        public string SystemName { get; set; }
        /// <summary>
        /// Gets or sets the edge category.
        /// </summary>
        /// <value>The edge category.</value>
        public string EdgeCategory { get; set; }

        /// <summary>
        /// Gets or sets the type of the flow.
        /// </summary>
        /// <value>The type of the flow.</value>
        public int FlowType { get; set; }

        /// <summary>
        /// 真正起始Vertex
        /// </summary>
        /// <value>The real start.</value>
        public ElementsVertex RealStart
        {
            get
            {
                // The cache is cleared on every read, so RealStart is always recomputed as the
                // root of Start's current tree; re-parenting a vertex takes effect without any
                // explicit reset.
                InitRealEnd();
                if (m_RealStart == null)
                {
                    m_RealStart = Start.GetRoot();
                }
                return m_RealStart;
            }
        }
        /// <summary>
        /// 真正结束Vertex
        /// </summary>
        /// <value>The real end.</value>
        public ElementsVertex RealEnd
        {
            get
            {
                // Same recompute-on-read rule as RealStart, here for the root of End's tree.
                InitRealEnd();
                if (m_RealEnd == null)
                {
                    m_RealEnd = End.GetRoot();
                }
                return m_RealEnd;
            }
        }

        /// <summary>
        /// 初始化边父节点
        /// </summary>
        public void InitRealEnd()
        {
            m_RealEnd = null;
            m_RealStart = null;
        }

        /// <summary>
        /// Determines whether [is shared vertex by name] [the specified edge].
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns><c>true</c> if [is shared vertex by name] [the specified edge]; otherwise, <c>false</c>.</returns>
        public bool IsSharedVertexByName(ElementsEdge edge)
        {
            // Both real endpoints of this edge must appear among the other edge's endpoints, so
            // two edges with the same pair in either order match, compared by vertex Id.
            List<string> thisEndIds = new List<string> { RealStart.Id, RealEnd.Id };
            List<String> otherEndIds = new List<string> { edge.RealStart.Id, edge.RealEnd.Id };

            return thisEndIds.All(s => otherEndIds.Contains(s));
        }


        #region   和顶点关系

        /// <summary>
        /// Contains the vertex by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>System.Int32.</returns>
        public int ContainVertexById(string id)
        {
            // Returns 0 when the id matches the real start, 1 when it matches the real end, and -1
            // otherwise; start wins if both ends carry the same id.
            int flag = -1;
            if (RealStart.Id == id) flag = 0;
            else if (RealEnd.Id == id) flag = 1;
            return flag;
        }


        /// <summary>
        /// Gets the another vertex.
        /// </summary>
        /// <param name="vertex">The vertex.</param>
        /// <returns>ElementsVertex.</returns>
        public ElementsVertex GetAnotherVertex(ElementsVertex vertex)
        {
            // If both ends equal the given vertex, as with a loop edge, this overload falls
            // through and returns RealEnd rather than null.
            if (RealStart.Id != vertex.Id) return RealStart;
            else if (RealEnd.Id != vertex.Id) return RealEnd;
            return RealEnd;
        }  /// <summary>
           /// Gets the another vertex.
           /// </summary>
           /// <param name="id">The identifier.</param>
           /// <returns>ElementsVertex.</returns>
        public ElementsVertex GetAnotherVertex(string id)
        {
            // Unlike the vertex overload, this one returns null when both ends carry the given id,
            // and ArrangeChildrenVertex relies on that null to keep its running start.
            if (RealStart.Id != id) return RealStart;
            else if (RealEnd.Id != id) return RealEnd;
            return null;
        }
        #endregion


        #region  图数量信息值

        /// <summary>
        /// Gets the leaves by type.
        /// </summary>
        /// <param name="edgeType">Type of the edge.</param>
        /// <returns>List&lt;ElementsEdge&gt;.</returns>
        List<ElementsEdge> GetLeavesByType(EdgeType edgeType)
        {
            List<ElementsEdge> leavesEles = new List<ElementsEdge>();
            Queue<ElementsEdge> queue = new Queue<ElementsEdge>();
            queue.Enqueue(this);
            while (queue.Any())
            {
                ElementsEdge next = queue.Dequeue();
                if (next != null)
                {
                    // A leaf is collected only when its parent has the requested type; leaves
                    // under a parent of any other type still have their empty child lists walked,
                    // adding nothing.
                    if (next.Children.Count == 0 && next.Parent != null && next.Parent.EdgeType == edgeType)
                    {
                        leavesEles.Add(next);
                    }
                    else
                    {
                        next.Children.ToList().ForEach(c => queue.Enqueue(c));
                    }
                }
            }
            return leavesEles;
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int GetWidth()
        {
            return GetWidth(this);
        }
        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns>System.Int32.</returns>
        public static int GetWidth(ElementsEdge edge)
        {
            // Width counts parallel branches: parallel children add up and series children take
            // the maximum. For example, a parallel edge over a leaf and a series edge of two
            // leaves has width 1 + 1 = 2.
            int width = 0;
            if (edge.Children.Count == 0)
                width = 1;
            if (edge.EdgeType == EdgeType.Parallel)
            {
                foreach (var ee in edge.Children)
                {
                    width += GetWidth(ee);
                }
            }
            else
            {
                foreach (var ee in edge.Children)
                {
                    width = Math.Max(width, GetWidth(ee));
                }
            }
            return width;
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int GetLength()
        {
            return GetLength(this);
        }


        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns>System.Int32.</returns>
        public static int GetLength(ElementsEdge edge)
        {
            // Length is the mirror of width: series children add up and parallel children take the
            // maximum. In the same example the length is max(1, 1 + 1) = 2.
            int length = 0;
            if (edge.Children.Count == 0)
                length = 1;
            if (edge.EdgeType == EdgeType.Parallel)
            {
                foreach (var ee in edge.Children)
                {
                    length = Math.Max(length, GetLength(ee));
                }
            }
            else
            {
                foreach (var ee in edge.Children)
                {
                    length += GetLength(ee);
                }
            }
            return length;
        }

        #endregion

        #region 反转

        /// <summary>
        /// Reverses this instance.
        /// </summary>
        public void Reverse()
        {
            var start = Start;
            Start = End;
            End = start;
            // The cache is cleared because Start and End have just been swapped.
            InitRealEnd();
            m_RefElelemts.Reverse();
            // Only the child order is flipped here; the children themselves stay unreversed unless
            // ReverseDeep set the flag.
            Children.Reverse();
            if (m_IsReverseDeep)
            {
                foreach (var item in Children)
                {
                    item.ReverseDeep();
                }
            }
        }

        /// <summary>
        /// Reverses the deep.
        /// </summary>
        public void ReverseDeep()
        {
            // The flag is set for the duration of the call and makes Reverse deep-reverse each child,
            // so the whole subtree flips; finally resets it even if a child throws.
            try
            {
                m_IsReverseDeep = true;
                Reverse();
            }
            finally
            {
                m_IsReverseDeep = false;
            }
        }


        /// <summary>
        /// 排序
        /// </summary>
        public void ArrangeChildrenVertex()
        {
            var v = this;
            // Children are oriented so that each one starts where the previous one ended. Parallel
            // children all share this edge's start, while series children move the start on to
            // each child's far end.
            string laststart = v.RealStart.Id;
            if (v.EdgeType == EdgeType.Parallel)
            {
                var edges = v.Children;
                foreach (var e in edges)
                {
                    // A child whose real end sits on the running start is flipped so that its
                    // start lines up.
                    if (e.ContainVertexById(laststart) == 1)
                    {
                        e.Reverse();
                    }
                }
            }
            else
            {
                var edges = v.Children;
                foreach (var e in edges)
                {
                    if (e.ContainVertexById(laststart) == 1)
                    {
                        e.Reverse();
                    }
                    var vertex = e.GetAnotherVertex(laststart);
                    if (vertex != null)
                    {
                        laststart = vertex.Id;
                    }
                }
            }
            // Recursing after this level is ordered means each child sorts its own children
            // against its already corrected start.
            Children.ToList().ForEach(e => e.ArrangeChildrenVertex());
        }



        #endregion
    }

}
