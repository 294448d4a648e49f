using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using QUAVADOR.RevitAPI;
using QUAVADOR.RevitUtils;
using QUAVADOR.RevitUtils.Extends;
using QUAVADOR.RevitUtils.Utils;
using Xunit;

namespace QUAVADOR.Tests
{
    /// <summary>002 geometry: curves, curve loops and polygons, comparers, solids.</summary>
    public class RevitGeometryTests
    {
        static RevitGeometryTests()
        {
            // LineExtend.CreateBoundExt reads the short-curve tolerance of the current application.
            new ExternalDataWrapper(new Document(new Application()));
        }

        static XYZ P(double x, double y, double z = 0) => new XYZ(x, y, z);
        static Line L(double x1, double y1, double x2, double y2) => Line.CreateBound(P(x1, y1), P(x2, y2));
        static Arc A(XYZ start, XYZ end, XYZ onArc) => Arc.Create(start, end, onArc);
        static XYZ Polar(double r, double degrees) => P(r * Math.Cos(degrees * Math.PI / 180), r * Math.Sin(degrees * Math.PI / 180));

        static void Near(XYZ expected, XYZ actual) =>
            Assert.True(actual != null && expected.DistanceTo(actual) < 1e-6, $"expected {expected}, got {actual}");

        static List<Curve> Loop(params double[] xy)
        {
            var list = new List<Curve>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                int j = (i + 2) % xy.Length;
                list.Add(L(xy[i], xy[i + 1], xy[j], xy[j + 1]));
            }
            return list;
        }

        static List<Curve> Square(double min, double max) => Loop(min, min, max, min, max, max, min, max);

        // A U open at the top: the notch spans x 3..7 above y 3.
        static List<Curve> UShape() => Loop(0, 0, 10, 0, 10, 10, 7, 10, 7, 3, 3, 3, 3, 10, 0, 10);

        static void AssertClosed(IList<Curve> curves)
        {
            for (int i = 0; i < curves.Count; i++)
                Near(curves[i].EndPoint(), curves[(i + 1) % curves.Count].StartPoint());
        }

        #region curve geometry

        [Fact]
        public void CrossingLinesMeetAtTheCrossing_ShortSegmentsOnlyWhenExtended()
        {
            Near(P(5, 5), L(0, 0, 10, 10).GetIntersection(L(0, 10, 10, 0)));
            Assert.Null(L(0, 0, 2, 2).GetIntersection(L(0, 10, 10, 0)));
            Near(P(5, 5), L(0, 0, 2, 2).GetIntersection(L(0, 10, 10, 0), true));
        }

        [Theory]
        [InlineData(5, 0, 10, 0, true)]    // collinear, touching end to end
        [InlineData(0, 1, 5, 1, false)]    // parallel apart
        public void ParallelLinesMeetOnlyAtASharedEnd(double x1, double y1, double x2, double y2, bool meet)
        {
            XYZ pt = L(0, 0, 5, 0).GetIntersection(L(x1, y1, x2, y2));
            if (meet) Near(P(5, 0), pt); else Assert.Null(pt);
        }

        [Theory]
        [InlineData(0, 0, 10, 10, 0, 10, 10, 0, 4)]   // X: both split
        [InlineData(0, 0, 10, 0, 5, 0, 5, 5, 3)]      // T: one split
        [InlineData(0, 0, 10, 0, 10, 0, 10, 10, 2)]   // L: end to end
        [InlineData(0, 0, 10, 0, 0, 5, 10, 5, 0)]     // apart
        public void InterCrossStyleCountsThePiecesAtTheCrossing(double a, double b, double c, double d, double e, double f, double g, double h, int style)
        {
            Assert.Equal(style, L(a, b, c, d).GetInterCrossStyle(L(e, f, g, h)));
        }

