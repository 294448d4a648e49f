using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Geometry2D;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.DotNetUtils.Geometry;
using Xunit;

namespace QUAVADOR.Tests
{
    public class GeometryTests
    {
        private static void Near(double expected, double actual) => Assert.Equal(expected, actual, 9);

        private static void Near(ZentanorXYZ expected, ZentanorXYZ actual) =>
            Assert.True(expected.AreEqual(actual, 1e-9), expected + " != " + actual);

        [Fact]
        public void Xyz_ArithmeticDistancesCrossAndTransform()
        {
            var p = new ZentanorXYZ(1, 2, 3);
            var q = new ZentanorXYZ(4, 6, 3);
            Assert.Equal("(5,8,6)", (p + q).ToString());
            Assert.Equal("(2,4,6)", (2 * p).ToString());
            Near(5, p.Distance3D(q));
            Near(25, ZentanorXYZ.DistanceSquared(p, q));
            Near(5, new ZentanorXYZ(0, 0, 5).FindDistance2(new ZentanorXYZ(3, 4, -2)));
            Assert.True(ZentanorXYZ.CrossProduct(ZentanorXYZ.BasisX, ZentanorXYZ.BasisY) == ZentanorXYZ.BasisZ);
            Near(new ZentanorXYZ(0, 0.6, 0.8), new ZentanorXYZ(0, 3, 4).Normalize());
            Near(ZentanorXYZ.BasisZ, new ZentanorXYZ().Normalize());

            // A quarter turn about z, moved by (10, 0, 0).
            var t = new ZentanorTransform { Origin = new ZentanorXYZ(10, 0, 0) };
            t.set_Basis(0, new ZentanorXYZ(0, 1, 0));
            t.set_Basis(1, new ZentanorXYZ(-1, 0, 0));
            Near(new ZentanorXYZ(8, 1, 7), ZentanorGeoUtil.TransformPoint(new ZentanorXYZ(1, 2, 7), t));
            Near(new ZentanorXYZ(), t.get_Basis(3));
        }

        [Fact]
        public void Equality_XyzIsTolerantVectorIsExact()
        {
            Assert.True(new ZentanorXYZ(1, 2, 3) == new ZentanorXYZ(1.0005, 2, 3));
            Assert.False(new ZentanorXYZ(1, 2, 3) == new ZentanorXYZ(1.002, 2, 3));
            Assert.False(new ZentanorXYZ(1, 2, 3).Equals("x"));
            Assert.False(new ZentanorVector(1, 0, 0) == new ZentanorVector(1.0000001, 0, 0));
            Assert.True(new ZentanorVector(1, 0, 0).AreEqual(new ZentanorVector(1.0000001, 0, 0), 1e-6));
            Assert.True(ZentanorVector.CrossProduct(ZentanorVector.BasisY, ZentanorVector.BasisZ) == ZentanorVector.BasisX);
        }

        [Fact]
        public void Comparers_SortByZThenYThenXWithTolerance()
        {
            var pts = new List<ZentanorXYZ> { new ZentanorXYZ(2, 0, 1), new ZentanorXYZ(1, 5, 0), new ZentanorXYZ(0, 5, 0.0005), new ZentanorXYZ(3, 0, 0) };
            pts.Sort(new ZentanorXYZComparer());
            Assert.Equal("(3,0,0)(0,5,0.0005)(1,5,0)(2,0,1)", string.Concat(pts));

            var vecs = new List<ZentanorVector> { new ZentanorVector(0, 0, 1), new ZentanorVector(0, 1, 0) };
            vecs.Sort(new VectorComparer());
            Assert.Equal(1, vecs[0].y);
        }

        [Theory]
        [InlineData(0, 1, 0)]
        [InlineData(Math.PI / 2, 0, 1)]
        [InlineData(Math.PI / 4, 0.70710678118654757, 0.70710678118654757)]
        [InlineData(-Math.PI / 2, 0, -1)]
        [InlineData(Math.PI, -1, 0)]
        public void VectorRotate_TurnsCounterClockwise(double angle, double x, double y)
        {
            Near(new ZentanorXYZ(x, y, 0), ZentanorGeoUtil.VectorRotate(ZentanorXYZ.BasisX, angle, new ZentanorXYZ(5, 5, 0)));
            Near(new ZentanorXYZ(5 + x, 5 + y, 0), ZentanorGeoUtil.GetXyz(new ZentanorXYZ(5, 5, 0), ZentanorXYZ.BasisX, angle));
        }

