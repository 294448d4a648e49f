/*
 * Plane helpers built on one signed-distance formula, which Project, IsInside and the line
 * intersection reuse; the two-plane intersection solves both plane equations for a common point.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class PlaneExtend
    {
        public static XYZ Project(this Plane plane, XYZ point)
        {
            // Steps back along the normal by the signed distance: plane z=5 with normal (0,0,1)
            // and point (1,2,8) give distance 3 and the projection (1,2,5).
            return point - plane.Normal * plane.Distance(point);
        }

        public static double Distance(this Plane plane, XYZ point)
        {
            var d = plane.Normal.DotProduct(plane.Origin);
            return plane.Normal.DotProduct(point) - d;
        }

        public static bool IsInside(this Plane plane, XYZ point)
        {
            return plane.Distance(point).IsEqual(0);
        }

        public static XYZ Intersect(this Plane plane, Line line)
        {
            var angle = line.Direction.AngleTo(plane.Normal);
            if (angle.IsEqual(System.Math.PI / 2))
                return null;
            // v is XVec rotated onto the line's in-plane heading. For plane z=0 and a line from
            // (0,0,2) along (1,0,-1): angle 135°, tan -1, v=(1,0,0), result (2,0,0).
            var angle1 = plane.XVec.AngleOnPlaneTo(line.Direction, plane.Normal);
            var t = Transform.CreateRotationAtPoint(plane.Normal, angle1, plane.Origin);
            var v = t.OfVector(plane.XVec);

            var pt1 = line.IsBound ? line.StartPoint() : line.Origin;
            var pt2 = plane.Project(pt1);
            // The signed distance and the tangent of the full angle (negative when the line points
            // against the normal) give the run along v on either side of the plane.
            return pt2 - plane.Distance(pt1) * System.Math.Tan(angle) * v;
        }

        public static Line Intersect(this Plane plane1, Plane plane2)
        {
            var n1 = plane1.Normal;
            var n2 = plane2.Normal;
            var d1 = n1.DotProduct(plane1.Origin);
            var d2 = n2.DotProduct(plane2.Origin);
            var m1 = n1.DotProduct(n1);
            var m2 = n2.DotProduct(n2);
            var m = n1.DotProduct(n2);
            // a and b solve n1·pt=d1 and n2·pt=d2 for pt=a·n1+b·n2; parallel planes make the
            // shared denominator zero.
            var a = (d1 * m2 - d2 * m) / (m1 * m2 - m * m);
            var b = (d2 * m1 - d1 * m) / (m2 * m1 - m * m);
            var pt = a * n1 + b * n2;
            return pt.PointToLine(n1.CrossProduct(n2));
        }
    }
}