        [Fact]
        public void ArcRebuiltThroughThreePointsKeepsCentreAndRadius_AndBreaksAtAPoint()
        {
            Arc arc = A(P(5, 0, 2), P(-5, 0, 2), P(0, 5, 2));
            Arc flat = arc.NewZ(0);
            Near(P(0, 0, 0), flat.Center);
            Assert.Equal(5, flat.Radius, 6);

            List<Arc> halves = arc.NewZ(0).BreakArcByPoint(P(0, 5));
            Assert.Equal(2, halves.Count);
            Near(P(5, 0), halves[0].StartPoint());
            Near(P(0, 5), halves[0].EndPoint());
            Near(P(0, 5), halves[1].StartPoint());
            Near(P(-5, 0), halves[1].EndPoint());
            Assert.All(halves, h => { Near(XYZ.Zero, h.Center); Assert.Equal(5, h.Radius, 6); });
        }

        [Theory]
        [InlineData(true, 60, 180, 0, 180)]
        [InlineData(false, 30, 60, 30, 60)]        // the inner arc
        [InlineData(false, 60, 180, double.NaN, 0)] // neither holds the other: no common part
        public void ArcsOnOneCircleCombineToUnionOrInnerArc(bool unite, double a2From, double a2To, double fromDeg, double toDeg)
        {
            Arc a1 = A(Polar(5, 0), Polar(5, 90), Polar(5, 45));
            Arc a2 = A(Polar(5, a2From), Polar(5, a2To), Polar(5, (a2From + a2To) / 2));
            Arc r = a1.CombineArc(a2, unite);
            if (double.IsNaN(fromDeg)) { Assert.Null(r); return; }
            Near(Polar(5, fromDeg), r.StartPoint());
            Near(Polar(5, toDeg), r.EndPoint());
        }

        [Fact]
        public void OverlapOfTwoArcsIsTheSharedPiece_OtherCircleGivesNone()
        {
            Arc a1 = A(Polar(5, 0), Polar(5, 120), Polar(5, 60));
            Arc overlap = null;
            Assert.True(a1.IsArcOverLap(A(Polar(5, 60), Polar(5, 180), Polar(5, 90)), ref overlap));
            Near(Polar(5, 60), overlap.StartPoint());
            Near(Polar(5, 120), overlap.EndPoint());
            Assert.False(a1.IsArcOverLap(A(Polar(4, 60), Polar(4, 180), Polar(4, 90)), ref overlap));
        }

        [Theory]
        [InlineData(180, true, -1.0)]
        [InlineData(90, false, 0.41421356)]
        public void BulgeOfAnArcIsTanOfAQuarterOfItsSweep(double sweepDeg, bool clockwise, double bulge)
        {
            Arc arc = A(Polar(5, 0), Polar(5, sweepDeg), Polar(5, sweepDeg / 2));
            Curve curve = clockwise ? arc.CreateReversed() : arc;
            curve.GetCurveData(out XYZ s, out XYZ e, out double dBulge);
            Assert.Equal(bulge, dBulge, 6);
        }

        [Fact]
        public void ExtendLengthMovesLineEndsByTheLengthAndArcEndsByTheAngle()
        {
            Curve line = L(0, 0, 10, 0).ExtendLength(2);
            Near(P(-2, 0), line.StartPoint());
            Near(P(12, 0), line.EndPoint());

            Curve arc = A(Polar(10, 0), Polar(10, 90), Polar(10, 45)).ExtendStart(5);
            Near(P(10 * Math.Cos(0.5), -10 * Math.Sin(0.5)), arc.StartPoint());
            Near(Polar(10, 90), arc.EndPoint());
        }

        [Fact]
        public void OffsetMovesALineToTheLeftOfItsDirection()
        {
            Line line = L(0, 0, 10, 0).Offset(2);
            Near(P(0, 2), line.StartPoint());
            Near(P(10, 2), line.EndPoint());
        }

        [Theory]
        [InlineData(true, 0, 10)]
        [InlineData(false, 3, 5)]
        public void CollinearLinesCombineToUnionOrOverlap(bool unite, double from, double to)
        {
            Line r = L(0, 0, 5, 0).CombineLineNew(L(10, 0, 3, 0), unite);
            Near(P(from, 0), r.StartPoint());
            Near(P(to, 0), r.EndPoint());
        }