        [Fact]
        public void TransformVector_KeepsDirectionAndDropsTranslation()
        {
            Near(new ZentanorXYZ(0.6, 0.8, 0), ZentanorGeoUtil.TransformVector(new ZentanorXYZ(3, 4, 0), ZentanorGeoUtil.GetTranslation(new ZentanorXYZ(7, 7, 7))));
        }

        [Theory]
        [InlineData(1, 1, 0, 1, Math.PI, 2 * Math.PI)]
        [InlineData(0.5, 1, 0.75, 1.25, 3.7850937623830774, 5.6396841983863011)]
        [InlineData(-1, 1, 0, 1, 0, Math.PI)]
        public void GetArcInfo_CentreRadiusAndAngles(double bulge, double cx, double cy, double r, double start, double end)
        {
            ZentanorGeoUtil.GetArcInfo(new ZentanorXYZ(0, 0, 0), new ZentanorXYZ(2, 0, 0), bulge, out ZentanorXYZ centre, out double radius, out double s, out double e);
            Near(new ZentanorXYZ(cx, cy, 0), centre);
            Near(r, radius);
            Near(start, s);
            Near(end, e);
        }

        [Fact]
        public void GeoUtil_AnglesParsingAndDirections()
        {
            Near(4.7123889803844, ZentanorGeoUtil.GetAngle(new ZentanorXYZ(), new ZentanorXYZ(0, -1, 0)));
            Assert.Equal(0, ZentanorGeoUtil.GetAngle(new ZentanorXYZ(1, 1, 0), new ZentanorXYZ(1, 1, 9)));
            Near(6.2831853071796, ZentanorGeoUtil.FixAngle(2 * Math.PI));
            Near(3 * Math.PI / 4, ZentanorGeoUtil.GetDeltaAngle(new ZentanorXYZ(-1, 1, 0)));
            Near(7 * Math.PI / 4, ZentanorGeoUtil.GetDeltaAngle(new ZentanorXYZ(1, -1, 0)));
            Assert.Equal("1,2,3", ZentanorGeoUtil.XYZToString(ZentanorGeoUtil.StringToXYZ("(1,2,3)")));
            Assert.Equal("1,2,9", ZentanorGeoUtil.XYZToString(ZentanorGeoUtil.StringToXYZ("[1,2]", 9)));
            Assert.Throws<IndexOutOfRangeException>(() => ZentanorGeoUtil.StringToXYZ("1,2"));
            Assert.True(ZentanorGeoUtil.IsSameDirection(new ZentanorXYZ(1, 1, 0), new ZentanorXYZ(3, 3, 0)));
            Assert.True(ZentanorGeoUtil.IsOppositeDirection(new ZentanorXYZ(1, 0, 0), new ZentanorXYZ(-3, 0, 0)));
            Near(ZentanorXYZ.BasisZ, ZentanorGeoUtil.CrossMatrix(ZentanorXYZ.BasisX, ZentanorXYZ.BasisY));
            Assert.True(ZentanorGeoUtil.ListContainsXyz(new List<ZentanorXYZ> { new ZentanorXYZ(1, 1, 1) }, new ZentanorXYZ(1.0002, 1, 1)));
        }

        [Fact]
        public void DoubleExt_TolerantComparesAndConversions()
        {
            Assert.True(1.0.IsEqual(1.0009));
            Assert.False(1.0.IsLess(1.0005));
            Assert.True(1.0.IsLess(1.01));
            Assert.True(1.01.IsThan(1.0));
            Assert.True(10.08.IsBetween(0, 10));
            Assert.True(5.0.IsBetween(10, 0));
            Assert.False(11.0.IsBetween(0, 10));
            Assert.Equal(0, 4.0.NearValue(0, 10));
            Assert.Equal(-1, (-1.5).RoundDown());
            Assert.Equal(2, 1.1.RoundUp());
            Assert.True((Math.PI / 2).IsQuadrantAngle());
            Assert.False((Math.PI / 4).IsQuadrantAngle());
            Near(0.2, 80.0.SubtractPercent(100));
            Near(0.2, 120.0.OverflowPercent(100));
            Assert.Equal(0, 5.0.OverflowPercent(0));
            Near(180, Math.PI.GetAngle(1));
            Near(3 * Math.PI / 2, (Math.PI / 2).GetAnotherArcLength(1));
            Near(Math.PI, 180.0.ToRadian());
        }

