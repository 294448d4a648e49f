using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.DotNetUtils.Geometry;
using QUAVADOR.RevitUtils.Utils;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// Extension helpers for points and vectors. Comparisons go through DoubleExt, so a tolerance of
    /// 0 means its 0.001 default; most names ending in 2 work in plan (X and Y only).
    /// </summary>
    public static class XyzExtend
    {
        #region 比较

        /// <summary>
        /// Component-wise equality, as ZentanorXYZ.Equals does; a null second point is not equal.
        /// </summary>
        public static bool IsEqual(this XYZ pt1, XYZ pt2, double tolerance = 0)
        {
            if (pt2 == null)
                return false;
            return pt1.X.IsEqual(pt2.X, tolerance) && pt1.Y.IsEqual(pt2.Y, tolerance) && pt1.Z.IsEqual(pt2.Z, tolerance);
        }

        /// <summary>
        /// Equality in plan: Z is ignored.
        /// </summary>
        public static bool IsEqual2(this XYZ pt1, XYZ pt2, double tolerance = 0)
        {
            if (pt2 == null)
                return false;
            return pt1.X.IsEqual(pt2.X, tolerance) && pt1.Y.IsEqual(pt2.Y, tolerance);
        }

        /// <summary>
        /// Whether an equal point is already in the list, as ZentanorGeoUtil.ListContainsXyz does.
        /// </summary>
        public static bool ExsitsInlist(this XYZ pt, IList<XYZ> listPoints, double tolerance = 0)
        {
            return listPoints.Any(p => p.IsEqual(pt, tolerance));
        }

        /// <summary>
        /// Compares the axes named in the options in the order X, Y, Z; the first that differs
        /// decides. Values equal within the tolerance fall through to the next axis.
        /// </summary>
        public static int CompareTo(this XYZ pt1, XYZ pt2, XyzOptions whereToCompare)
        {
            int result = 0;
            if ((whereToCompare & XyzOptions.X) == XyzOptions.X)
                result = CompareValue(pt1.X, pt2.X);
            if (result == 0 && (whereToCompare & XyzOptions.Y) == XyzOptions.Y)
                result = CompareValue(pt1.Y, pt2.Y);
            if (result == 0 && (whereToCompare & XyzOptions.Z) == XyzOptions.Z)
                result = CompareValue(pt1.Z, pt2.Z);
            return result;
        }

        /// <summary>
        /// Orders points on a curve by how far along it they lie, from its start; with blnStart
        /// false the order runs from the end.
        /// </summary>
        public static int CompareTo(this XYZ pt1, XYZ pt2, Curve curve, bool blnStart)
        {
            int result = CompareValue(curve.LengthToStartPoint(pt1), curve.LengthToStartPoint(pt2));
            return blnStart ? result : -result;
        }

        internal static int CompareValue(double d1, double d2)
        {
            if (d1.IsEqual(d2))
                return 0;
            return d1 > d2 ? 1 : -1;
        }

        #endregion

        #region 坐标

        public static XYZ NewZ(this XYZ pt, double dZ = 0)
        {
            return new XYZ(pt.X, pt.Y, dZ);
        }

        public static XYZ AddZ(this XYZ pt, double dZ)
        {
            return new XYZ(pt.X, pt.Y, pt.Z + dZ);
        }

        /// <summary>
        /// Sets the coordinates named in the options to 0.
        /// </summary>
        public static XYZ To2DPoint(this XYZ pt, XyzOptions whereToZero)
        {
            double x = (whereToZero & XyzOptions.X) == XyzOptions.X ? 0 : pt.X;
            double y = (whereToZero & XyzOptions.Y) == XyzOptions.Y ? 0 : pt.Y;
            double z = (whereToZero & XyzOptions.Z) == XyzOptions.Z ? 0 : pt.Z;
            return new XYZ(x, y, z);
        }

        public static XYZ MiddlePoint(this XYZ pt1, XYZ pt2)
        {
            return (pt1 + pt2) / 2;
        }

        public static XYZ TransformPoint(this XYZ pt, Transform tf)
        {
            return tf.OfPoint(pt);
        }

        public static string ToString2(this XYZ pt)
        {
            return string.Format("({0},{1},{2})", pt.X, pt.Y, pt.Z);
        }

        #endregion

        #region 距离与方向

        public static double FindDistance(this XYZ pt1, XYZ pt2)
        {
            return DoubleExt.FindDistance(pt1.X, pt1.Y, pt1.Z, pt2.X, pt2.Y, pt2.Z);
        }

        /// <summary>
        /// Distance in plan.
        /// </summary>
        public static double FindDistance2(this XYZ pt1, XYZ pt2)
        {
            return DoubleExt.FindDistance(pt1.X, pt1.Y, pt2.X, pt2.Y);
        }

        /// <summary>
        /// Unit vector from the first point to the second.
        /// </summary>
        public static XYZ FindDirection(this XYZ pt1, XYZ pt2)
        {
            return (pt2 - pt1).Normalize();
        }

        /// <summary>
        /// Angle of the vector measured from basisX counter-clockwise about basisZ, in 0 to 2π,
        /// kept in range by ZentanorGeoUtil.FixAngle.
        /// </summary>
        public static double QuadrantAngle(this XYZ vec, XYZ basisX, XYZ basisZ)
        {
            XYZ basisY = basisZ.CrossProduct(basisX);
            return ZentanorGeoUtil.FixAngle(Math.Atan2(vec.DotProduct(basisY), vec.DotProduct(basisX)));
        }

        /// <summary>
        /// Angle of the vector in plan from the X axis, counter-clockwise, in 0 to 2π.
        /// </summary>
        public static double QuadrantAngle(this XYZ vec)
        {
            return vec.QuadrantAngle(XYZ.BasisX, XYZ.BasisZ);
        }

        /// <summary>
        /// Angle in plan from this vector to the other, counter-clockwise, in 0 to 2π.
        /// </summary>
        public static double GetAngle2(this XYZ vec1, XYZ vec2)
        {
            return ZentanorGeoUtil.FixAngle(vec2.QuadrantAngle() - vec1.QuadrantAngle());
        }

        /// <summary>
        /// Turns the vector counter-clockwise about Z by the angle.
        /// </summary>
        public static XYZ VectorRotate(this XYZ vec, double dAngle)
        {
            return vec.VectorRotate(XYZ.BasisZ, dAngle);
        }

        /// <summary>
        /// Same as VectorRotate(angle): as in ZentanorGeoUtil.VectorRotate the point is the rotation
        /// origin, which a vector does not feel.
        /// </summary>
        public static XYZ VectorRotate(this XYZ vec, double dAngle, XYZ pt)
        {
            return vec.VectorRotate(XYZ.BasisZ, dAngle);
        }

        /// <summary>
        /// Turns the vector about the axis by the angle (right-hand rule).
        /// </summary>
        public static XYZ VectorRotate(this XYZ vec, XYZ axis, double dAngle)
        {
            return Transform.CreateRotationAtPoint(axis, dAngle, XYZ.Zero).OfVector(vec);
        }

        /// <summary>
        /// Parallel or opposite, as VectorUtil.IsParallel decides.
        /// </summary>
        public static bool IsParallel(this XYZ vec1, XYZ vec2)
        {
            return VectorUtil.IsParallel(vec1, vec2);
        }

        /// <summary>
        /// Whether the two vectors are at right angles.
        /// </summary>
        public static bool IsVertical(this XYZ vec1, XYZ vec2, double tolerance = 0)
        {
            return vec1.Normalize().DotProduct(vec2.Normalize()).IsZero(tolerance);
        }

        #endregion

        #region 线

        public static Line NewLine(this XYZ start, XYZ end)
        {
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// The unbound line through the point along the direction.
        /// </summary>
        public static Line PointToLine(this XYZ pt, XYZ direction)
        {
            return Line.CreateUnbound(pt, direction);
        }

        /// <summary>
        /// A bound line from the point along the direction; the length is in display units and
        /// goes through ToApi when isToApi is true, else it is used as it is.
        /// </summary>
        public static Line PointToLine(this XYZ pt, XYZ direction, double length, bool isToApi)
        {
            if (isToApi)
                length = length.ToApi();
            return Line.CreateBound(pt, pt + direction.Normalize() * length);
        }

        /// <summary>
        /// The line the vector draws from the start point; see PointToLine.
        /// </summary>
        public static Line VectorToLine(this XYZ vector, XYZ start, double length, bool isToApi)
        {
            return start.PointToLine(vector, length, isToApi);
        }

        /// <summary>
        /// Whether the point lies on the bound line, ends included.
        /// </summary>
        public static bool IsInLine(this XYZ pt, Line line, double tolerance = 0)
        {
            return line.IsContain(pt, tolerance);
        }

        public static bool IsEndPoint(this XYZ pt, Curve curve, double tolerance = 0)
        {
            return curve.IsEndPoint(pt, tolerance);
        }

        #endregion

        #region 点与多边形

        /// <summary>
        /// Whether the point lies inside the closed chain of curves or on it; tested in plan.
        /// </summary>
        public static bool PointInPolygon(this XYZ pt, IList<Curve> listCurve)
        {
            return PointInCurves(pt, listCurve) >= 0;
        }

        /// <summary>
        /// Whether the point lies strictly inside the closed chain of curves; tested in plan.
        /// </summary>
        public static bool PointInPolygon2(this XYZ pt, IList<Curve> listCurve)
        {
            return PointInCurves(pt, listCurve) > 0;
        }

        /// <summary>
        /// Whether the point lies inside or on the polygon through the curves' end points (an arc
        /// counts as its chord).
        /// </summary>
        public static bool PointInPoly(this XYZ pt, IList<Curve> listCurve)
        {
            return pt.PointInPolygonByRay(listCurve.Select(c => c.StartPoint()).ToList()) >= 0;
        }

        /// <summary>
        /// Ray test against the polygon through the points, in plan: 1 inside, 0 on an edge,
        /// -1 outside.
        /// </summary>
        public static int PointInPolygonByRay(this XYZ pt, IList<XYZ> listPoints)
        {
            bool inside = false;
            int count = listPoints.Count;
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                XYZ a = listPoints[j];
                XYZ b = listPoints[i];
                if (DistanceToSegment2(pt, a, b).IsZero())
                    return 0;
                // An edge counts when it straddles the horizontal through the point and crosses it
                // to the right of the point.
                if ((a.Y > pt.Y) != (b.Y > pt.Y))
                {
                    double x = a.X + (pt.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
                    if (x > pt.X)
                        inside = !inside;
                }
            }
            return inside ? 1 : -1;
        }

        /// <summary>
        /// 1 inside, 0 on a curve, -1 outside: the winding of the chain about the point in plan. A
        /// line adds the angle its chord subtends; an arc adds its chord's angle plus a full turn
        /// when the point lies between the arc and the chord, signed by the arc's turn.
        /// </summary>
        static int PointInCurves(XYZ pt, IList<Curve> listCurve)
        {
            double winding = 0;
            foreach (Curve curve in listCurve)
            {
                XYZ s = curve.StartPoint();
                XYZ e = curve.EndPoint();
                if (curve.Distance(new XYZ(pt.X, pt.Y, s.Z)).IsZero())
                    return 0;
                winding += SweepAngle2(pt, s, e);
                Arc arc = curve as Arc;
                if (arc != null)
                {
                    XYZ m = arc.MiddlePoint();
                    double turn = Cross2(m - s, e - m);
                    bool inCircle = pt.FindDistance2(arc.Center) < arc.Radius;
                    bool sameSide = Cross2(e - s, pt - s) * Cross2(e - s, m - s) > 0;
                    if (inCircle && sameSide)
                        winding += turn > 0 ? 2 * Math.PI : -2 * Math.PI;
                }
            }
            return Math.Abs(winding) > Math.PI ? 1 : -1;
        }

        static double Cross2(XYZ v1, XYZ v2)
        {
            return v1.X * v2.Y - v1.Y * v2.X;
        }

        /// <summary>
        /// Signed angle in plan from (a − pt) to (b − pt), in −π to π.
        /// </summary>
        static double SweepAngle2(XYZ pt, XYZ a, XYZ b)
        {
            XYZ va = a - pt;
            XYZ vb = b - pt;
            return Math.Atan2(Cross2(va, vb), va.X * vb.X + va.Y * vb.Y);
        }

        static double DistanceToSegment2(XYZ pt, XYZ a, XYZ b)
        {
            XYZ ab = (b - a).NewZ();
            XYZ ap = (pt - a).NewZ();
            double len2 = ab.DotProduct(ab);
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ap.DotProduct(ab) / len2));
            return (ap - ab * t).GetLength();
        }

        #endregion
    }
}