        [Theory]
        [InlineData(44.995, 45)]
        [InlineData(0.3, 0)]
        [InlineData(359.8, 360)]
        [InlineData(30, 30)]
        public void AdjustLineSnapsNearMultiplesOf45Degrees(double degrees, double snapped)
        {
            Line line = Line.CreateBound(XYZ.Zero, Polar(10, degrees)).AdjustLine();
            Near(Polar(10, snapped), line.EndPoint());
        }

        [Fact]
        public void ArcsCompareEqualEitherWayButNotWithTheirComplement()
        {
            Arc arc = A(Polar(5, 0), Polar(5, 90), Polar(5, 45));
            Assert.True(((Curve)arc).IsEqual(arc.CreateReversed()));
            Assert.False(((Curve)arc).IsEqual(A(Polar(5, 0), Polar(5, 90), Polar(5, 225))));
        }

        [Fact]
        public void OffsetArcsAboutOneCentreAreParallel()
        {
            Arc arc = A(Polar(5, 0), Polar(5, 90), Polar(5, 45));
            Assert.True(arc.IsParallelArc(A(Polar(7, 0), Polar(7, 90), Polar(7, 45)), true));
        }

        [Fact]
        public void FlatteningAVerticalLineGivesNull_CoincidentPointsGiveNoLine()
        {
            Assert.Null(Line.CreateBound(P(1, 1, 0), P(1, 1, 5)).NewZ(0));
            Assert.Null(LineExtend.CreateBoundExt(P(1, 1), P(1, 1.001)));
        }

        [Fact]
        public void TwoPlanesMeetInALine_APlaneMeetsALineAtAPoint()
        {
            Line meet = RevitApiBaseDll.NewPlane(XYZ.BasisZ, P(0, 0, 3)).Intersect(RevitApiBaseDll.NewPlane(XYZ.BasisX, P(2, 0, 0)));
            Near(P(2, 0, 3), meet.Origin);
            Assert.True(meet.Direction.IsParallel(XYZ.BasisY));

            Plane ground = RevitApiBaseDll.NewPlane(XYZ.BasisZ, XYZ.Zero);
            Near(P(5, 0, 0), ground.Intersect(Line.CreateBound(P(0, 0, 5), P(1, 0, 4))));    // falling towards the plane
            Near(P(-5, 0, 0), ground.Intersect(Line.CreateBound(P(0, 0, 5), P(1, 0, 6))));   // rising away from it
            Near(P(3, 1, 0), ground.Intersect(Line.CreateBound(P(3, 1, -2), P(3, 1, 7))));   // upright from below
            Assert.Null(ground.Intersect(L(0, 0, 1, 1)));
        }

        [Fact]
        public void ArcSplitsIntoChordsOfTheDisplayLength()
        {
            // Display unit is millimetres: 1524 mm is 5 ft, the quarter arc of radius 10 ft is 15.7 ft long.
            List<Curve> chords = A(Polar(10, 0), Polar(10, 90), Polar(10, 45)).GetArcLines(1524);
            Assert.Equal(3, chords.Count);
            AssertClosed(chords.Concat(new[] { L(0, 10, 10, 0) }).ToList());
        }

        #endregion

        #region curve loops and polygons

        [Theory]
        [InlineData(2, 4, true)]     // inside
        [InlineData(8, 12, false)]   // crossing out
        [InlineData(0, 10, true)]    // on the border
        public void PolygonInPolygonNeedsEveryEdgeInsideOrOn(double min, double max, bool inside)
        {
            Assert.Equal(inside, Square(min, max).ToCurveArray().PolygonInPolygon(Square(0, 10).ToCurveArray(), 1000));
        }

