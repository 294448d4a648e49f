/*
 * Stores a graph as keyed collections of vertices and edges and reduces it by series-parallel
 * analysis. EdgesArrayGraph owns the vertices and edges and answers neighbourhood queries by
 * scanning its edges. ForwardStar is a short-lived index of edges grouped by start and end vertex,
 * which the reduction helpers rebuild on each pass from the top-level edges (those whose Parent is
 * null). GplotAnalyse alternates SeriesHandle and ParallelHandle, each of which adds new parent
 * edges whose Children are the grouped edges, until one top-level edge remains or a round changes
 * nothing. GetPaths and GetPaths2 walk out edges depth first and return each route as a list of
 * vertex-and-edge steps, and the remaining classes are small data holders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// Edges keep their endpoints as vertex Id strings, so every lookup from an edge to a vertex
    /// goes through FindVertex, and direction only matters when IsDirection is true.
    /// </summary>
    public class EdgesArrayGraph<V, VD, E, ED> : BaseEdgesArray<V, VD, E, ED> where V : EAVertex<VD>, new() where E : EAEdge<ED>, new()
    {
        /// <summary>
        /// Shared by GenerateVertexIndex and GenerateEdgeIndex, so Ids are unique across vertices
        /// and edges and interleave: adding a vertex, then an edge, then a vertex yields V1, E2,
        /// V3.
        /// </summary>
        private int m_IdCounter;
        public EdgesArrayGraph()
        {
        }
        /// <summary>
        /// Defaults to false, in which case GetOutEdges and GetInEdges both return every edge
        /// touching the vertex.
        /// </summary>
        public bool IsDirection
        {
            get;
            set;
        }
        protected string GenerateVertexIndex()
        {
            return "V" + (++m_IdCounter);
        }
        protected string GenerateEdgeIndex()
        {
            return "E" + (++m_IdCounter);
        }
        /// <summary>
        /// Returns null for a null, empty or whitespace Id without querying the collection.
        /// </summary>
        public virtual V FindVertex(string vertexId)
        {
            if (string.IsNullOrWhiteSpace(vertexId))
            {
                return null;
            }
            if (m_Vertexes.Contains(vertexId))
            {
                return m_Vertexes[vertexId];
            }
            return null;
        }
        /// <summary>
        /// Looks up by Id first, then falls back to the first vertex whose IsMatch accepts v, so a
        /// vertex with an unknown or unset Id can still be found by its content.
        /// </summary>
        public virtual V FindVertex(V v)
        {
            var findvertex = FindVertex(v.Id);
            if (findvertex == null)
            {
                findvertex = Vertexes.FirstOrDefault(c => c.IsMatch(v));
            }
            return findvertex;
        }
        /// <summary>
        /// The vertex's Id is replaced with a freshly generated one, so any Id the caller set is
        /// lost; SimpleGraph overrides this to keep valid Ids and merge matches.
        /// </summary>
        public virtual V AddVertex(V vertex)
        {
            if (vertex == null)
                return null;
            V returnVertex = vertex;
            vertex.Id = GenerateVertexIndex();
            m_Vertexes.Add(vertex);
            return returnVertex;
        }
        /// <summary>
        /// Wraps the data in a new V built by its parameterless constructor and adds it through the
        /// virtual AddVertex(V), so an override such as SimpleGraph's merge applies here too.
        /// </summary>
        public virtual V AddVertex(VD vData)
        {
            if (vData == null)
                return null;
            V vertex = new V();
            vertex.Data = vData;
            return AddVertex(vertex);
        }
        public virtual bool RemoveVertex(string vertexId)
        {
            return RemoveVertex(vertexId, false);
        }
        /// <summary>
        /// Touching edges are removed only when the vertex itself was found and removed and
        /// deleteRefEdge is true; they are collected into a list first so the removals do not run
        /// during the Where enumeration.
        /// </summary>
        public virtual bool RemoveVertex(string vertexId, bool deleteRefEdge)
        {
            var b = m_Vertexes.Remove(vertexId);
            if (b && deleteRefEdge)
            {
                var lineEdge = Edges.Where(e => e.ContainVertex(vertexId) > -1).ToList();
                foreach (var item in lineEdge)
                {
                    m_Edges.Remove(item.Id);
                }
            }
            return b;
        }
        public virtual void HideVertex(string vertexId)
        {
        }
        public virtual V CombineVertexes(List<V> vs)
        {

            return null;
        }
        /// <summary>
        /// Returns null when no edge has this Id.
        /// </summary>
        public E FindEdge(string edgeId)
        {
            if (m_Edges.Contains(edgeId))
            {
                return m_Edges[edgeId];
            }
            return null;
        }
        /// <summary>
        /// Both endpoint Ids must resolve through FindVertex or an Exception is thrown before
        /// anything is stored; on success the edge gets a newly generated Id, overwriting any it
        /// had. The reduction helpers use this overload to insert their parent edges.
        /// </summary>
        public virtual E AddEdge(E edge)
        {
            var start = FindVertex(edge.StartVertex);
            if (start == null)
                throw new Exception("start元素必须在图中");
            var end = FindVertex(edge.EndVertex);
            if (end == null)
                throw new Exception("end元素必须在图中");
            edge.Id = GenerateEdgeIndex();
            m_Edges.Add(edge);
            return edge;
        }
        public virtual E AddEdge(V start, V end, E edge)
        {
            // Both vertices are added as new vertices on every call, each with a new Id.
            // SimpleGraph's AddVertex override merges them into a matching existing vertex
            // instead.
            var startVertex = AddVertex(start);
            // In the base AddVertex a null result means a null vertex was passed; these checks
            // turn that into an exception.
            if (startVertex == null)
            {
                throw new Exception("start不能为null");
            }
            var endVertex = AddVertex(end);
            if (endVertex == null)
            {
                throw new Exception("end不能为null");
            }
            edge.StartVertex = startVertex.Id;
            edge.EndVertex = endVertex.Id;
            edge.Id = GenerateEdgeIndex();
            m_Edges.Add(edge);
            return edge;
        }
        public virtual bool RemoveEdge(string edgeId)
        {
            return m_Edges.Remove(edgeId);
        }
        /// <summary>
        /// In directed mode only edges where ContainVertex reports index 0, the start end, count as
        /// outgoing; undirected mode accepts either end.
        /// </summary>
        public List<E> GetOutEdges(string vertexId)
        {
            List<E> relationEdges = new List<E>();
            foreach (var item in this.Edges)
            {
                var vertexIndex = item.ContainVertex(vertexId);
                if (vertexIndex == -1)
                    continue;
                if (!IsDirection)
                {
                    relationEdges.Add(item);
                }
                else
                {
                    if (vertexIndex == 0)
                    {
                        relationEdges.Add(item);
                    }
                }
            }
            return relationEdges;
        }
        /// <summary>
        /// Mirror of GetOutEdges: in directed mode only index 1, the end, counts.
        /// </summary>
        public List<E> GetInEdges(string vertexId)
        {
            List<E> relationEdges = new List<E>();
            foreach (var item in this.Edges)
            {
                var vertexIndex = item.ContainVertex(vertexId);
                if (vertexIndex == -1)
                    continue;
                if (!IsDirection)
                {
                    relationEdges.Add(item);
                }
                else
                {
                    if (vertexIndex == 1)
                    {
                        relationEdges.Add(item);
                    }
                }
            }
            return relationEdges;
        }
        /// <summary>
        /// Built on GetOutEdges, so in undirected mode it returns edges between the two vertices in
        /// either orientation, while in directed mode only edges from startId to endId.
        /// </summary>
        public List<E> GetEdges(string startId, string endId)
        {
            List<E> edges = new List<E>();
            var relationEdges = this.GetOutEdges(startId);
            foreach (var edge in relationEdges)
            {
                if (edge.GetAnotherVertex(startId) == endId)
                {
                    edges.Add(edge);
                }
            }
            return edges;
        }
        /// <summary>
        /// Adds one entry per outgoing edge, so two parallel edges to the same neighbour list it
        /// twice; neighbours whose Id is not in the vertex collection are skipped.
        /// </summary>
        public List<V> GetOutVertexes(string vertexId)
        {
            List<V> relationVertexes = new List<V>();
            var relationEdges = this.GetOutEdges(vertexId);
            foreach (var item in relationEdges)
            {
                var vid = item.GetAnotherVertex(vertexId);
                if (m_Vertexes.Contains(vid))
                {
                    relationVertexes.Add(m_Vertexes[vid]);
                }
            }
            return relationVertexes;
        }
        public List<V> GetInVertexes(string vertexId)
        {
            List<V> relationVertexes = new List<V>();
            var relationEdges = this.GetInEdges(vertexId);
            foreach (var item in relationEdges)
            {
                var vid = item.GetAnotherVertex(vertexId);
                if (m_Vertexes.Contains(vid))
                {
                    relationVertexes.Add(m_Vertexes[vid]);
                }
            }
            return relationVertexes;
        }
        public V GetStartVertex(E edge)
        {
            return FindVertex(edge.StartVertex);
        }
        public V GetEndVertex(E edge)
        {
            return FindVertex(edge.EndVertex);
        }
        /// <summary>
        /// Resolves the start vertex, then climbs to its root with GetRoot; the result is null if
        /// the vertex is missing or the root is not a V.
        /// </summary>
        public V GetBootStartVertex(E edge)
        {
            return FindVertex(edge.StartVertex)?.GetRoot() as V;
        }
        public V GetBootEndVertex(E edge)
        {
            return FindVertex(edge.EndVertex)?.GetRoot() as V;
        }
        /// <summary>
        /// Edges whose Parent is null; GplotAnalyse treats these as the edges still to be reduced
        /// and counts them to decide when to stop.
        /// </summary>
        public static List<E> GetLastStateEdges(IEnumerable<E> inputEdges)
        {
            return inputEdges.Where(e => e.Parent == null).ToList();
        }
        /// <summary>
        /// Edges with no Children, which excludes every series and parallel edge the helpers below
        /// create, since those always get at least two children.
        /// </summary>
        public static List<E> GeFirstStateEdges(IEnumerable<E> inputEdges)
        {
            return inputEdges.Where(e => e.Children.Count == 0).ToList();
        }
        public List<E> GetLastStateEdges()
        {
            return GetLastStateEdges(this.Edges);
        }
        public List<E> GeFirstStateEdges()
        {
            return GeFirstStateEdges(this.Edges);
        }
        /// <summary>
        /// Same filter as GetLastStateEdges.
        /// </summary>
        public List<E> GetBootEdges()
        {
            return this.Edges.Where(e => e.Parent == null).ToList();
        }
        public List<V> GetBootVertexs()
        {
            return this.Vertexes.Where(e => e.Parent == null).ToList();
        }
    }
}
namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// Series-parallel reduction and path search over EdgesArrayGraph; each reduction helper adds
    /// edges to the graph it is given and returns that same instance.
    /// </summary>
    public static class EdgesArrayGraphUtil
    {
        /// <summary>
        /// Groups top-level edges that share the same start and end vertex, in that direction,
        /// under one new Parallel parent edge. Example: top-level e1, e2 and e3 all run from V1 to
        /// V2; at e1 the lookup returns all three, a parallel V1-to-V2 edge with those children is
        /// added, and e2 and e3 are then skipped as handled. An edge from V1 to V2 and one from V2
        /// to V1 are not grouped together.
        /// </summary>
        public static EdgesArrayGraph<V, VD, E, ED> ParallelHandle<V, VD, E, ED>(EdgesArrayGraph<V, VD, E, ED> edgesArray) where V : EAVertex<VD>, new() where E : EAEdge<ED>, new()
        {
            var evs = edgesArray.GetLastStateEdges();
            VisitControl map = new VisitControl();
            ForwardStar<V, VD, E, ED> fs = new ForwardStar<V, VD, E, ED>();
            var ids = evs.SelectMany(e => new List<string>() { e.StartVertex, e.EndVertex }).Distinct();
            ids.ToList().ForEach(id =>
                                    {
                                        var v = edgesArray.FindVertex(id);
                                        if (v != null)
                                        {
                                            fs.AddVertex(v);
                                        }
                                    }
                                );
            fs.AddEdges(evs);
            // evs is a snapshot taken before the loop, so parent edges added during this pass are
            // not examined until the next call.
            for (int i = 0; i < evs.Count; i++)
            {
                E edge = evs[i];
                if (map.GetHandled(edge))
                    continue;
                List<E> items = fs.GetEdges(edge.StartVertex, edge.EndVertex, true);
                if (items.Count > 1)
                {
                    var pedge = new E();
                    pedge.StartVertex = edge.StartVertex;
                    pedge.EndVertex = edge.EndVertex;
                    pedge.Children.AddRange(items);
                    pedge.EdgeType = EAEdgeType.Parallel;
                    edgesArray.AddEdge(pedge);
                    // Marking every member keeps the loop from building the same group again when
                    // it reaches the other members.
                    items.ForEach(e => map.SetHandled(e, true));
                }

            }
            return edgesArray;
        }
        /// <summary>
        /// Replaces each maximal chain of top-level edges with one Series parent edge running from
        /// the chain's first vertex to its last. Example: A to B, B to C and C to D with no other
        /// edges at B or C; seeded at B to C, the backward walk adds A to B and stops at A, the
        /// forward walk adds C to D and stops at D, giving a series edge A to D with children
        /// ordered A to B, B to C, C to D.
        /// </summary>
        public static EdgesArrayGraph<V, VD, E, ED> SeriesHandle<V, VD, E, ED>(EdgesArrayGraph<V, VD, E, ED> edgesArray) where V : EAVertex<VD>, new() where E : EAEdge<ED>, new()
        {
            var evs = edgesArray.GetLastStateEdges();
            VisitControl map = new VisitControl();
            ForwardStar<V, VD, E, ED> fs = new ForwardStar<V, VD, E, ED>();
            var ids = evs.SelectMany(e => new List<string>() { e.StartVertex, e.EndVertex }).Distinct();
            ids.ToList().ForEach(id =>
            {
                var v = edgesArray.FindVertex(id);
                if (v != null)
                {
                    fs.AddVertex(v);
                }
            }
                                    );
            fs.AddEdges(evs);
            for (int i = 0; i < evs.Count; i++)
            {
                E edge = evs[i];
                if (map.GetHandled(edge))
                    continue;
                // The seed is marked before the parallel check, so each seed is considered only
                // once even when it is skipped.
                map.SetHandled(edge, true);
                List<E> items = fs.GetEdges(edge.StartVertex, edge.EndVertex, true);
                if (items.Count > 1)
                {
                    continue;
                }
                // Receives the two chain ends: element 0 from the backward walk, element 1 from
                // the forward walk.
                List<string> vertexIds = new List<string>();
                List<E> path = new List<E>() { edge };
                var handleVertexids = new List<string>() { edge.StartVertex, edge.EndVertex };
                for (int index = 0; index < handleVertexids.Count; index++)
                {
                    string handleId = handleVertexids[index];
                    // For index 0 (the seed's start) isStart is false, so chains are the edges
                    // ending at the vertex and the walk goes backward; for index 1 it is true and
                    // the walk follows edges leaving the vertex.
                    bool isStart = index != 0;
                    var chains = fs.GetEdges(handleId, isStart);
                    // Walk away from the seed edge only while the current vertex has exactly one
                    // edge on each side, so the chain stops at any branch or join. Stopping on an
                    // edge that is already handled or already on the path keeps a cycle from
                    // looping forever and keeps an edge out of two series groups.
                    while (chains.Count == 1 && fs.GetEdges(handleId, !isStart).Count == 1)
                    {
                        var tempEdge = chains[0];
                        if (tempEdge == null || map.GetHandled(tempEdge) || path.Any(d => d.Id == tempEdge.Id))
                        {
                            break;
                        }
                        // Prepending on the backward walk and appending on the forward walk keeps
                        // path ordered from the first edge to the last.
                        if (index == 0)
                        {
                            path.Insert(0, tempEdge);
                        }
                        else
                        {
                            path.Add(tempEdge);
                        }
                        map.SetHandled(tempEdge, true);
                        handleId = tempEdge.GetAnotherVertex(handleId);
                        chains = fs.GetEdges(handleId, isStart);
                    }
                    // handleId is now the farthest vertex reached, or the seed's own endpoint when
                    // no step was taken.
                    vertexIds.Add(handleId);
                }
                // A lone edge that cannot be extended is left as it is rather than wrapped.
                if (path.Count == 1)
                    continue;
                var pedge = new E();
                pedge.StartVertex = vertexIds[0];
                pedge.EndVertex = vertexIds[1];
                pedge.Children.AddRange(path);
                pedge.EdgeType = EAEdgeType.Series;
                edgesArray.AddEdge(pedge);

            }
            return edgesArray;
        }
        /// <summary>
        /// 串并联分析
        /// </summary>
        public static EdgesArrayGraph<V, VD, E, ED> GplotAnalyse<V, VD, E, ED>(EdgesArrayGraph<V, VD, E, ED> edgesArray) where V : EAVertex<VD>, new() where E : EAEdge<ED>, new()
        {
            // Runs rounds of SeriesHandle then ParallelHandle until GetLastStateEdges holds a
            // single edge or a full round leaves its count unchanged; count is refreshed only
            // after the parallel step, so progress is judged per round. Example: for A to B to D
            // and A to C to D, the series step builds two A-to-D edges and the parallel step then
            // groups them under one A-to-D edge.
            var count = edgesArray.GetLastStateEdges().Count;
            while (true)
            {
                edgesArray = SeriesHandle<V, VD, E, ED>(edgesArray);
                var c = edgesArray.GetLastStateEdges().Count;
                if (c == 1)
                    break;
                edgesArray = ParallelHandle<V, VD, E, ED>(edgesArray);
                c = edgesArray.GetLastStateEdges().Count;
                if (c == 1)
                    break;
                if (c == count)
                    break;
                count = c;
            }
            return edgesArray;
        }
        public static List<PathNodes<V, E>> GetPaths<V, VD, E, ED>(this EdgesArrayGraph<V, VD, E, ED> edgesArray, V start, Predicate<V> endPredicate, HashSet<string> visitedIds = null)
   where V : EAVertex<VD>, new()
   where E : EAEdge<ED>, new()
        {
            // Each result path starts at the first vertex after start and ends at an accepted
            // vertex; start itself is never included.
            List<PathNodes<V, E>> pathEdges = new List<PathNodes<V, E>>();
            // Depth-first over out edges, stepping to the neighbour's root vertex. A path ends at
            // the first vertex the predicate accepts. A branch that reaches a vertex with no out
            // edges, or one already on the path, yields no path, so with a null predicate no path
            // is ever completed.
            visitedIds = visitedIds ?? new HashSet<string> { start.Id };
            var edges = edgesArray.GetOutEdges(start.Id);
            foreach (var edge in edges)
            {
                var anotherId = edge.GetAnotherVertex(start.Id);
                var another = edgesArray.FindVertex(anotherId)?.GetRoot() as V;
                if (another == null)
                    continue;
                // The predicate is tested before the visited check, so an accepted vertex ends a
                // path even if it is already on the current route, and it is never recursed into.
                if (endPredicate != null && endPredicate(another))
                {
                    PathNodes<V, E> path = new PathNodes<V, E>();
                    path.Add(new PathNode<V, E>(another, edge));
                    pathEdges.Add(path);
                    continue;
                }
                // visitedIds is one set shared by the whole recursion: the neighbour is added
                // before descending and removed afterwards, so it blocks cycles only along the
                // current route and can still appear on sibling branches.
                if (!visitedIds.Add(another.Id))
                    continue;
                var pathNodes = GetPaths<V, VD, E, ED>(edgesArray, another, endPredicate, visitedIds);
                visitedIds.Remove(another.Id);
                foreach (var path in pathNodes)
                {
                    // Prepends this step to every path returned from below, so paths read from
                    // start outward.
                    path.Insert(0, new PathNode<V, E>(another, edge));
                }
                pathEdges.AddRange(pathNodes);
            }
            return pathEdges;
        }
        public static List<PathNodes<V, E>> GetPaths2<V, VD, E, ED>(this EdgesArrayGraph<V, VD, E, ED> edgesArray, V start, Predicate<V> endPredicate)
     where V : EAVertex<VD>, new()
     where E : EAEdge<ED>, new()
        {
            // Seeds the path with start paired with a null edge (IsStart is true for that node),
            // lets InternalGetPaths extend it, then drops the seed so each result begins at the
            // first step.
            PathNodes<V, E> ps = new PathNodes<V, E>();
            ps.Add(new PathNode<V, E>(start, null));
            var pss = InternalGetPaths(edgesArray, start, ps, endPredicate);
            pss.ForEach(p => p.RemoveAt(0));
            return pss;
        }
        /// <summary>
        /// Unlike GetPaths, a branch that returns to a vertex already on the path is recorded as a
        /// path ending at that vertex instead of being dropped, and each recursion works on its own
        /// copy of the path so sibling branches share no state.
        /// </summary>
        internal static List<PathNodes<V, E>> InternalGetPaths<V, VD, E, ED>(this EdgesArrayGraph<V, VD, E, ED> edgesArray, V start, PathNodes<V, E> prePath, Predicate<V> endPredicate)
    where V : EAVertex<VD>, new()
    where E : EAEdge<ED>, new()
        {
            List<PathNodes<V, E>> pathEdges = new List<PathNodes<V, E>>();
            var edges = edgesArray.GetOutEdges(start.Id);
            foreach (var edge in edges)
            {
                var anotherId = edge.GetAnotherVertex(start.Id);
                var another = edgesArray.FindVertex(anotherId)?.GetRoot() as V;
                if (another == null)
                    continue;
                // Once the path holds more than the seed, its last node is the vertex being
                // expanded, so this skips an edge whose far end has that same Id.
                if (prePath.Count > 1 && prePath[prePath.Count - 1].NextNode.Id == anotherId)
                    continue;
                // Ends the path either on a repeated vertex, closing a loop, or on one the
                // predicate accepts; neither case recurses further.
                if (prePath.Any(n => n.NextNode.Id == anotherId) || (endPredicate != null && endPredicate(another)))
                {
                    PathNodes<V, E> path = new PathNodes<V, E>(prePath);
                    path.Add(new PathNode<V, E>(another, edge));
                    pathEdges.Add(path);
                    continue;
                }
                var preCopy = new PathNodes<V, E>(prePath);
                preCopy.Add(new PathNode<V, E>(another, edge));
                var pathNodes = InternalGetPaths(edgesArray, another, preCopy, endPredicate);
                pathEdges.AddRange(pathNodes);
            }
            return pathEdges;
        }
    }
    /// <summary>
    /// One step of a path: the vertex reached and the edge used to reach it; a null edge marks the
    /// seed node.
    /// </summary>
    public class PathNode<V, E>
    {
        public PathNode()
        {
        }
        public PathNode(V end, E path)
        {
            this.NextNode = end;
            this.Path = path;
        }
        public V NextNode { get; set; }
        public E Path { get; set; }
        public bool IsStart()
        {
            return Path == null;
        }

    }
    /// <summary>
    /// The copy constructor copies node references, so copies share PathNode objects but can be
    /// extended independently.
    /// </summary>
    public class PathNodes<V, E> : List<PathNode<V, E>>
    {
        public PathNodes()
        {
        }
        public PathNodes(IEnumerable<PathNode<V, E>> nodes) : base()
        {
            this.AddRange(nodes);
        }
    }
}
namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// Indexes edges by start vertex and by end vertex so the reduction helpers can read a vertex's
    /// incoming and outgoing edges without scanning every edge. Vertices and edges are stored as
    /// given, with no Ids generated.
    /// </summary>
    public class ForwardStar<V, VD, E, ED> : BaseEdgesArray<V, VD, E, ED> where V : EAVertex<VD> where E : EAEdge<ED>
    {
        public ForwardStar() : base()
        {

        }
        public void AddVertex(V v)
        {
            m_Vertexes.Add(v);
        }
        /// <summary>
        /// Rebuilds both indexes after every single edge; AddEdges rebuilds once for the whole
        /// batch.
        /// </summary>
        public void AddEdge(E edge)
        {
            m_Edges.Add(edge);
            this.SortEdges();
        }
        public void AddEdges(List<E> edges)
        {

            edges.ForEach(e => m_Edges.Add(e));
            SortEdges();
        }
        /// <summary>
        /// Null until SortEdges first runs, so the GetEdges overloads need AddEdge or AddEdges to
        /// have been called first.
        /// </summary>
        Dictionary<string, List<E>> StartRelations { get; set; }
        Dictionary<string, List<E>> EndRelations { get; set; }
        /// <summary>
        /// Rebuilds both dictionaries from scratch; within each list, edges keep the order in which
        /// m_Edges enumerates them.
        /// </summary>
        public void SortEdges()
        {
            var linesStart = m_Edges.GroupBy(e => e.StartVertex).ToList();
            StartRelations = new Dictionary<string, List<E>>();
            foreach (var item in linesStart)
            {
                StartRelations[item.Key] = item.ToList();
            }
            EndRelations = new Dictionary<string, List<E>>();
            var lineEnds = m_Edges.GroupBy(e => e.EndVertex).ToList();
            foreach (var item in lineEnds)
            {
                EndRelations[item.Key] = item.ToList();
            }
        }
        /// <summary>
        /// With isDirection true only edges from vId1 to vId2 are returned; with false, edges from
        /// vId2 to vId1 are appended after them.
        /// </summary>
        public List<E> GetEdges(string vId1, string vId2, bool isDirection)
        {
            List<E> result = new List<E>();
            List<Tuple<string, string>> items = new List<Tuple<string, string>>();
            items.Add(new Tuple<string, string>(vId1, vId2));
            if (!isDirection)
            {
                items.Add(new Tuple<string, string>(vId2, vId1));
            }
            for (int i = 0; i < items.Count; i++)
            {
                var currentKey = items[i].Item1;
                var nextKey = items[i].Item2;
                bool isContainsKey = StartRelations.TryGetValue(currentKey, out List<E> edges);
                if (isContainsKey)
                {
                    result.AddRange(edges.Where(e => e.EndVertex == nextKey));
                }
            }
            return result;
        }
        /// <summary>
        /// isStart true selects edges leaving vId and false edges arriving at it; the result is a
        /// new list, so callers can change it without touching the index.
        /// </summary>
        public List<E> GetEdges(string vId, bool isStart)
        {
            List<E> result = new List<E>();
            var relations = isStart ? StartRelations : EndRelations;
            bool isContainsKey = relations.TryGetValue(vId, out List<E> edges);
            if (isContainsKey)
            {
                result.AddRange(edges);
            }
            return result;
        }
        /// <summary>
        /// Union of leaving and arriving edges, deduplicated by edge Id, so an edge whose start and
        /// end are both vId appears once.
        /// </summary>
        public List<E> GetEdges(string vId)
        {
            List<E> resultEdges = new List<E>();
            resultEdges.AddRange(GetEdges(vId, true));
            var notStartEdges = GetEdges(vId, false);
            foreach (var item in notStartEdges)
            {
                if (resultEdges.Any(c => c.Id == item.Id))
                {
                    continue;
                }
                resultEdges.Add(item);
            }
            return resultEdges;
        }
    }
}
namespace QUAVADOR.DotNetUtils.Data
{
    public class SimpleVertex<VD> : EAVertex<VD>
    {
        public SimpleVertex()
        {
        }
        public SimpleVertex(VD d)
        {
            this.Data = d;
        }
    }
    public class SimpleEdge<ED> : EAEdge<ED>
    {
        public SimpleEdge()
        {
        }
        public SimpleEdge(ED data)
        {
            this.Data = data;
        }
        public SimpleEdge(string startId, string endId)
        {
            StartVertex = startId;
            EndVertex = endId;
        }
    }
    /// <summary>
    /// 简单图。VD对应的是顶点的数据类型；ED对应的是边的数据类型
    /// </summary>
    public class SimpleGraph<VD, ED> : EdgesArrayGraph<SimpleVertex<VD>, VD, SimpleEdge<ED>, ED>
    {
        /// <summary>
        /// A vertex matching an existing one by Id or IsMatch is merged into it and the existing
        /// instance is returned, so callers must use the return value. A new vertex keeps its Id
        /// when ValidId is true; only otherwise is a V-prefixed Id generated.
        /// </summary>
        public override SimpleVertex<VD> AddVertex(SimpleVertex<VD> vertex)
        {
            var findvertex = FindVertex(vertex);
            if (findvertex != null)
            {
                findvertex.Merge(vertex);
                return findvertex;
            }
            else
            {
                if (!vertex.ValidId)
                {
                    vertex.Id = GenerateVertexIndex();
                }
                m_Vertexes.Add(vertex);
                return vertex;
            }
        }       
    }
    /// <summary>
    /// 顶点Data是object,边Data也是object
    /// </summary>
    public class SimpleObjectGraph : SimpleGraph<object, object>
    {
    }
}
namespace QUAVADOR.DotNetUtils.Data
{
    //访问控制,用于标识某个对象是否被访问
    internal class VisitControl
    {
        /// <summary>
        /// Marks are keyed by the object itself in a Hashtable, so key equality follows the
        /// object's Equals and GetHashCode.
        /// </summary>
        public void SetHandled(object key, bool isHandled)
        {
            m_Hash[key] = isHandled;
        }
        /// <summary>
        /// Unknown keys and values that Convert.ToBoolean cannot convert both read as not handled.
        /// </summary>
        public bool GetHandled(object key)
        {
            if (m_Hash.ContainsKey(key))
            {
                try
                {
                    return Convert.ToBoolean(m_Hash[key]);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        Hashtable m_Hash = new Hashtable();
    }
}
namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// 装饰者模式实现类，可直接继承或作为对象的某个实例子对象，例如：public string Name{get;set;}这种通过继承实现，
    /// public FlagDecorator<string,MyClass> NameObject{get;set;}这种通过对象实现
    /// </summary>
    public class FlagDecorator<F, D>
    {
        public FlagDecorator()
        {

        }
        public FlagDecorator(F f, D d)
        {
            this.Flag = f;
            this.Instance = d;
        }
        public FlagDecorator(D d)
        {
            this.Instance = d;
        }
        public F Flag { get; set; }
        public D Instance { get; set; }
        public bool Handled { get; set; }
    }
    public class BoolFlag<D> : FlagDecorator<bool, D>
    {
        public BoolFlag() { }
        public BoolFlag(bool f, D d) : base(f, d) { }
        public BoolFlag(D d) : base(d) { }
    }
    public class StringFlag<D> : FlagDecorator<string, D>
    {
        public StringFlag() { }
        public StringFlag(string f, D d) : base(f, d) { }
        public StringFlag(D d) : base(d) { }
    }
    /// <summary>
    /// 自动实例化的初始化可不使用new 每次实例化都会执行该对象的相对应的构造函数，此处需要标记该成员
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InitAttribute : Attribute
    {
        #region Constructors

        public InitAttribute()
        {
        }

        #endregion
    }
    /// <summary>
    /// 自动实例化，属性必须具有InitAttribute属性，且类型为非抽象类并具有无参构造函数；string类型初始化为空字符串
    /// </summary>
    public class InitObejct
    {
        /// <summary>
        /// Init runs inside this base constructor, after a derived class's field and property
        /// initialisers but before its constructor body, so marked properties replace initialiser
        /// values while the derived constructor can still override them.
        /// </summary>
        public InitObejct()
        {
            Init();
        }
        private void Init()
        {
            // GetType gives the runtime type, so properties declared on derived classes are
            // covered, non-public instance ones included.
            foreach (var item in this.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                // A failure on one property, such as a property with no setter, is swallowed and
                // the loop moves on to the next.
                try
                {
                    var type = item.PropertyType;
                    // Value types and interfaces are skipped because IsClass is false for them;
                    // abstract classes are skipped because they cannot be constructed.
                    if (!type.IsClass)
                        continue;
                    if (type.IsAbstract)
                        continue;
                    var initattr = item.GetCustomAttributes(typeof(InitAttribute), true) as InitAttribute[];
                    if (initattr.Any())
                    {
                        if (type == typeof(string))
                        {
                            item.SetValue(this, string.Empty, null);
                            continue;
                        };
                        // Only a public parameterless constructor is found here; a type without
                        // one leaves the property unchanged.
                        ConstructorInfo dynamicConstructor = type.GetConstructor(Type.EmptyTypes);
                        if (dynamicConstructor != null)
                        {
                            item.SetValue(this, dynamicConstructor.Invoke(null), null);
                        }
                    }
                }
                catch (Exception)
                {


                }
            }
        }
    }
}
namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// 源文件表示状态
    /// </summary>
    public class InputFile
    {
        public InputFile()
        {
            UpdateStatus = 0;
        }

        public string Name { get; set; }
        public string Key { get; set; }
        public string Path { get; set; }
        public byte[] Content { get; set; }

        /// <summary>
        /// 0：没有更新文件
        /// 1：仅更新了Path属性
        /// 2:仅更新了content属性
        /// </summary>
        public int UpdateStatus { get; private set; }
        /// <summary>
        /// Each of these methods overwrites the state, so the last call wins: AcceptPath followed
        /// by AcceptContent leaves 2.
        /// </summary>
        public void InitStats()
        {
            UpdateStatus = 0;
        }
        public void AcceptPath()
        {
            UpdateStatus = 1;
        }

        public void AcceptContent()
        {
            UpdateStatus = 2;
        }
    }
    /// <summary>
    /// 源文件属性类
    /// </summary>
    public class InputFile<T> : InputFile
    {
        /// <summary>
        /// 键值
        /// </summary>
        public T KeyEntity { get; set; }
    }

    /// <summary>
    /// XmlSerializer uses MessageItem as the XML type name for this class.
    /// </summary>
    [System.Xml.Serialization.XmlType("MessageItem")]
    public class MessageMapItem
    {
        public MessageMapItem()
        {
            MatchType = CodeMatchType.Exactness;
        }
        /// <summary>
        /// 消息代码
        /// </summary>
        public string MessageCode { get; set; }

        /// <summary>
        /// 匹配类型
        /// </summary>
        public CodeMatchType MatchType { get; set; }

        /// <summary>
        /// 消息描述
        /// </summary>
        public string MessageDescription { get; set; }

        /// <summary>
        /// 消息代码是否匹配
        /// </summary>
        public bool IsMatch(string messageCode)
        {
            // Null, empty or whitespace input never matches. Exactness needs equal strings;
            // Mistiness matches when the input contains the stored code, e.g. stored E01 matches
            // input ERR-E01-X; any other MatchType value gives false.
            bool isMatch = false;
            if (string.IsNullOrWhiteSpace(messageCode))
            {
                return isMatch;
            }
            switch (MatchType)
            {
                case CodeMatchType.Exactness:
                    isMatch = this.MessageCode == messageCode;
                    break;
                case CodeMatchType.Mistiness:
                    isMatch = messageCode.Contains(this.MessageCode);
                    break;
            }
            return isMatch;
        }
    }
}
