/*
 * Stores a graph as one keyed collection of vertices and one of edges, and hands callers read-only
 * views of both. New vertices and edges get ids from a single counter. A vertex that matches one
 * already stored is merged into it instead of being added again. The one-argument AddEdge needs
 * both end vertices to be present already, while the three-argument overload adds or merges the
 * ends itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace QUAVADOR.DotNetUtils.Data
{
    public class BaseEdgesArray<V, VD, E, ED>
        where V : EAVertex<VD>
        where E : EAEdge<ED>
    {
        /// <summary>
        /// These are the mutable stores, and the public Vertexes and Edges properties wrap these
        /// same instances, so every Add or Remove here shows through those read-only views at once.
        /// </summary>
        protected VCollection<V, VD> m_Vertexes;
        protected ECollection<E, ED> m_Edges;
        public BaseEdgesArray()
        {
            m_Vertexes = new VCollection<V, VD>();
            this.Vertexes = new ReadOnlyCollection<V>(m_Vertexes);

            m_Edges = new ECollection<E, ED>();
            this.Edges = new ReadOnlyCollection<E>(m_Edges);
        }

        /// <summary>
        /// 节点的集合
        /// </summary>
        public ReadOnlyCollection<V> Vertexes { get; private set; }

        /// <summary>
        /// 边的集合
        /// </summary>
        public ReadOnlyCollection<E> Edges { get; private set; }
    }

    public class EdgesArray<V, VD, E, ED> : BaseEdgesArray<V, VD, E, ED>
        where V : EAVertex<VD>
        where E : EAEdge<ED>
    {
        /// <summary>
        /// 当前的节点的下标值
        /// </summary>
        private int m_IdCounter;

        public EdgesArray() { }

        public bool IsDirection { get; set; }
        /// <summary>
        /// 格式V1,V2...
        /// </summary>
        /// <returns></returns>
        private string GenerateVertexIndex()
        {
            return "V" + (++m_IdCounter);
        }

        /// <summary>
        /// 格式E1,E2...
        /// </summary>
        /// <returns></returns>
        private string GenerateEdgeIndex()
        {
            return "E" + (++m_IdCounter);
        }

        #region Vertex 操作
        /// <summary>
        /// 增加节点
        /// </summary>
        /// <param name="vertex"></param>
        public virtual V AddVertex(V vertex)
        {
            if (null == vertex)
                return default(V);

            V result = vertex;
            // A vertex counts as existing if its Id is stored or a stored vertex reports IsMatch
            // against it; then the argument is merged in and the stored instance is returned, so
            // callers should keep using the return value rather than their argument.
            V v = this.FindVertex(vertex);
            if (null == v)
            {
                // Any Id the caller set is overwritten, so a newly stored vertex always gets its
                // id from the shared counter.
                vertex.Id = GenerateVertexIndex();
                m_Vertexes.Add(vertex);
            }
            else
            {
                v.Merge(vertex);
                result = v;
            }

            return result;
        }
        /// <summary>
        /// 查找节点
        /// </summary>
        /// <param name="vertexId"></param>
        public virtual V FindVertex(string vertexId)
        {
            if (string.IsNullOrWhiteSpace(vertexId))
            {
                return default(V);
            }

            if (m_Vertexes.Contains(vertexId))
            {
                return m_Vertexes[vertexId];
            }

            return default(V);
        }

        /// <summary>
        /// 查找节点
        /// </summary>
        /// <param name="v"></param>
        public virtual V FindVertex(V v)
        {
            V temp = this.FindVertex(v.Id);
            if (null == temp)
            {
                // The Id lookup runs first, and the linear IsMatch scan runs only when that Id is
                // blank or not stored.
                temp = this.Vertexes.FirstOrDefault(c => c.IsMatch(v));
            }
            return temp;
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="vertexId"></param>
        public virtual bool RemoveVertex(string vertexId)
        {
            return m_Vertexes.Remove(vertexId);
        }

        /// <summary>
        /// 隐藏节点
        /// </summary>
        /// <param name="vertexId"></param>
        public virtual void HideVertex(string vertexId)
        {
            
        }
        /// <summary>
        /// 合并节点列表
        /// </summary>
        /// <param name="vs"></param>
        public virtual V CombineVertexes(List<V> vs)
        {
            return default(V);
        }
        #endregion

        public E GetEdge(string edgeId)
        {
            if (m_Edges.Contains(edgeId))
            {
                return m_Edges[edgeId];
            }

            return default(E);
        }
        #region Edge 操作

        /// <summary>
        /// 增加边
        /// </summary>
        /// <param name="edge"></param>
        public virtual E AddEdge(E edge)
        {
            // Both ends are looked up by id, so the vertices must be added beforehand or this
            // throws; the edge's own Id is then replaced.
            V start = this.FindVertex(edge.StartVertex);
            if (null == start)
                throw new Exception("start元素必须在图中");
            V end = this.FindVertex(edge.EndVertex);
            if (null == end)
                throw new Exception("end元素必须在图中");

            edge.Id = GenerateEdgeIndex();
            m_Edges.Add(edge);
            return edge;
        }

        /// <summary>
        /// 增加边
        /// </summary>
        /// <param name="start">边的起点</param>
        /// <param name="end">边的终点</param>
        /// <param name="edge"></param>
        public virtual E AddEdge(V start, V end, E edge)
        {
            V v1 = this.AddVertex(start);
            if (null == v1)
            {
                throw new Exception("start不能为null");
            }

            V v2 = this.AddVertex(end);
            if (null == v2)
            {
                throw new Exception("end不能为null");
            }

            // The edge points at the stored vertices' ids, which may belong to earlier vertices
            // that start or end was merged into.
            edge.StartVertex = v1.Id;
            edge.EndVertex = v2.Id;
            edge.Id = GenerateEdgeIndex();
            m_Edges.Add(edge);

            return edge;
        }
        /// <summary>
        /// 删除边
        /// </summary>
        /// <param name="edgeId"></param>
        public virtual bool RemoveEdge(string edgeId)
        {
            return m_Edges.Remove(edgeId);
        }
        #endregion

        /// <summary>
        /// 获取最前状态(图中为headEdge)
        /// </summary>
        /// <returns></returns>
        public List<E> GetLastStateEdges()
        {
            // These are edges whose Parent is null; EdgesArrayUtil takes this list as the set of
            // edges to reduce in its next pass.
            return Edges.Where(e => e.Parent == null).ToList();
        }

        /// <summary>
        /// 获取最初状态(图中为tailEdge)
        /// </summary>
        /// <returns></returns>
        public List<E> GeFirstStateEdges()
        {
            // These are edges with an empty Children list, which excludes the composites
            // EdgesArrayUtil builds, since each of those gets at least two children.
            return Edges.Where(e => e.Children.Count == 0).ToList();
        }
    }
}