        [Fact]
        public void ClosedLoopsIntersectWhenNestedButNotWhenApart_ArcEdgesCount()
        {
            Assert.True(CurveExtend.ClosedIntersect(Square(4, 6), Square(0, 10)));
            Assert.False(CurveExtend.ClosedIntersect(Square(20, 30), Square(0, 10)));
            // A D shape: the chord x = 0 closed by a half circle bulging to -x.
            var d = new List<Curve> { L(0, -5, 0, 5), A(P(0, 5), P(0, -5), P(-5, 0)) };
            Assert.True(CurveExtend.ClosedIntersect(Loop(-4.5, -0.5, -3.5, -0.5, -3.5, 0.5, -4.5, 0.5), d));
            Assert.False(CurveExtend.ClosedIntersect(Loop(3.5, -0.5, 4.5, -0.5, 4.5, 0.5, 3.5, 0.5), d));
        }

        [Theory]
        [InlineData(1, 1, 9, 1, true)]
        [InlineData(1, 5, 9, 5, false)]    // crosses the notch
        [InlineData(4, 5, 6, 5, false)]    // inside the notch
        public void LineInPolygonFollowsTheConcaveOutline(double x1, double y1, double x2, double y2, bool inside)
        {
            Assert.Equal(inside, L(x1, y1, x2, y2).LineInPolygon(UShape()));
        }

        [Fact]
        public void PointInPolyOfAConcaveOutlineLiesInside()
        {
            // The box centre (5, 5) lies in the notch, so another point is sought.
            XYZ pt = UShape().ToCurveArray().GetPointInPoly();
            bool inU = pt.X > 0 && pt.X < 10 && pt.Y > 0 && pt.Y < 10 && !(pt.X >= 3 && pt.X <= 7 && pt.Y >= 3);
            Assert.True(inU, pt.ToString());
        }

        [Fact]
        public void BandAroundAPolylineIsAClosedOffsetOutline()
        {
            List<Curve> band = Loop(0, 0, 10, 0, 10, 10).Take(2).ToList().ToCurveArray().ListCurve(2);
            Assert.Equal(6, band.Count);
            AssertClosed(band);
            Near(P(0, 1), band[0].StartPoint());
            Near(P(9, 1), band[0].EndPoint());
            Near(P(9, 10), band[1].EndPoint());
            Near(P(11, -1), band[3].EndPoint());
            Near(P(0, -1), band[4].EndPoint());
        }

        [Fact]
        public void InnerOffsetOfADShapeShrinksTheArcAndMovesTheDiameterIn()
        {
            var d = new List<Curve> { A(P(10, 0), P(-10, 0), P(0, 10)), L(-10, 0, 10, 0) }.ToCurveArray();
            List<Curve> inner = d.GetInnerOffset(0, 1, 1);
            Assert.Equal(9, ((Arc)inner[0]).Radius, 6);
            Near(P(-10, 1), inner[1].StartPoint());
            Near(P(10, 1), inner[1].EndPoint());
        }

        [Fact]
        public void LoopsAreFoundAmongMixedCurvesAndRunHeadToTail()
        {
            var curves = Square(0, 1).Concat(Square(5, 6)).ToList();
            curves[1] = curves[1].Reverse();
            curves.Reverse();
            List<CurveArray> loops = curves.ToCurveArray().GetCurveLoopes();
            Assert.Equal(2, loops.Count);
            Assert.All(loops, l => { Assert.Equal(4, l.Size); AssertClosed(l.ToList()); });
        }

        [Fact]
        public void ClockwiseLoopTurnsCounterclockwise()
        {
            List<Curve> ccw = Loop(0, 0, 0, 10, 10, 10, 10, 0).ToCurveArray().ToCounterclockwise().ToList();
            double area = ccw.Sum(c => c.StartPoint().X * c.EndPoint().Y - c.EndPoint().X * c.StartPoint().Y);
            Assert.True(area > 0);
            AssertClosed(ccw);
        }

