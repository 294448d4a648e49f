/*
 * Builds and reduces a graph whose vertices and edges each carry lists of Revit elements and are
 * keyed by string ids drawn from one shared counter. AddEdge passes both end vertices through
 * AddVertex, which merges them with matching available vertices, and records each vertex-to-edge
 * link in VERelations; lookups, deletions and traversals read those links instead of scanning edge
 * ends. A node with a Parent is skipped by the GetAvailable queries. ArrangeHandle repeatedly
 * folds chains of edges into series edges and edges sharing both ends into parallel edges, each
 * added as a new edge that holds the folded edges as children. Traversal helpers then walk leaf
 * edges to find neighbouring vertices, paths and routes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace QUAVADOR.RevitUtils
{
    public class ElementEdgesArray
    {
        /// <summary>
        /// One counter serves both vertex and edge ids, so no number repeats across the two kinds.
        /// With a fresh array, AddEdge on two vertices that match nothing yields E1 for the edge,
        /// then V2 and V3 for its ends, because the edge id is generated first.
        /// </summary>
        private int m_CurrentIndex;

        #region  Vertex
        /// <summary>
        /// Backing list for Vertexes. The read-only wrapper is a view over this list, so additions
        /// here show up in Vertexes.
        /// </summary>
        public List<ElementsVertex> m_Vertexes;
        private List<ElementsEdge> m_Edges;
        public ElementEdgesArray()
        {
            m_Vertexes = new List<ElementsVertex>();
            Vertexes = new ReadOnlyCollection<ElementsVertex>(m_Vertexes);
            m_Edges = new List<ElementsEdge>();
            Edges = new ReadOnlyCollection<ElementsEdge>(m_Edges);
            // Maps a vertex id to the ids of its linked edges. AddVERelation keeps each list free
            // of repeats.
            VERelations = new Dictionary<string, List<string>>();
        }
        private string GenerateVertexIndex() { return "V" + (++m_CurrentIndex); }
        private string GenerateEdgeIndex() { return "E" + (++m_CurrentIndex); }
        public List<ElementsVertex> GetAvailableVertexes(Predicate<ElementsVertex> predicate)
        {
            // Drops vertices that have a Parent, then applies the optional predicate. A null
            // predicate returns every available vertex as a new list.
            return Vertexes.Where(v =>
            {
                if (!IsAvailable(v)) return false;
                if (predicate != null) return predicate(v);
                return true;
            }).ToList();
        }
        public List<ElementsEdge> GetAvailableEdges(Predicate<ElementsEdge> predicate)
        {
            return Edges.Where(e =>
            {
                if (!IsAvailable(e)) return false;
                if (predicate != null) return predicate(e);
                return true;
            }).ToList();
        }
        /// <summary>
        /// A node counts as available only while its Parent is null. Both vertex and edge queries
        /// filter on this.
        /// </summary>
        public bool IsAvailable<T>(GraphNode<T> node)
            where T : GraphNode<T>
        {
            if (node.Parent != null) return false;
            return true;
        }
        public ElementsVertex GetVertexById(string eId)
        {
            // Returns the first vertex with that id, or null if none has it.
            return Vertexes.FirstOrDefault(c => c.Id == eId);
        }
        public ElementsEdge GetEdgeById(string eId)
        {
            return Edges.FirstOrDefault(c => c.Id == eId);
        }

        #region 顶点和顶点之间关系
        private Dictionary<string, List<string>> VERelations { get; set; }
        private void AddVERelation(string vId, string eId)
        {
            // The edge list for a vertex is created on its first link.
            if (!VERelations.TryGetValue(vId, out var eIds))
            {
                eIds = new List<string>();
                VERelations.Add(vId, eIds);
            }
            if (eIds.Any(c => c == eId)) return;
            eIds.Add(eId);
        }
        private void RemoveVERelation(string vId, string eId)
        {
            if (!VERelations.TryGetValue(vId, out var eIds)) return;
            // Does nothing for a vertex id that has no entry.
            eIds.Remove(eId);
        }
        private void RemoveERelation(string eId)
        {
            // The edge's end ids are not looked up, so every vertex's list is scanned and the id
            // is removed wherever it appears.
            foreach (var relation in VERelations)
            {
                if (relation.Value == null) continue;
                relation.Value.Remove(eId);
            }
        }
        private void RemoveVRelation(string vId)
        {
            // Drops only this vertex's own entry. The same edge ids stay in other vertices' lists
            // until RemoveERelation clears them.
            VERelations.Remove(vId);
        }

        private List<string> GetVERelation(string vId)
        {
            VERelations.TryGetValue(vId, out var eIds);
            // Returns a copy, which lets callers such as DeleteVertex iterate it while the
            // relation lists are being edited. An unknown vertex yields an empty list.
            return new List<string>(eIds ?? new List<string>());
        }
        #endregion
        public ReadOnlyCollection<ElementsVertex> Vertexes { get; private set; }

        /// <summary>
        /// Callers must use the return value, because the vertex passed in may be replaced by an
        /// existing or combined vertex.
        /// </summary>
        public ElementsVertex AddVertex(ElementsVertex vertex)
        {
            // A null vertex is handed back unchanged.
            if (vertex == null) return vertex;
            var availableVertexes = GetAvailableVertexes(v =>
            {
                //先匹配id，再匹配元素信息
                if (!string.IsNullOrEmpty(vertex.Id) && v.Id == vertex.Id) return true;
                else if (v.IsMatch(vertex)) return true;
                else return false;
            }).ToList();
            if (!availableVertexes.Any())
            {
                // An unmatched vertex is stored and given a fresh V id, which overwrites any Id it
                // carried.
                m_Vertexes.Add(vertex);
                vertex.Id = GenerateVertexIndex();
            }
            else
            {
                // With one match, the existing vertex takes in the new vertex's elements and is
                // returned in its place.
                if (availableVertexes.Count == 1)
                {
                    var rlt = availableVertexes[0];
                    rlt.ExtendRefElements(vertex);
                    return rlt;
                }
                // With several matches, all of them are merged into a new vertex that also holds
                // the incoming vertex's elements.
                var combineVertex = CombineVertex(availableVertexes, vertex.RefData.ToList());
                return combineVertex;
            }
            return vertex;
        }

        public void DeleteVertex(string id)
        {
            // Linked edges are removed from the edge list and from every relation list. The vertex
            // object itself stays in m_Vertexes.
            var edgeIds = GetVERelation(id);
            RemoveVRelation(id);
            edgeIds.ForEach(e =>
            {
                RemoveERelation(e);
                m_Edges.RemoveAll(ie => ie.Id == e);
            });
        }
        /// <summary>
        /// Before the vertex is removed, each pair of its accepted neighbours is bridged by a new
        /// edge. With three neighbours A, B and C, the bridges are A-B, A-C and B-C.
        /// </summary>
        public void DeleteVertex(string id, Predicate<string> predicate)
        {
            var edgeIds = GetVERelation(id);
            var vertex = GetVertexById(id);
            if (vertex == null) return;
            var vInfos = new List<Tuple<ElementsVertex, ElementsEdge>>();
            foreach (var item in edgeIds)
            {
                var edge = GetEdgeById(item);
                if (edge == null)
                    continue;
                var oVertex = edge.GetAnotherVertex(id);
                if (oVertex == null)
                    continue;
                // A neighbour rejected by the predicate gets no bridge edge, but its edge to this
                // vertex is still removed by DeleteVertex(id).
                if (predicate != null && !predicate(oVertex.Id))
                {
                    continue;
                }
                vInfos.Add(new Tuple<ElementsVertex, ElementsEdge>(oVertex, edge));
            }
            for (int i = 0; i < vInfos.Count; i++)
            {
                var vertexA = vInfos[i].Item1;
                var edgeAElements = vInfos[i].Item2.RefData.ToList();
                for (int j = i + 1; j < vInfos.Count; j++)
                {
                    var vertexB = vInfos[j].Item1;
                    var edgeBElements = vInfos[j].Item2.RefData.ToList();
                    // The bridge carries A's edge elements, then the removed vertex's elements,
                    // then B's edge elements, in that order.
                    List<Autodesk.Revit.DB.Element> newRefData = new List<Autodesk.Revit.DB.Element>(edgeAElements);
                    newRefData.AddRange(vertex.RefData);
                    newRefData.AddRange(edgeBElements);
                    AddEdge(new ElementsEdge(newRefData)
                    {
                        Start = vertexA,
                        End = vertexB,
                    });
                }
            }
            // The bridge edges do not touch this id, so they survive the deletion.
            DeleteVertex(id);
        }

        #endregion

        #region Edges

        public ReadOnlyCollection<ElementsEdge> Edges { get; private set; }
        public void AddEdge(ElementsEdge edge)
        {
            // Both ends are required because AddEdge resolves and links each of them.
            if (edge == null || edge.Start == null || edge.End == null) throw new ArgumentNullException("edge及其关联开始结束点信息不能为null");
            edge.Id = this.GenerateEdgeIndex();
            // The ends are reassigned because AddVertex may return an existing or combined vertex.
            // The relations must use the resolved ids.
            edge.Start = AddVertex(edge.Start);
            edge.End = AddVertex(edge.End);
            AddVERelation(edge.Start.Id, edge.Id);
            AddVERelation(edge.End.Id, edge.Id);
            m_Edges.Add(edge);
        }
        private ElementsVertex CombineVertex(List<ElementsVertex> vertexs, List<Autodesk.Revit.DB.Element> elements)
        {
            // Pools the elements of all matched vertices plus the extra elements, keeping one
            // element per integer element id.
            var allElements = vertexs.SelectMany(c => c.RefData).ToList();
            if (elements != null)
            {
                allElements.AddRange(elements);
            }
            allElements = allElements.Distinct(new ElementEqualityComparer()).ToList();
            var combineVertex = new ElementsVertex(allElements);
            m_Vertexes.Add(combineVertex);
            combineVertex.Id = GenerateVertexIndex();
            // The matched vertices become children of the new vertex.
            combineVertex.Children.AddRange(vertexs);
            // Copies each child's edge links to the new id, so those edges are also found from the
            // combined vertex. The children's own entries are left in place.
            foreach (var item in vertexs)
            {
                var useEids = GetVERelation(item.Id);
                useEids.ForEach(eid => AddVERelation(combineVertex.Id, eid));
            }
            return combineVertex;
        }
        /// <summary>
        /// Returns the far vertex and connecting edge for each available edge of baseVertex,
        /// skipping far ends listed in preVertexes.
        /// </summary>
        public List<Tuple<ElementsVertex, ElementsEdge>> GetNextVertexes(ElementsVertex baseVertex, List<ElementsVertex> preVertexes)
        {
            var rlt = new List<Tuple<ElementsVertex, ElementsEdge>>();
            var baseId = baseVertex.Id;
            var listEdges = GetVERelation(baseId);
            var baseEdges = GetAvailableEdges(e => listEdges.Any(id => id == e.Id)).ToList();
            foreach (var edge in baseEdges)
            {
                ElementsVertex useVertex = null;
                // Ends are compared through RealStart and RealEnd. An edge where neither end
                // equals baseId gives null and is skipped.
                if (edge.RealStart.Id == baseId)
                {
                    useVertex = edge.RealEnd;
                }
                else if (edge.RealEnd.Id == baseId)
                {
                    useVertex = edge.RealStart;
                }
                if (useVertex == null || preVertexes.Any(v => v.Id == useVertex.Id)) continue;
                rlt.Add(new Tuple<ElementsVertex, ElementsEdge>(useVertex, edge));
            }
            return rlt;
        }
        /// <summary>
        /// Walks outward from baseVertex. A vertex that passes the predicate is collected and not
        /// walked past, while a vertex that fails is queued and walked through. With a null
        /// predicate, only direct neighbours are returned.
        /// </summary>
        public List<ElementsVertex> GetRefVertexes(ElementsVertex baseVertex, Predicate<ElementsVertex> predicate)
        {
            var rlt = new List<ElementsVertex>();
            List<ElementsVertex> cache = new List<ElementsVertex>() { baseVertex };
            // cache grows during the loop, so an index loop is used and newly queued vertices are
            // visited too.
            for (int i = 0; i < cache.Count; i++)
            {
                var cVertex = cache[i];
                var baseId = cVertex.Id;
                var listEdges = GetVERelation(baseId);
                // Follows only leaf edges, those with no children, whether or not the edge has a
                // Parent.
                var baseEdges = Edges.Where(e => e.Children.Count == 0 && listEdges.Any(id => id == e.Id));
                foreach (var edge in baseEdges)
                {
                    ElementsVertex useVertex = null;
                    if (edge.RealStart.Id == baseId)
                    {
                        useVertex = edge.RealEnd;
                    }
                    else if (edge.RealEnd.Id == baseId)
                    {
                        useVertex = edge.RealStart;
                    }
                    if (useVertex == null) continue;
                    // Skipping vertices already collected or queued keeps cycles from looping
                    // forever.
                    if (rlt.Any(v => v.Id == useVertex.Id) || cache.Any(v => v.Id == useVertex.Id)) continue;
                    if (predicate == null || predicate(useVertex))
                    {
                        rlt.Add(useVertex);
                    }
                    else
                    {
                        cache.Add(useVertex);
                    }
                }
            }
            return rlt;
        }

        /// <summary>
        /// For each reached vertex that passes the predicate, returns it with the intermediate
        /// vertices on the way there. For base B and chain B-X-T where only T passes, the result is
        /// (T, [X]); a passing direct neighbour gets an empty list.
        /// </summary>
        public List<Tuple<ElementsVertex, List<ElementsVertex>>> GetRefVertexPaths(ElementsVertex baseVertex, Predicate<ElementsVertex> predicate)
        {
            return GetRefVertexPaths(baseVertex, predicate, new List<ElementsVertex>());
        }
        private List<Tuple<ElementsVertex, List<ElementsVertex>>> GetRefVertexPaths(ElementsVertex baseVertex, Predicate<ElementsVertex> predicate, List<ElementsVertex> pathVertexes)
        {
            var rlt = new List<Tuple<ElementsVertex, List<ElementsVertex>>>();
            var refVertex = GetRefVertexes(baseVertex, null);
            var pathes = new List<ElementsVertex>(pathVertexes);
            pathes.Add(baseVertex);
            foreach (var vertex in refVertex)
            {
                // Vertices already on the current path are skipped, which stops recursion around
                // cycles.
                if (pathes.Any(v => v.Id == vertex.Id)) continue;
                if (predicate == null || predicate(vertex))
                {
                    // GetRange(1, …) drops the starting vertex, so only the intermediate vertices
                    // remain.
                    rlt.Add(new Tuple<ElementsVertex, List<ElementsVertex>>(vertex, new List<ElementsVertex>(pathes.GetRange(1, pathes.Count - 1))));
                }
                else
                {
                    var tParent = new List<ElementsVertex>(pathes);
                    rlt.AddRange(GetRefVertexPaths(vertex, predicate, tParent));
                }
            }
            return rlt;
        }
        /// <summary>
        /// Unlinks the edge from its real ends and reports whether it was in the edge list. Its
        /// children are not touched.
        /// </summary>
        public bool RemoveEdge(ElementsEdge edge)
        {
            RemoveVERelation(edge.RealStart.Id, edge.Id);
            RemoveVERelation(edge.RealEnd.Id, edge.Id);
            return m_Edges.Remove(edge);
        }
        /// <summary>
        /// Returns the edge ids linked to both vertices, which are the edges joining them.
        /// </summary>
        public List<string> GetEdgeIds(string vId1, string vId2)
        {
            var list1 = GetVERelation(vId1);
            var list2 = GetVERelation(vId2);
            var rlt = new List<string>();
            foreach (var item1 in list1)
            {
                foreach (var item2 in list2)
                {
                    if (item1 == item2)
                    {
                        rlt.Add(item1);
                    }
                }
            }
            if (rlt.Any())
            {
                // Duplicates can only arise when either list repeats an id (AddVERelation prevents
                // that); Distinct keeps each shared edge id once.
                rlt = rlt.Distinct().ToList();
            }
            return rlt;
        }
        /// <summary>
        /// Same as GetEdgeIds, but returns only the edge objects that are still available.
        /// </summary>
        public List<ElementsEdge> GetEdges(string vId1, string vId2)
        {
            List<ElementsEdge> rlt = new List<ElementsEdge>();
            var ids = GetEdgeIds(vId1, vId2);
            rlt.AddRange(GetAvailableEdges(e => ids.Any(id => id == e.Id)));
            return rlt;
        }
        public List<ElementsEdge> GetEdges(string vId)
        {
            List<ElementsEdge> rlt = new List<ElementsEdge>();
            var ids = GetVERelation(vId);
            rlt.AddRange(GetAvailableEdges(e => ids.Any(id => id == e.Id)));
            return rlt;
        }
        /// <summary>
        /// Climbs the Parent chain and stops at the first parent the predicate rejects, so the
        /// result is an unbroken run upward from baseEdge.
        /// </summary>
        public List<ElementsEdge> GetParentEdges(ElementsEdge baseEdge, Predicate<ElementsEdge> predicate)
        {
            var rlt = new List<ElementsEdge>();
            for (var parent = baseEdge.Parent; parent != null; parent = parent.Parent)
            {
                if (predicate == null || predicate(parent))
                {
                    rlt.Add(parent);
                }
                else
                {
                    break;
                }
            }
            return rlt;
        }
        #endregion

        public void ArrangeVertex()
        {
            // Only top-level (available) edges are arranged.
            var edges = GetAvailableEdges(null);
            foreach (var edge in edges)
            {
                edge.ArrangeChildrenVertex();
            }
        }

        #region 处理规则
        /// <summary>
        /// 处理并联
        /// </summary>
        private static ElementEdgesArray ParallelHandle(ElementEdgesArray edgeArray)
        {
            // Works on a snapshot of available edges. The map keeps an edge already grouped from
            // starting a second group.
            var availableEdges = edgeArray.GetAvailableEdges(null);
            var map = new HandledMap();
            for (int i = 0; i < availableEdges.Count; i++)
            {
                var curEdge = availableEdges[i];
                if (map.GetHandled(curEdge))
                    continue;
                // Finds the available edges that share both real ends with this edge, including
                // the edge itself.
                var parallelEdges = edgeArray.GetEdges(curEdge.RealStart.Id, curEdge.RealEnd.Id);
                if (parallelEdges.Count > 1)
                {
                    // The group edge gets an empty element list of its own and holds the grouped
                    // edges as children.
                    var parallelEdge = new ElementsEdge(new List<Autodesk.Revit.DB.Element>())
                    {
                        Start = curEdge.RealStart,
                        End = curEdge.RealEnd,
                    };
                    parallelEdge.Children.AddRange(parallelEdges);
                    parallelEdge.EdgeType = EdgeType.Parallel;
                    edgeArray.AddEdge(parallelEdge);
                    parallelEdges.ForEach(e => map.SetHandled(e, true));
                }
            }
            return edgeArray;
        }
        /// <summary>
        /// 处理串联
        /// </summary>
        private static ElementEdgesArray SeriesHandle(ElementEdgesArray edgeArray)
        {
            // A chain grows through vertices that have exactly one onward available edge, and is
            // then replaced by one series edge spanning the chain's two end vertices.
            var availableEdges = edgeArray.GetAvailableEdges(null);
            var map = new HandledMap();
            for (int i = 0; i < availableEdges.Count; i++)
            {
                var curEdge = availableEdges[i];
                if (map.GetHandled(curEdge))
                    continue;
                var parallelEdges = edgeArray.GetEdges(curEdge.RealStart.Id, curEdge.RealEnd.Id);
                // Edges with a parallel partner are left for ParallelHandle.
                if (parallelEdges.Count > 1) continue;
                var endVertexes = new List<ElementsVertex>() { curEdge.RealStart, curEdge.RealEnd };
                var tempEdges = new List<ElementsEdge>() { curEdge };
                List<ElementsVertex> serisVertexes = new List<ElementsVertex>();
                // j = 0 walks outward from RealStart and j = 1 from RealEnd. Each walk never steps
                // back to the vertex it just left.
                for (int j = 0; j < endVertexes.Count; j++)
                {
                    var baseVertex = endVertexes[j];
                    // endVertexes always holds two entries, so (j + 1) % 2 picks the other end
                    // of the current edge as the vertex not to walk back into.
                    var preVertex = endVertexes[(j + 1) % 2];
                    var nextVertexInfos = edgeArray.GetNextVertexes(baseVertex, new List<ElementsVertex>() { preVertex });
                    // Exactly one onward edge means the vertex is mid-chain. A branch or a dead
                    // end stops the walk.
                    while (nextVertexInfos.Count == 1)
                    {
                        var tempEdge = nextVertexInfos[0].Item2;
                        // Stops at an already handled edge or at one already in the chain, so a
                        // closed loop ends the walk.
                        if (tempEdge == null || map.GetHandled(tempEdge) || tempEdges.Any(d => d.Id == tempEdge.Id)) break;
                        // Prepending on the start side and appending on the end side keeps the
                        // children ordered from one chain end to the other.
                        if (j == 0)
                        {
                            tempEdges.Insert(0, tempEdge);
                        }
                        else
                        {
                            tempEdges.Add(tempEdge);
                        }
                        map.SetHandled(tempEdge, true);
                        preVertex = baseVertex;
                        baseVertex = nextVertexInfos[0].Item1;
                        nextVertexInfos = edgeArray.GetNextVertexes(nextVertexInfos[0].Item1, new List<ElementsVertex>() { preVertex });
                    }
                    // Whatever vertex the walk stopped on becomes that side's end of the series
                    // edge.
                    serisVertexes.Add(baseVertex);
                }
                // A lone edge with no chain neighbours is left as it is.
                if (tempEdges.Count == 1) continue;
                var serisEdge = new ElementsEdge(new List<Autodesk.Revit.DB.Element>())
                {
                    Start = serisVertexes[0],
                    End = serisVertexes[1],
                };
                serisEdge.Children.AddRange(tempEdges);
                serisEdge.EdgeType = EdgeType.Series;
                edgeArray.AddEdge(serisEdge);
            }
            return edgeArray;
        }
        /// <summary>
        /// 处理并串联
        /// </summary>
        public static ElementEdgesArray ArrangeHandle(ElementEdgesArray edgeArray)
        {
            // Alternates series and parallel reduction until one available edge remains or a full
            // round leaves the count unchanged. Starting from 5 edges, a round going 5 to 3 to 2
            // sets origin to 2; if the next round ends at 2 again, the loop stops.
            int origin = edgeArray.GetAvailableEdges(null).Count;
            while (true)
            {
                edgeArray = SeriesHandle(edgeArray);
                int tempNum = edgeArray.GetAvailableEdges(null).Count;
                if (tempNum == 1) break;
                edgeArray = ParallelHandle(edgeArray);
                tempNum = edgeArray.GetAvailableEdges(null).Count;
                if (tempNum == 1) break;
                if (tempNum == origin) break;
                origin = tempNum;
            }
            return edgeArray;
        }
        #endregion

        /// <summary>
        /// Collects elements from every vertex and edge, including those with a Parent, and removes
        /// duplicates with ElementEqualComparer.
        /// </summary>
        public List<Autodesk.Revit.DB.Element> GetRefElements()
        {
            List<Autodesk.Revit.DB.Element> rlt = new List<Autodesk.Revit.DB.Element>();
            rlt.AddRange(m_Vertexes.SelectMany(v => v.RefData));
            rlt.AddRange(m_Edges.SelectMany(e => e.RefData));
            return rlt.Distinct(new ElementEqualComparer()).ToList();
        }

        #region Routed
        /// <summary>
        /// Enumerates routes from elementsVertex outward over leaf-edge neighbours, each route
        /// ending at a vertex with no further neighbour. For edges A-B, B-C and B-D starting at A,
        /// the routes are [A, B, C] and [A, B, D].
        /// </summary>
        public List<List<ElementsVertex>> GetRouted(ElementsVertex elementsVertex)
        {
            List<List<ElementsVertex>> rlt = new List<List<ElementsVertex>>();
            List<ElementsVertex> routed = new List<ElementsVertex>();
            GetRouted(routed, elementsVertex, ref rlt);
            return rlt;
        }
        private void GetRouted(List<ElementsVertex> routed, ElementsVertex elementsVertex, ref List<List<ElementsVertex>> allRouteds)
        {
            var rlt = allRouteds;
            var baseVertex = elementsVertex;
            // Reaching a vertex already on the route ends that branch, and no route is recorded
            // for it.
            if (routed.Any(c => c.Id == baseVertex.Id)) return;
            var preVextex = routed.LastOrDefault();
            var refVertexes = GetRefVertexes(baseVertex, null);
            if (preVextex != null)
                refVertexes.RemoveAll(v => v.Id == preVextex.Id);
            List<ElementsVertex> nextRouted = new List<ElementsVertex>(routed);
            nextRouted.Add(baseVertex);
            if (refVertexes.Any())
            {
                foreach (var item in refVertexes)
                {
                    GetRouted(nextRouted, item, ref rlt);
                }
            }
            else
            {
                // A vertex with no onward neighbour closes the route.
                rlt.Add(nextRouted);
            }
        }
        #endregion
    }
    /// <summary>
    /// Treats two Revit elements as equal when their element ids have the same integer value, and
    /// hashes on that value.
    /// </summary>
    public class ElementEqualityComparer : IEqualityComparer<Autodesk.Revit.DB.Element>
    {
        public bool Equals(Autodesk.Revit.DB.Element x, Autodesk.Revit.DB.Element y)
        {
            // A null on either side, including both, counts as not equal.
            if (x == null || y == null) return false;
            return x.Id.IntegerValue == y.Id.IntegerValue;
        }

        public int GetHashCode(Autodesk.Revit.DB.Element obj)
        {
            return obj.Id.IntegerValue;
        }
    }
}
