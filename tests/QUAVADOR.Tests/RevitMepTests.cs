using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using QUAVADOR.RevitUtils;
using QUAVADOR.RevitUtils.Extends;
using QUAVADOR.RevitUtils.MEP;
using Xunit;

namespace QUAVADOR.Tests
{
    /// <summary>002 MEP: pipes and ducts, their joins and systems; walking a connected network.</summary>
    public class RevitMepTests
    {
        private readonly Document _doc;

        public RevitMepTests()
        {
            Configuration.CacheDisplayUnitType = DisplayUnitType.DUT_MILLIMETERS;
            _doc = new Document(new Application());
        }

        private static double Mm(double mm) => RevitModel.Mm(mm);
        private static XYZ P(double x, double y, double z = 0) => RevitModel.P(x, y, z);

        private T Curve<T>(T curve, XYZ a, XYZ b, double diameterMm = 100) where T : MEPCurve
        {
            curve.Location = new LocationCurve(Line.CreateBound(a, b));
            _doc.AddElement(curve);
            curve.Diameter = Mm(diameterMm);
            return curve;
        }

        /// <summary>A fitting or piece of equipment at a point, with a piping connector facing each point given.</summary>
        private FamilyInstance Part(BuiltInCategory category, XYZ at, params XYZ[] toward)
        {
            var part = _doc.AddElement(new FamilyInstance { Location = new LocationPoint(at) });
            part.SetCategory(category);
            foreach (var p in toward) part.AddConnector(Domain.DomainPiping, at, (p - at).Normalize());
            return part;
        }

        private static Connector C(Element e, int index)
        {
            var set = e is MEPCurve curve ? curve.ConnectorManager.Connectors : ((FamilyInstance)e).MEPModel.ConnectorManager.Connectors;
            return set.Cast<Connector>().ElementAt(index);
        }

        private static void Link(Element a, int ia, Element b, int ib) => C(a, ia).ConnectTo(C(b, ib));

        /// <summary>
        /// X (pump) - P0 - T1 (tee); T1 - P1 - T2 and T1 - P2 - E1 (elbow) - P3 - T2 in parallel; T2 - P4 - Y (terminal).
        /// </summary>
        private sealed class Network
        {
            public FamilyInstance X, T1, E1, T2, Y;
            public Pipe P0, P1, P2, P3, P4;
            public Element[] All => new Element[] { X, P0, T1, P1, P2, E1, P3, T2, P4, Y };
            public string Names(IEnumerable<Element> elements) =>
                string.Join(",", elements.Select(e => new[] { "X", "P0", "T1", "P1", "P2", "E1", "P3", "T2", "P4", "Y" }[Array.IndexOf(All, e)]));
        }

        private Network BuildNetwork()
        {
            var n = new Network();
            n.X = Part(BuiltInCategory.OST_PlumbingEquipment, P(0, 0), P(1000, 0));
            n.P0 = Curve(new Pipe(), P(0, 0), P(1000, 0));
            n.T1 = Part(BuiltInCategory.OST_PipeFitting, P(1000, 0), P(0, 0), P(3000, 0), P(1000, 1000));
            n.P1 = Curve(new Pipe(), P(1000, 0), P(3000, 0));
            n.P2 = Curve(new Pipe(), P(1000, 0), P(1000, 1000));
            n.E1 = Part(BuiltInCategory.OST_PipeFitting, P(1000, 1000), P(1000, 0), P(3000, 0));
            n.P3 = Curve(new Pipe(), P(1000, 1000), P(3000, 0));
            n.T2 = Part(BuiltInCategory.OST_PipeFitting, P(3000, 0), P(1000, 0), P(1000, 1000), P(4000, 0));
            n.P4 = Curve(new Pipe(), P(3000, 0), P(4000, 0));
            n.Y = Part(BuiltInCategory.OST_PlumbingEquipment, P(4000, 0), P(3000, 0));
            Link(n.X, 0, n.P0, 0); Link(n.P0, 1, n.T1, 0);
            Link(n.T1, 1, n.P1, 0); Link(n.P1, 1, n.T2, 0);
            Link(n.T1, 2, n.P2, 0); Link(n.P2, 1, n.E1, 0); Link(n.E1, 1, n.P3, 0); Link(n.P3, 1, n.T2, 1);
            Link(n.T2, 2, n.P4, 0); Link(n.P4, 1, n.Y, 0);
            return n;
        }