        [Theory]
        [InlineData(true, 0, 0, 4, 0, 10, 0, 10, 5, 0, 5)]          // a rectangle with one side in two pieces
        [InlineData(false, 0, 0, 10, 0, 10, 5, 5, 5, 5, 10, 0, 10)]  // an L
        public void RectangleIsRecognisedAfterJoiningCollinearPieces(bool rectangular, params double[] xy)
        {
            Assert.Equal(rectangular, Loop(xy).ToCurveArray().IsRectangular());
        }

        static Polygon Poly(params double[] xy) =>
            new Polygon(Enumerable.Range(0, xy.Length / 2).Select(i => P(xy[2 * i], xy[2 * i + 1])).ToList());

        [Theory]
        [InlineData(false, 11, 0, 12, 0, 12, 1, 11, 1)]    // apart
        [InlineData(false, 10, 0, 12, 0, 12, 2, 10, 2)]    // touching along an edge
        [InlineData(false, 4, 5, 6, 5, 6, 8, 4, 8)]        // inside the notch of the U
        [InlineData(true, 2, 5, 6, 5, 6, 8, 2, 8)]         // across an arm of the U
        public void ConcavePolygonsIntersectOnlyWhereTheyOverlap(bool expected, params double[] xy)
        {
            Polygon u = Poly(0, 0, 10, 0, 10, 10, 7, 10, 7, 3, 3, 3, 3, 10, 0, 10);
            Assert.Equal(expected, PolygonUtil.IsIntersection(u, Poly(xy)));
        }

        [Theory]
        [InlineData(3, 7, false)]   // wholly inside the hole
        [InlineData(1, 3, true)]    // across the hole's edge
        public void RingsDoNotIntersectWhenOneSitsInTheOthersHole(double min, double max, bool expected)
        {
            var ring = new Annular(Poly(0, 0, 10, 0, 10, 10, 0, 10));
            ring.InPolygons.Add(Poly(2, 2, 8, 2, 8, 8, 2, 8));
            var other = new Annular(Poly(min, min, max, min, max, max, min, max));
            Assert.Equal(expected, PolygonUtil.IsIntersection(ring, other));
        }

        [Theory]
        [InlineData(1, 3, 1)]
        [InlineData(2, 5, 0)]
        [InlineData(3, 5, -1)]
        public void AxisRangesOverlapTouchOrPart(double min, double max, int expected)
        {
            Assert.Equal(expected, new AxisRange(0, 2).IntersectionTest(new AxisRange(min, max)));
        }

        [Fact]
        public void LongLineJoinsTheFarthestPair_TooCloseGivesNull()
        {
            Line line = PointDistanceInfo.CreateLongLine(new[] { P(0, 0), P(1, 0), P(5, 5), P(2, 1) });
            Near(P(0, 0), line.StartPoint());
            Near(P(5, 5), line.EndPoint());
            Assert.Null(PointDistanceInfo.CreateLongLine(new[] { P(0, 0), P(0.05, 0) }));
        }

        [Fact]
        public void WalkAlongLinesStopsAtTheBreakOrTheEnd()
        {
            var lines = new List<Line> { L(0, 0, 1, 0), L(2, 0, 1, 0), L(2, 0, 2, 2) };
            Near(P(2, 2), LineUtil.GetFirstPoint(lines, P(0, 0), p => false));
            Near(P(2, 0), LineUtil.GetFirstPoint(lines, P(0, 0), p => p.X > 1.5));
        }

        [Fact]
        public void PointGroupsSharingAPointMerge()
        {
            var groups = new List<PointGroup> { new PointGroup(new[] { P(0, 0), P(1, 0) }), new PointGroup(new[] { P(5, 5), P(6, 6) }) };
            PointGroup.AddGroup(groups, new PointGroup(new[] { P(1, 0.0005), P(2, 0) }));
            Assert.Equal(2, groups.Count);
            Assert.Equal(3, groups[1].Count);
        }

        #endregion

        #region comparers

