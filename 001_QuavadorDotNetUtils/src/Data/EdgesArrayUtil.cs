/*
 * Reduces a graph by wrapping groups of edges into composite edges. ParallelHandle groups edges
 * that join the same two vertices, SeriesHandle groups chains through pass-through vertices, and
 * GplotAnalyse alternates the two. Each pass loads the edges GetLastStateEdges returns, and their
 * end vertices, into a ForwardStar for adjacency queries. It uses a VisitControl so an edge joins
 * at most one group per pass. Composites are added to the EdgesArray passed in, which is also the
 * instance returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QUAVADOR.DotNetUtils.Data
{
    public class EdgesArrayUtil
    {
        public static EdgesArray<V, VD, E, ED> ParallelHandle<V, VD, E, ED>(EdgesArray<V, VD, E, ED> edgesArray)
             where V : EAVertex<VD>
           where E : EAEdge<ED>, new()
        {
            var startEdges = edgesArray.GetLastStateEdges();
            var map = new VisitControl();
            ForwardStar<V, VD, E, ED> fs = new ForwardStar<V, VD, E, ED>();
            // Only vertices touched by the current top-level edges go into the ForwardStar, and
            // ids the array cannot resolve are skipped.
            var vertexIds = startEdges.SelectMany(e => new List<string> { e.StartVertex, e.EndVertex }).Distinct();
            vertexIds.ToList().ForEach(id =>
            {
                var v = edgesArray.FindVertex(id);
                if (v != null)
                {
                    fs.AddVertex(v);
                }
            });

            fs.AddEdges(startEdges);
            // startEdges is a snapshot list, so composites added during this loop are not visited
            // until the next pass.
            for (int i = 0; i < startEdges.Count; i++)
            {
                var e = startEdges[i];
                if (map.GetHandled(e))
                    continue;

                var edges = fs.GetEdges(e.StartVertex, e.EndVertex, true);
                // If e1 and e2 both join A and B, whichever comes first in the list yields one
                // Parallel composite over both, and marking both as handled makes the loop skip
                // the other.
                if (edges.Count > 1)
                {
                    var newEdge = new E();
                    newEdge.StartVertex = e.StartVertex;
                    newEdge.EndVertex = e.EndVertex;
                    newEdge.Children.AddRange(edges);
                    newEdge.EdgeType = EAEdgeType.Parallel;
                    edgesArray.AddEdge(newEdge);

                    edges.ForEach(me => map.SetHandled(me, true));
                }
            }

            return edgesArray;
        }

        public static EdgesArray<V, VD, E, ED> SeriesHandle<V, VD, E, ED>(EdgesArray<V, VD, E, ED> edgesArray)
            where V : EAVertex<VD>
           where E : EAEdge<ED>, new()
        {
            var startEdges = edgesArray.GetLastStateEdges();
            var map = new VisitControl();
            ForwardStar<V, VD, E, ED> fs = new ForwardStar<V, VD, E, ED>();
            var vertexIds = startEdges.SelectMany(e => new List<string> { e.StartVertex, e.EndVertex }).Distinct();
            vertexIds.ToList().ForEach(id =>
            {
                var v = edgesArray.FindVertex(id);
                if (v != null)
                {
                    fs.AddVertex(v);
                }
            });

            fs.AddEdges(startEdges);

            for (int i = 0; i < startEdges.Count; i++)
            {
                var startEdge = startEdges[i];
                if (map.GetHandled(startEdge)) continue;
                // The start edge is marked before the parallel check, so an edge in a parallel
                // group is still consumed for this pass and cannot join a chain.
                map.SetHandled(startEdge, true);
                var edges = fs.GetEdges(startEdge.StartVertex, startEdge.EndVertex, true);
                if (edges.Count > 1) continue;
                var chainEnds = new List<string>();
                var seriesEdges = new List<E> { startEdge };
                var es = new List<string> { startEdge.StartVertex, startEdge.EndVertex };
                // Pass j = 0 walks outward from the start vertex and prepends; pass j = 1 walks
                // from the end vertex and appends. chainEnds then holds the two outer
                // ends in that order.
                for (int j = 0; j < es.Count; j++)
                {
                    var vertexId = es[j];
                    // The start-side walk queries with false and the end-side walk with true, and
                    // the loop condition checks the opposite flag for the other side.
                    var isStart = j == 0 ? false : true;
                    var tempedges = fs.GetEdges(vertexId, isStart);

                    // The walk goes on only while the current vertex has exactly one edge on each side.
                    // It stops at a handled edge or one already in the chain, so a cycle cannot
                    // loop forever.
                    while (tempedges.Count == 1 && fs.GetEdges(vertexId, !isStart).Count == 1)
                    {
                        var tempEdge = tempedges[0];
                        if (tempEdge == null || map.GetHandled(tempEdge) || seriesEdges.Any(d => d.Id == tempEdge.Id))
                            break;

                        if (j == 0)
                        {
                            seriesEdges.Insert(0, tempEdge);
                        }
                        else
                        {
                            seriesEdges.Add(tempEdge);
                        }
                        map.SetHandled(tempEdge, true);
                        // Steps across the absorbed edge to its far vertex and reloads that
                        // vertex's edges for the next check.
                        vertexId = tempEdge.GetAnotherVertex(vertexId);
                        tempedges = fs.GetEdges(vertexId, isStart);

                    }
                    // vertexId is the last vertex reached, which becomes an end of the composite.
                    chainEnds.Add(vertexId);
                }

                // A chain of one edge is left as it is; otherwise the composite spans chainEnds[0]
                // to chainEnds[1], and its children are ordered from the start-side end to the
                // end-side end.
                if (seriesEdges.Count > 1)
                {
                    var newEdge = new E();
                    newEdge.StartVertex = chainEnds[0];
                    newEdge.EndVertex = chainEnds[1];
                    newEdge.Children.AddRange(seriesEdges);
                    newEdge.EdgeType = EAEdgeType.Series;
                    edgesArray.AddEdge(newEdge);
                }
            }

            return edgesArray;
        }

        /// <summary>
        /// gplot解析
        /// </summary>
        /// <param name="edgesArray"></param>
        /// <returns></returns>
        public static EdgesArray<V, VD, E, ED> GplotAnalyse<V, VD, E, ED>(EdgesArray<V, VD, E, ED> edgesArray)
          where V : EAVertex<VD>
         where E : EAEdge<ED>, new()
        {
            // prvCount holds the top-level edge count from the previous round, and a round ending
            // with the same count stops the loop: counts of 3 after series and 2 after parallel
            // set prvCount to 2, and a next round ending at 2 breaks.
            var prvCount = edgesArray.GetLastStateEdges().Count;
            while (true)
            {


                edgesArray = EdgesArrayUtil.SeriesHandle<V, VD, E, ED>(edgesArray);
                var count = edgesArray.GetLastStateEdges().Count;
                // A single top-level edge means no group is left to reduce, so the parallel step
                // is skipped.
                if (count == 1)
                    break;
                edgesArray = EdgesArrayUtil.ParallelHandle<V, VD, E, ED>(edgesArray);
                count = edgesArray.GetLastStateEdges().Count;
                if (count == 1)
                    break;

                else if (count == prvCount)
                {
                    break;
                }
                else
                {
                    prvCount = count;
                }

            }

            return edgesArray;
        }

    }
}