        #region pipes, ducts, joins and systems

        [Fact]
        public void PipesAndDuctsAreCreatedJoinedAndReadBackWithTheirSystems()
        {
            var cold = _doc.AddElement(new PipingSystemType { Name = "Cold", SystemClassification = MEPSystemClassification.DomesticColdWater });
            var hot = _doc.AddElement(new PipingSystemType { Name = "Hot", SystemClassification = MEPSystemClassification.DomesticHotWater });
            var air = _doc.AddElement(new MechanicalSystemType { Name = "Supply", SystemClassification = MEPSystemClassification.SupplyAir });

            var p1 = Curve(new Pipe(), P(0, 0), P(2000, 0), 100);
            var p2 = p1.Copy(P(2000, 0), P(2000, 1500), 65);   // the diameter is in display units (mm)
            Assert.Equal(Mm(65), p2.Diameter, 9);
            Assert.True(p2.GetConnector(P(2000, 1500)).Origin.IsEqual(P(2000, 1500), 1e-9));
            var elbow = Part(BuiltInCategory.OST_PipeFitting, P(2000, 0), P(0, 0), P(2000, 1500));
            Link(p1, 1, elbow, 0);
            C(elbow, 1).ConnectTo(p2.GetConnector(P(2000, 0)));
            var loose = Curve(new Pipe(), P(0, 500), P(1000, 500));

            Assert.Same(elbow, p1.GetReferrenceConnector(P(2000, 0)).Owner);
            Assert.Null(p1.GetReferrenceConnector(P(0, 0)));
            Assert.Equal(new Element[] { elbow }, p1.GetJoinElements());
            Assert.True(p1.IsConnected(elbow));
            Assert.False(p1.IsConnected(p2));
            Assert.Equal(new Element[] { elbow }, p2.GetReferrenceFitting());
            Assert.Same(p1, p1.GetLargerDiameter(p2));
            Assert.Same(p2, p1.GetSmallerDiameter(p2));

            var joins = JoinItem.GetJoinItems(elbow);
            Assert.Equal(new Element[] { p1, p2 }, joins.Select(j => j.RefElement));
            Assert.Equal(joins[0], joins[0].Reverse());   // a join is the same seen from either side
            Assert.NotEqual(joins[0], joins[1]);
            Assert.Equal(new Element[] { p2 }, JoinItem.GetJoinItems(elbow, new List<int> { p1.Id.IntegerValue }).Select(j => j.RefElement));

            // The system type the pipe names, and the system its network belongs to.
            p1.SetSystemTypeC(cold.Id);
            Assert.Same(cold, p1.GetPipingSystemType());
            var system = _doc.AddElement(new PipingSystem());
            system.ChangeTypeId(cold.Id);
            system.Add(p1.ConnectorManager.Connectors);
            Assert.Equal(PipeSystemType.DomesticColdWater, p2.GetPipeSystemType());
            Assert.Same(cold, p2.GePipingSystemType());
            Assert.Equal(PipeSystemType.UndefinedSystemType, loose.GetPipeSystemType());
            Assert.Equal(new[] { hot }, _doc.GetPipingSystemTypes(MEPSystemClassification.DomesticHotWater));
            Assert.Equal(2, _doc.GetPipingSystemTypes().Count);
            Assert.Equal(new[] { air }, _doc.GetMechanicalSystemTypes());

            // Ducts: a copy joined end to end, in the HVAC domain only.
            var d1 = Curve(new Duct(), P(0, 0, 3000), P(3000, 0, 3000), 400);
            var d2 = d1.Copy(P(3000, 0, 3000), P(3000, 2000, 3000));
            Link(d1, 1, d2, 0);
            d1.SetParameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM, air.Id);
            Assert.Same(air, d1.GetMechanicalSystemType());
            Assert.Same(d2, d1.GetReferrenceConnector(P(3000, 0, 3000)).Owner);
            Assert.Equal(Mm(400), d2.Diameter, 9);
            Assert.Equal(2, d1.GetConnectors(Domain.DomainHvac).Count);
            Assert.True(d1.IsHorizontal());