        [Fact]
        public void FreeEndsOrderLeftToRightThenTopToBottom()
        {
            var pieces = new List<Curve> { L(1, 2, 3, 0), L(1, 5, 4, 6) }.ToCurveArray();
            Near(P(1, 5), pieces.CurveArrayStartPoint());
            Near(P(4, 6), pieces.CurveArrayEndPoint());
        }

        [Fact]
        public void CollinearPiecesMergeEndToEndAlongAnUprightLine()
        {
            Line merged = Line.CreateBound(P(0, 0, 3), P(0, 0, 5)).CombineLine2(Line.CreateBound(P(0, 0, 1), P(0, 0, 4)));
            Near(P(0, 0, 1), merged.StartPoint());
            Near(P(0, 0, 5), merged.EndPoint());
        }

        [Fact]
        public void CurveComparersDropDuplicatesEitherWayRoundOrAtAnotherHeight()
        {
            var curves = new List<Curve> { L(0, 0, 5, 0), L(5, 0, 0, 0), L(0, 0, 5, 0.01), Line.CreateBound(P(0, 0, 3), P(5, 0, 3)) };
            Assert.Equal(3, curves.Distinct(new CurveEqualComparer()).Count());
            Assert.Equal(2, curves.Distinct(new CurveEqualComparer2()).Count());
        }

        [Fact]
        public void PointsSortAlongAnArcFromItsStartOrEnd()
        {
            Arc arc = A(Polar(5, 0), Polar(5, 180), Polar(5, 90));
            XYZ[] sorted = arc.SortPoints(Polar(5, 150), Polar(5, 10), Polar(5, 90));
            Near(Polar(5, 10), sorted[0]);
            Near(Polar(5, 150), sorted[2]);
            var list = new List<XYZ>(sorted);
            list.Sort((IComparer<XYZ>)new CurveXyzComparer(arc, false));
            Near(Polar(5, 150), list[0]);
        }

        [Fact]
        public void OptionComparerOrdersByTheChosenAxes()
        {
            var pts = new List<XYZ> { P(1, 0, 2), P(1, 9, 1), P(0, 5, 5) };
            pts.Sort(new XyzComparerOption(XyzOptions.X | XyzOptions.Z));
            Near(P(0, 5, 5), pts[0]);
            Near(P(1, 9, 1), pts[1]);
        }

        #endregion

        #region solids

        [Fact]
        public void SphereHasTheVolumeOfItsRadius()
        {
            Solid sphere = SolidUtil.CreateSphereAtPoint(P(1, 2, 3), 2);
            Assert.Equal(4.0 / 3 * Math.PI * 8, sphere.Volume, 1);
            Assert.True(sphere.Faces.Size > 0);
        }

        [Fact]
        public void PlanarFaceGivesItsPlaneAndANormalLineOfTheDisplayLength()
        {
            // A 2 x 3 rectangle in the plane y = 0 turned half a turn about Z: its end caps are planar.
            var profile = new CurveLoop();
            foreach (Curve c in Loop(0, 0, 2, 0, 2, 3, 0, 3))
                profile.Append(Line.CreateBound(P(c.StartPoint().X, 0, c.StartPoint().Y), P(c.EndPoint().X, 0, c.EndPoint().Y)));
            Solid half = GeometryCreationUtilities.CreateRevolvedGeometry(new Frame(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ),
                new List<CurveLoop> { profile }, 0, Math.PI);
            PlanarFace cap = Enumerable.Range(0, half.Faces.Size).Select(i => half.Faces[i]).OfType<PlanarFace>().First();
            Assert.True(cap.IsInFace(P(1, 0, 1)));
            Assert.False(cap.IsInFace(P(1, 1, 1)));
            Assert.False(cap.IsHorizontalFace());

            Line normal = cap.NormalLine(Transform.Identity);
            Assert.Equal(1000 / 304.8, normal.Length, 6);
            Assert.True(normal.Direction.IsAlmostEqualTo(cap.FaceNormal));
            Assert.True(cap.IsInFace(normal.StartPoint()));
        }

        #endregion
    }
}