        [Fact]
        public void Offset_SquareGrowsOutwardWhateverItsWinding()
        {
            var ccw = new[] { new PointD(0, 0), new PointD(10, 0), new PointD(10, 10), new PointD(0, 10) };
            PointD[] grown = OffsetPolyLine.Offset(ccw, 1, 0);
            Assert.Equal("-1,-1 11,-1 11,11 -1,11", string.Join(" ", grown.Select(p => Math.Round(p.X, 9) + "," + Math.Round(p.Y, 9))));

            PointD[] shrunk = OffsetPolyLine.Offset(Enumerable.Reverse(ccw).ToArray(), -1, 0);
            Assert.Equal("1,9 9,9 9,1 1,1", string.Join(" ", shrunk.Select(p => Math.Round(p.X, 9) + "," + Math.Round(p.Y, 9))));
        }

        [Fact]
        public void Offset_FailsOnTooFewPointsOrASpike()
        {
            Assert.Null(OffsetPolyLine.Offset(new[] { new PointD(0, 0), new PointD(1, 0) }, 1, 0));
            Assert.Null(OffsetPolyLine.Offset(new[] { new PointD(0, 0), new PointD(10, 0), new PointD(5, 0) }, 1, 1));
        }

        [Theory]
        [InlineData(5, 5, true)]
        [InlineData(15, 5, false)]
        [InlineData(10, 5, true)]
        [InlineData(5, 10, true)]
        public void InsidePoint_EvenOddWithEdgesIncluded(double x, double y, bool inside)
        {
            var square = new double[,] { { 0, 0 }, { 10, 0 }, { 10, 10 }, { 0, 10 } };
            Assert.Equal(inside, OffsetPolyLine.mathIsInsidePoint2D(new[] { x, y }, 4, square));
        }

        [Fact]
        public void PointRelations_QuadrantsAndSides()
        {
            var fix = new PointF(0, 0);
            Assert.Equal(RelationOptions.RightDown, new TwoPointRelation(fix, new PointF(1, 1)).RelationGraphics);
            Assert.Equal(RelationOptions.RightUp, new TwoPointRelation(fix, new PointF(1, 1)).RelationCAD);
            Assert.Equal(RelationOptions.LeftUp, new TwoPointRelation(fix, new PointF(-1, -1)).RelationGraphics);
            Assert.Equal(RelationOptions.LeftDown, new TwoPointRelation(fix, new PointF(-1, -1)).RelationCAD);

            var h = new HTwoPointRelation(fix, new PointF(2, 5));
            Assert.Equal(RelationOptions.Right, h.RelationGraphics);
            Assert.Equal(2, h.HDistance);
            Assert.Equal(new PointF(2, 0), h.HOther);
            Near(Math.Sqrt(29), h.Distance);
            Assert.Equal(RelationOptions.Override, new HTwoPointRelation(fix, fix).RelationCAD);

            var v = new VTwoPointRelation(fix, new PointF(5, 2));
            Assert.Equal(RelationOptions.Down, v.RelationGraphics);
            Assert.Equal(RelationOptions.Up, v.RelationCAD);
            Assert.Equal(2, v.VDistance);
            Assert.Equal(new PointF(0, 2), v.VOther);
            Near(Math.Sqrt(29), v.Distance);
            Assert.Equal(0, new VTwoPointRelation(fix, new PointF(3, 0.0000001f)).VDistance);
        }

        [Theory]
        [InlineData(RelationOptions.LeftUp, RelationOptions.Left, true, false)]
        [InlineData(RelationOptions.RightDown, RelationOptions.Down, false, true)]
        [InlineData(RelationOptions.RightUp, RelationOptions.RightDown, true, false)]
        [InlineData(RelationOptions.Up, RelationOptions.Up, false, true)]
        [InlineData(RelationOptions.Override, RelationOptions.Override, false, false)]
        public void RelationSides(RelationOptions a, RelationOptions b, bool sameH, bool sameV)
        {
            Assert.Equal(sameH, RelationOptionDirection.IsSameDirectionH(a, b));
            Assert.Equal(sameV, RelationOptionDirection.IsSameDirectionV(a, b));
        }
    }
}