            // Rolled about its own centre line, the duct's cross-section follows.
            Assert.True(d1.GetCurveNormal().IsAlmostEqualTo(-XYZ.BasisZ));
            d1.SetCurveNormal(XYZ.BasisY);
            Assert.True(d1.GetCurveNormal().IsAlmostEqualTo(XYZ.BasisY));
        }

        [Theory]
        [InlineData(10, false)]     // a riser of 20 mm or less does not count as vertical
        [InlineData(3000, true)]
        public void PipesCountAsVerticalAboveTwentyMillimetresAndGiveTheirTopAndBottom(double rise, bool vertical)
        {
            var pipe = Curve(new Pipe(), P(0, 0, rise), P(0, 0, 0));
            Assert.Equal(vertical, pipe.IsVerticalPipe());
            Assert.Equal(rise, pipe.GetVerticalTopPoint().Z / Mm(1), 6);
            Assert.Equal(0, pipe.GetVerticalBottomPoint().Z, 9);
            Assert.False(new HorPipeFilter().AllowElement(pipe));
            Assert.True(new HorPipeFilter().AllowElement(Curve(new Pipe(), P(0, 0), P(100, 0))));
        }

        #endregion

        #region network traversal and graphs

        [Fact]
        public void NetworkIsWalkedIntoRoutesPathsTreesAndASeriesParallelGraph()
        {
            var n = BuildNetwork();

            // Routes from the pump: two reach the terminal, two close the loop back at T1.
            var routes = n.X.GetRouteElements(null).Select(r => n.Names(r)).ToList();
            Assert.Equal(new[]
            {
                "X,P0,T1,P1,T2,P3,E1,P2,T1", "X,P0,T1,P1,T2,P4,Y",
                "X,P0,T1,P2,E1,P3,T2,P1,T1", "X,P0,T1,P2,E1,P3,T2,P4,Y",
            }, routes);

            // Element paths run through two-connector parts and stop at tees.
            Assert.Equal("T1,P2,E1,P3,T2", n.Names(n.T1.GetPathElements(C(n.T1, 2), null)));
            Assert.Equal("X,P0", n.Names(n.X.GetPathElements(C(n.X, 0), e => e is Pipe)));

            // The tree from the pump: one chain up to T2, then a branch each way; the loop is not walked twice.
            var tree = n.X.CreateElementsTree(null);
            Assert.Equal("X,P0,T1,P1,T2", n.Names(tree.Current));
            Assert.Equal(new[] { "P3,E1,P2", "P4,Y" }, tree.Nodes.Select(t => n.Names(t.Current)));
            Assert.All(tree.Nodes, t => Assert.Same(tree, t.Parent));
            Assert.Equal("X,P0,T1,P1,T2,P4,Y", n.Names(n.X.CreateElementsTree(e => e == n.Y).Current));
            var leaf = n.X.CreateElementTree(null);
            while (leaf.Current != n.Y) leaf = leaf.Nodes.Last();
            Assert.Equal(Mm(4000), leaf.GetLength(), 9);
            Assert.True(leaf.StartLocation.IsEqual(P(4000, 0), 1e-9));

            // The graph: tees and ends are vertices, the paths between them edges (the last one walked backwards).
            var graph = new ElementEdgesArray();
            Func<Element, bool> isVertex = e => e == n.X || e == n.T1 || e == n.T2 || e == n.Y;
            foreach (var start in new[] { C(n.X, 0), C(n.T1, 1), C(n.T1, 2), C(n.Y, 0) })
            {
                var path = start.Owner.GetPathElements(start, e => isVertex(e));
                graph.AddEdge(ElementsEdge.CreateEdge(new ElementsVertex(path.First()), new ElementsVertex(path.Last()), path.Skip(1).Take(path.Count - 2).ToList()));
            }
            Assert.Equal(4, graph.Vertexes.Count);
            Assert.Single(graph.GetRouted(graph.Vertexes.First()));

            ElementEdgesArray.ArrangeHandle(graph);
            var top = Assert.Single(graph.GetAvailableEdges(null));
            Assert.Equal(EdgeType.Series, top.EdgeType);
            Assert.Equal("Origin,Parallel,Origin", string.Join(",", top.Children.Select(c => c.EdgeType)));
            Assert.Equal(new[] { "P1", "P2,E1,P3" }, top.Children[1].Children.Select(c => n.Names(c.RefData)));
            Assert.Equal(2, top.GetWidth());
            Assert.Equal(3, top.GetLength());
            Assert.Equal(10, graph.GetRefElements().Count);

            graph.ArrangeVertex();
            Assert.Equal("X,T1,T2,Y", n.Names(top.Children.Select(c => c.RealStart.RefData[0]).Concat(new[] { top.Children.Last().RealEnd.RefData[0] })));
        }

