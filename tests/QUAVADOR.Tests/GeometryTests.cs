using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Geometry2D;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.DotNetUtils.Geometry;
using Xunit;

namespace QUAVADOR.Tests;

public class GeometryTests
{
    private static void Near(double x, double y, double z, ZentanorXYZ p) =>
        Assert.True(new ZentanorXYZ(x, y, z).AreEqual(p, 1e-9), p.ToString());

    [Fact]
    public void Xyz_ArithmeticDistancesCrossAndTransforms()
    {
        var p = new ZentanorXYZ(1, 2, 3);
        var q = new ZentanorXYZ(4, 6, 3);
        Assert.Equal("(5,8,6)(2,4,6)", (p + q).ToString() + (2 * p));
        Assert.Equal(5, p.Distance3D(q));
        Assert.True(ZentanorXYZ.CrossProduct(ZentanorXYZ.BasisX, ZentanorXYZ.BasisY) == ZentanorXYZ.BasisZ);
        Near(0, 0.6, 0.8, new ZentanorXYZ(0, 3, 4).Normalize());
        Near(0, 0, 1, new ZentanorXYZ().Normalize());

        // A quarter turn about z, moved by (10, 0, 0).
        var t = new ZentanorTransform { Origin = new ZentanorXYZ(10, 0, 0) };
        t.set_Basis(0, new ZentanorXYZ(0, 1, 0));
        t.set_Basis(1, new ZentanorXYZ(-1, 0, 0));
        Near(8, 1, 7, ZentanorGeoUtil.TransformPoint(new ZentanorXYZ(1, 2, 7), t));
        Near(-0.8, 0.6, 0, ZentanorGeoUtil.TransformVector(new ZentanorXYZ(3, 4, 0), t));
    }

    [Fact]
    public void Equality_XyzIsTolerantVectorIsExact()
    {
        Assert.True(new ZentanorXYZ(1, 2, 3) == new ZentanorXYZ(1.0005, 2, 3));
        Assert.False(new ZentanorXYZ(1, 2, 3) == new ZentanorXYZ(1.002, 2, 3));
        Assert.False(new ZentanorVector(1, 0, 0) == new ZentanorVector(1.0000001, 0, 0));
        // Points that are equal share a hash code, so a hashed set holds one of them.
        Assert.Single(new HashSet<ZentanorXYZ> { new ZentanorXYZ(1, 2, 3), new ZentanorXYZ(1.0005, 2, 3) });

        var pts = new List<ZentanorXYZ> { new ZentanorXYZ(2, 0, 1), new ZentanorXYZ(1, 5, 0), new ZentanorXYZ(0, 5, 0.0005), new ZentanorXYZ(3, 0, 0) };
        pts.Sort(new ZentanorXYZComparer());
        Assert.Equal("(3,0,0)(0,5,0.0005)(1,5,0)(2,0,1)", string.Concat(pts));
    }

    [Fact]
    public void VectorRotate_TurnsCounterClockwise()
    {
        double h = Math.Sqrt(0.5);
        Near(h, h, 0, ZentanorGeoUtil.VectorRotate(ZentanorXYZ.BasisX, Math.PI / 4, new ZentanorXYZ(5, 5, 0)));
        Near(5 + h, 5 + h, 0, ZentanorGeoUtil.GetXyz(new ZentanorXYZ(5, 5, 0), ZentanorXYZ.BasisX, Math.PI / 4));
    }

    [Theory]
    [InlineData(1, 0, 1, Math.PI, 2 * Math.PI)]
    [InlineData(0.5, 0.75, 1.25, 3.7850937623830774, 5.6396841983863011)]
    [InlineData(-1, 0, 1, 0, Math.PI)]
    public void GetArcInfo_CentreRadiusAndAngles(double bulge, double cy, double r, double start, double end)
    {
        ZentanorGeoUtil.GetArcInfo(new ZentanorXYZ(), new ZentanorXYZ(2, 0, 0), bulge, out ZentanorXYZ centre, out double radius, out double s, out double e);
        Near(1, cy, 0, centre);
        Assert.Equal(new[] { r, start, end }.Select(v => Math.Round(v, 9)), new[] { radius, s, e }.Select(v => Math.Round(v, 9)));
    }

