using System;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.DotNetUtils.Geometry;

namespace QUAVADOR.RevitUtils.Geometry
{
    /// <summary>
    /// Plan geometry of arcs given by their points: angles are measured about Z from the X axis.
    /// </summary>
    public static class Geometry
    {
        public enum OverlapType
        {
            /// <summary>
            /// Not on one circle, or sharing no more than a point.
            /// </summary>
            Separate,
            /// <summary>
            /// On one circle and sharing a piece of it.
            /// </summary>
            Overlap
        }

        /// <summary>
        /// Angle of the point seen from the center, as ZentanorGeoUtil.GetAngle gives it: 0 to 2π,
        /// and 0 when the two coincide in plan.
        /// </summary>
        public static double GetAngle(XYZ center, XYZ pt)
        {
            return ZentanorGeoUtil.GetAngle(new ZentanorXYZ(center.X, center.Y, center.Z), new ZentanorXYZ(pt.X, pt.Y, pt.Z));
        }

        /// <summary>
        /// Whether two arcs, each given by start, end, center and normal, lie on one circle and
        /// share a piece of it. If so the piece's ends are returned in counter-clockwise order
        /// about Z; when the arcs share two pieces, the longer one.
        /// </summary>
        public static OverlapType IsOverlapOfTwoArc(XYZ startPoint0, XYZ endPoint0, XYZ center0, XYZ normal0,
            XYZ startPoint1, XYZ endPoint1, XYZ center1, XYZ normal1,
            ref XYZ startPointIntersection, ref XYZ endPointIntersection)
        {
            double radius0 = center0.DistanceTo(startPoint0);
            double radius1 = center1.DistanceTo(startPoint1);
            bool sameCircle = center0.X.IsEqual(center1.X) && center0.Y.IsEqual(center1.Y) && center0.Z.IsEqual(center1.Z)
                && radius0.IsEqual(radius1) && normal0.CrossProduct(normal1).GetLength().IsZero();
            if (!sameCircle)
                return OverlapType.Separate;

            double s0, e0, s1, e1;
            CounterClockwiseRange(startPoint0, endPoint0, center0, normal0, out s0, out e0);
            CounterClockwiseRange(startPoint1, endPoint1, center1, normal1, out s1, out e1);

            // The second range is tried as it is and one turn on either side, so a piece that
            // crosses angle 0 is found too.
            double bestStart = 0, bestEnd = 0;
            for (int k = -1; k <= 1; k++)
            {
                double from = Math.Max(s0, s1 + k * 2 * Math.PI);
                double to = Math.Min(e0, e1 + k * 2 * Math.PI);
                if (to - from > bestEnd - bestStart)
                {
                    bestStart = from;
                    bestEnd = to;
                }
            }
            if ((radius0 * (bestEnd - bestStart)).IsZero())
                return OverlapType.Separate;

            startPointIntersection = PointAt(center0, radius0, bestStart);
            endPointIntersection = PointAt(center0, radius0, bestEnd);
            return OverlapType.Overlap;
        }

        /// <summary>
        /// Start and end angle of the arc going counter-clockwise about Z, with the end above the
        /// start; an arc whose normal points down runs from its end to its start.
        /// </summary>
        static void CounterClockwiseRange(XYZ startPoint, XYZ endPoint, XYZ center, XYZ normal, out double startAngle, out double endAngle)
        {
            if (normal.Z < 0)
            {
                XYZ temp = startPoint;
                startPoint = endPoint;
                endPoint = temp;
            }
            startAngle = GetAngle(center, startPoint);
            endAngle = GetAngle(center, endPoint);
            if (endAngle <= startAngle)
                endAngle += 2 * Math.PI;
        }

        static XYZ PointAt(XYZ center, double radius, double angle)
        {
            return new XYZ(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle), center.Z);
        }
    }
}