        [Fact]
        public void NetworkSearchesStopWhereTheirRulesSay()
        {
            var n = BuildNetwork();
            Assert.Equal("X,T1", n.Names(n.P0.GetFirstElements<FamilyInstance>()));
            Assert.Equal("T1", n.Names(n.P0.GetFirstElements<FamilyInstance>(C(n.P0, 1))));
            Assert.Equal("X,Y", n.Names(n.P1.GetFirstElements(null, e => e == n.X || e == n.Y)));
            Assert.Equal("T1,P0,X,P1,P2,E1,P3", n.Names(n.T1.GetAllJoinElements(e => e == n.T2)));

            // The reference tree lists every element once; a node reached again is kept as a child but not walked.
            var found = new List<ReferenceElement>();
            new ReferenceElement(n.X).GetConnectorReferenceElement(found);
            Assert.Equal("X,P0,T1,P1,T2,P3,E1,P2,P4,Y", n.Names(found.Select(r => r.Current)));
            var p2 = found.Single(r => r.Current == n.P2);
            Assert.Same(n.E1, p2.ParentElement.Current);
            Assert.Equal("T1", n.Names(p2.Children.Select(c => c.Current)));
            Assert.All(p2.Children, c => Assert.Empty(c.Children));

            // Pruning keeps only the branches that end where the condition holds; no condition keeps the node alone.
            var tree = n.X.CreateElementTree(null);
            var pruned = tree.CreateElementTree(e => e == n.P2);
            Assert.Equal("X,P0,T1,P1,T2,P3,E1,P2", n.Names(pruned.FindAllElements()));
            Assert.Null(tree.CreateElementTree(e => false));
            Assert.Empty(tree.CreateElementTree((Func<Element, bool>)null).Nodes);
        }