    [Fact]
    public void Angles_ParsingAndTolerances()
    {
        Assert.Equal(4.7123889803844, ZentanorGeoUtil.GetAngle(new ZentanorXYZ(), new ZentanorXYZ(0, -1, 0)));
        Assert.Equal(6.2831853071796, ZentanorGeoUtil.FixAngle(2 * Math.PI));
        Assert.Equal("1,2,3", ZentanorGeoUtil.XYZToString(ZentanorGeoUtil.StringToXYZ("(1,2,3)")));
        Assert.Throws<IndexOutOfRangeException>(() => ZentanorGeoUtil.StringToXYZ("[1,2]"));
        Assert.False(1.0.IsLess(1.0005));
        Assert.True(10.08.IsBetween(0, 10));
        Assert.False(11.0.IsBetween(0, 10));
        Assert.True((Math.PI / 2).IsQuadrantAngle());
        Assert.False((Math.PI / 4).IsQuadrantAngle());
        Assert.Equal(0.2, 80.0.SubtractPercent(100));
    }

    private static string Offset(PointD[] ps, double d) =>
        string.Join(" ", OffsetPolyLine.Offset(ps, d, 0).Select(p => Math.Round(p.X, 9) + "," + Math.Round(p.Y, 9)));

    [Fact]
    public void Offset_SquareGrowsOutwardWhateverItsWinding()
    {
        var ccw = new[] { new PointD(0, 0), new PointD(10, 0), new PointD(10, 10), new PointD(0, 10) };
        Assert.Equal("-1,-1 11,-1 11,11 -1,11", Offset(ccw, 1));
        Assert.Equal("1,9 9,9 9,1 1,1", Offset(Enumerable.Reverse(ccw).ToArray(), -1));
        Assert.Null(OffsetPolyLine.Offset(ccw.Take(2).ToArray(), 1, 0));
        // A spike turning straight back has no corner to meet at.
        Assert.Null(OffsetPolyLine.Offset(new[] { new PointD(0, 0), new PointD(10, 0), new PointD(5, 0) }, 1, 1));
    }

    [Fact]
    public void InsidePoint_EvenOddWithEdgesOptional()
    {
        var sq = new double[,] { { 0, 0 }, { 10, 0 }, { 10, 10 }, { 0, 10 } };
        Assert.True(OffsetPolyLine.mathIsInsidePoint2D(new[] { 5.0, 5 }, 4, sq));
        Assert.False(OffsetPolyLine.mathIsInsidePoint2D(new[] { 15.0, 5 }, 4, sq));
        Assert.False(OffsetPolyLine.mathIsInsidePoint2D(new[] { 10.0, 5 }, 4, sq, false));
        // A point on an edge that falls as x grows is on the outline too.
        var diamond = new double[,] { { 5, 0 }, { 10, 5 }, { 5, 10 }, { 0, 5 } };
        Assert.True(OffsetPolyLine.mathIsInsidePoint2D(new[] { 7.5, 7.5 }, 4, diamond));
    }

    [Fact]
    public void PointRelations_QuadrantsAndSides()
    {
        var fix = new PointF(0, 0);
        var two = new TwoPointRelation(fix, new PointF(1, 1));
        Assert.Equal(RelationOptions.RightDown, two.RelationGraphics);
        Assert.Equal(RelationOptions.RightUp, two.RelationCAD);

        var h = new HTwoPointRelation(fix, new PointF(2, 5));
        Assert.Equal(RelationOptions.Right, h.RelationGraphics);
        Assert.Equal(RelationOptions.Override, new HTwoPointRelation(fix, fix).RelationCAD);

        var v = new VTwoPointRelation(fix, new PointF(5, 2));
        Assert.Equal(RelationOptions.Down, v.RelationGraphics);
        Assert.Equal(RelationOptions.Up, v.RelationCAD);
        Assert.Equal(0, new VTwoPointRelation(fix, new PointF(3, 0.0000001f)).VDistance);

        Assert.True(RelationOptionDirection.IsSameDirectionH(RelationOptions.LeftUp, RelationOptions.Left));
        Assert.True(RelationOptionDirection.IsSameDirectionV(RelationOptions.RightDown, RelationOptions.Down));
    }
}
