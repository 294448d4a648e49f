using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// 图的边，ED为边数据类型；串联、并联的边由子边组成
    /// </summary>
    public class EAEdge<ED>
    {
        public EAEdge()
        {
            Children = new ChildEdges(this);
        }

        public string Id { get; set; }

        public string StartVertex { get; set; }

        public string EndVertex { get; set; }

        public ED Data { get; set; }

        /// <summary>
        /// 所属的串联/并联边，为null时是最上层的边
        /// </summary>
        public EAEdge<ED> Parent { get; set; }

        public ChildEdges Children { get; private set; }

        public EAEdgeType EdgeType { get; set; }

        /// <summary>
        /// 0：顶点为起点；1：顶点为终点；-1：不含该顶点
        /// </summary>
        public int ContainVertex(string vertexId)
        {
            if (StartVertex == vertexId)
                return 0;
            if (EndVertex == vertexId)
                return 1;
            return -1;
        }

        /// <summary>
        /// 边的另一个顶点，不含该顶点时为null
        /// </summary>
        public string GetAnotherVertex(string vertexId)
        {
            switch (ContainVertex(vertexId))
            {
                case 0:
                    return EndVertex;
                case 1:
                    return StartVertex;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 子边集合，加入的子边以所属边为Parent
        /// </summary>
        public class ChildEdges : Collection<EAEdge<ED>>
        {
            private readonly EAEdge<ED> m_Owner;

            internal ChildEdges(EAEdge<ED> owner)
            {
                m_Owner = owner;
            }

            public void AddRange(IEnumerable<EAEdge<ED>> edges)
            {
                foreach (var edge in edges)
                {
                    Add(edge);
                }
            }

            protected override void InsertItem(int index, EAEdge<ED> item)
            {
                item.Parent = m_Owner;
                base.InsertItem(index, item);
            }
        }
    }
}