        [Fact]
        public void VerticesSharingElementsAreCombinedAndDeletingOneBridgesItsNeighbours()
        {
            var e = Enumerable.Range(0, 7).Select(i => _doc.AddElement(new Pipe())).ToArray();
            var graph = new ElementEdgesArray();
            graph.AddEdge(ElementsEdge.CreateEdge(new ElementsVertex(e[0]), new ElementsVertex(e[1]), new List<Element> { e[4] }));
            graph.AddEdge(ElementsEdge.CreateEdge(new ElementsVertex(e[2]), new ElementsVertex(e[3]), new List<Element> { e[5] }));
            // A vertex holding e1 and e2 matches two vertices: they are combined under one new vertex.
            var joint = new ElementsVertex(new List<Element> { e[1], e[2] });
            graph.AddEdge(ElementsEdge.CreateEdge(joint, ElementsVertex.CreateEmptyVertex(), new List<Element> { e[6] }));
            var combined = graph.Edges[2].Start;
            Assert.NotSame(joint, combined);
            Assert.Equal(2, combined.Children.Count);
            Assert.Same(combined, graph.Edges[0].RealEnd);
            Assert.Equal(4, graph.GetAvailableVertexes(null).Count);
            Assert.Equal(3, graph.GetEdges(combined.Id).Count);
            // The search passes through vertices that fail the condition and stops at the first that holds.
            Assert.Equal(new[] { e[3] }, graph.GetRefVertexes(graph.Edges[0].Start, v => v.RefData.Contains(e[3])).SelectMany(v => v.RefData));

            graph.DeleteVertex(combined.Id, id => true);
            Assert.Equal(3, graph.Edges.Count);
            var bridge = graph.Edges.Single(x => x.Start.RefData.Contains(e[0]) && x.End.RefData.Contains(e[3]));
            Assert.Equal(new[] { e[4], e[1], e[2], e[5] }, bridge.RefData);
        }

        [Theory]
        [InlineData(false, "E2:e0,e1", "A")]
        [InlineData(true, "E2:e1,e0", "B")]
        public void EdgesReverseThemselvesAndTheirChildrenOnlyWhenDeep(bool deep, string movedEdge, string movedStart)
        {
            var e = Enumerable.Range(0, 3).Select(i => _doc.AddElement(new Pipe())).ToArray();
            var a = new ElementsVertex(e[0]) { Id = "A" };
            var b = new ElementsVertex(e[1]) { Id = "B" };
            var c = new ElementsVertex(e[2]) { Id = "C" };
            var ab = new ElementsEdge(new List<Element> { e[0], e[1] }) { Id = "E2", Start = a, End = b };
            var bc = new ElementsEdge(new List<Element> { e[2] }) { Id = "E3", Start = b, End = c };
            var series = new ElementsEdge(new List<Element>()) { Start = a, End = c, EdgeType = EdgeType.Series };
            series.Children.AddRange(new[] { ab, bc });
            var inner = new ElementsEdge(new List<Element> { e[0] }) { Id = "E4", Start = a, End = b };
            ab.Children.Add(inner);

            if (deep) series.ReverseDeep(); else series.Reverse();
            Assert.Equal("C", series.Start.Id);
            Assert.Equal("E3,E2", string.Join(",", series.Children.Select(x => x.Id)));
            Assert.Equal(movedEdge, ab.Id + ":" + string.Join(",", ab.RefData.Select(r => "e" + Array.IndexOf(e, r))));
            Assert.Equal(movedStart, ab.Start.Id);
            Assert.Equal(movedStart, inner.Start.Id);   // a grandchild turns with its parent
        }

        [Fact]
        public void SkewLinesMeetWhereTheSecondCrossesTheFirstsPlane()
        {
            var baseLine = Line.CreateBound(P(0, 0), P(1000, 0));
            Assert.True(baseLine.GetSpatialIntersection(Line.CreateBound(P(2000, -500, 500), P(2000, 500, 500))).IsEqual(P(2000, 0), 1e-9));
            Assert.Null(baseLine.GetSpatialIntersection(Line.CreateBound(P(0, 100), P(1000, 100))));
            Assert.True(baseLine.GetFarnessPoint(P(100, 0)).IsEqual(P(1000, 0)));
            Assert.True(baseLine.GetNearnessPoint(P(100, 0)).IsEqual(P(0, 0)));
        }

        #endregion
    }
}
