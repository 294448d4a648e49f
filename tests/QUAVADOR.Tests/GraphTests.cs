using System;
using System.Linq;
using QUAVADOR.DotNetUtils.Data;
using Xunit;

namespace QUAVADOR.Tests
{
    public class GraphTests
    {
        /// <summary>Edges named by their ends, e.g. "AB" runs from vertex data "A" to "B".</summary>
        private static SimpleGraph<string, string> Graph(bool directed, params string[] edges)
        {
            var g = new SimpleGraph<string, string> { IsDirection = directed };
            foreach (var e in edges)
            {
                g.AddEdge(new SimpleVertex<string>(e.Substring(0, 1)), new SimpleVertex<string>(e.Substring(1, 1)), new SimpleEdge<string>(e));
            }
            return g;
        }

        private static SimpleVertex<string> V(SimpleGraph<string, string> g, string data)
        {
            return g.Vertexes.Single(v => v.Data == data);
        }

        [Fact]
        public void Graph_IsReducedBySeriesAndParallelAndListsItsPaths()
        {
            var g = Graph(true, "AB", "BC", "AD", "DC");
            Assert.Equal(4, g.Vertexes.Count);

            var paths = g.GetPaths<SimpleVertex<string>, string, SimpleEdge<string>, string>(V(g, "A"), v => v.Data == "C");
            Assert.Equal(new[] { "AB-BC", "AD-DC" }, paths.Select(p => string.Join("-", p.Select(n => n.Path.Data))).OrderBy(s => s));
            Assert.All(paths, p => Assert.Equal("C", p.Last().NextNode.Data));

            EdgesArrayGraphUtil.GplotAnalyse(g);

            var top = Assert.Single(g.GetLastStateEdges());
            Assert.Equal(EAEdgeType.Parallel, top.EdgeType);
            Assert.Equal(new[] { "A", "C" }, new[] { top.StartVertex, top.EndVertex }.Select(id => g.FindVertex(id).Data));
            Assert.All(top.Children, c => Assert.Equal(EAEdgeType.Series, c.EdgeType));
            Assert.Equal(new[] { "AB,BC", "AD,DC" }, top.Children.Select(c => string.Join(",", c.Children.Select(e => e.Data))).OrderBy(s => s));
            Assert.Equal(4, g.GeFirstStateEdges().Count);
        }

        [Theory]
        [InlineData(new[] { "AB", "BC", "BD" }, 3)]        // a branch at B stops the series
        [InlineData(new[] { "BC", "BD", "AB" }, 3)]        // ... whichever edge the walk starts from
        [InlineData(new[] { "AB", "BC", "CA" }, 1)]        // a cycle closes into one series, not a loop forever
        [InlineData(new[] { "AB", "AB", "BC" }, 1)]        // parallel pair, then series with BC
        public void Reduction_StopsWhereTheGraphBranches(string[] edges, int topLevel)
        {
            var g = Graph(true, edges);
            EdgesArrayGraphUtil.GplotAnalyse(g);
            Assert.Equal(topLevel, g.GetLastStateEdges().Count);
        }

        [Fact]
        public void ParallelHandle_KeepsOppositeDirectionsApart()
        {
            var g = Graph(true, "AB", "BA");
            EdgesArrayGraphUtil.ParallelHandle(g);
            Assert.Equal(2, g.GetLastStateEdges().Count);
        }

        [Fact]
        public void GetPaths2_EndsAPathWhereItMeetsItsOwnVertex()
        {
            var g = Graph(true, "AB", "BC", "CA");
            var paths = g.GetPaths2<SimpleVertex<string>, string, SimpleEdge<string>, string>(V(g, "A"), null);
            var path = Assert.Single(paths);
            Assert.Equal(new[] { "B", "C", "A" }, path.Select(n => n.NextNode.Data));
        }

        [Fact]
        public void GetPaths_InAnUndirectedCycle_ListsEachSimplePathOnce()
        {
            var g = Graph(false, "AB", "BC", "CA");
            var paths = g.GetPaths<SimpleVertex<string>, string, SimpleEdge<string>, string>(V(g, "A"), v => v.Data == "C");
            Assert.Equal(new[] { "AB-BC", "CA" }, paths.Select(p => string.Join("-", p.Select(n => n.Path.Data))).OrderBy(s => s));
        }

        [Fact]
        public void Vertices_AreMergedByDataAndEdgesNeedTheirEnds()
        {
            var g = Graph(false, "AB", "CB");
            Assert.Equal(3, g.Vertexes.Count);
            // Undirected: the edge stored C->B is found from B.
            Assert.Equal("CB", Assert.Single(g.GetEdges(V(g, "B").Id, V(g, "C").Id)).Data);
            Assert.Throws<Exception>(() => g.AddEdge(new SimpleEdge<string>(V(g, "A").Id, "V99")));

            Assert.True(g.RemoveVertex(V(g, "C").Id, false));
            Assert.Equal(2, g.GetOutEdges(V(g, "B").Id).Count);
            Assert.Equal(new[] { "A" }, g.GetOutVertexes(V(g, "B").Id).Select(v => v.Data));

            Assert.True(g.RemoveVertex(V(g, "A").Id, true));
            Assert.Single(g.Edges);
            Assert.False(g.RemoveVertex("V99"));
        }
    }
}
