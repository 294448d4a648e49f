/*
 * Geometry helpers for lines and MEP curves: choosing the far or near end of a line relative to a
 * point, intersecting two possibly skew lines, and copying, relocating or querying the connectors
 * of pipes, ducts and similar curves. Copy relies on UpdateLocation to place the new element, and
 * GetReferrenceConnector builds on GetConnector's point match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitAPI;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class LineExtend
    {
        /// <summary>
        /// Returns the endpoint farther from specify: a specify matching start within 0.001 returns
        /// the end, one matching the end returns the start, and otherwise the start wins ties.
        /// Example: line (0,0,0)-(10,0,0) with specify (3,0,0) gives distances 3 and 7, so the end
        /// is returned.
        /// </summary>
        public static XYZ GetFarnessPoint(this Line line, XYZ specify)
        {
            var start = line.StartPoint();
            var end = line.EndPoint();
            if (!start.IsEqual(specify, 0.001))
            {
                if (end.IsEqual(specify, 0.001))
                {
                    return start;
                }
                else if (!start.DistanceTo(specify).IsLess(end.DistanceTo(specify), 0))
                {
                    return start;
                }
            }
            return end;
        }

        /// <summary>
        /// Mirror of GetFarnessPoint with a 0.01 tolerance, returning the closer endpoint; when
        /// both distances are equal the end is returned.
        /// </summary>
        public static XYZ GetNearnessPoint(this Line line, XYZ specify)
        {
            var start = line.StartPoint();
            var end = line.EndPoint();
            if (!start.IsEqual(specify, 0.01))
            {
                if (end.IsEqual(specify, 0.01))
                {
                    return end;
                }
                else if (!start.DistanceTo(specify).IsLess(end.DistanceTo(specify), 0))
                {
                    return end;
                }
            }
            return start;
        }

        public static XYZ GetSpatialIntersection(this Line baseLine, Line line2)
        {
            XYZ intersectionPoint = null;
            // Parallel lines have no single crossing, so null is returned.
            if (baseLine.IsParallel(line2, 0))
            {
                return intersectionPoint;
            }

            // The plane holds the base line and its normal is perpendicular to both directions, so
            // projecting the second line onto it turns a skew pair into a planar one.
            var plane = RevitApiBaseDll.NewPlane(baseLine.Direction.CrossProduct(line2.Direction), baseLine.StartPoint());
            var point1 = plane.Project(line2.StartPoint());
            var point2 = plane.Project(line2.EndPoint());
            // The second line is parallel to the plane, so its ends project to one point only when
            // they lie within the default 0.001 tolerance; that point is taken as the intersection.
            if (point1.IsEqual(point2, 0))
            {
                return point1;
            }
            // Unbound copies are intersected as infinite lines, so a crossing beyond either
            // segment's ends is still found while the originals stay bound.
            var line11 = baseLine.Clone();
            line11.MakeUnbound();
            var line22 = point1.NewLine(point2).Clone();
            line22.MakeUnbound();
            return line11.GetIntersection(line22, 0);
        }
    }

    public static class MEPCurveExtend
    {
        public static T Copy<T>(this T mepCurve, XYZ start, XYZ end) where T : MEPCurve
        {
            T rMepCurve = null;
            var doc = mepCurve.Document;
            // The copy lands on the original with zero offset, and Regenerate runs before it is
            // fetched and moved; if nothing was copied, null is returned.
            var elementsToCopy = doc.CopyElement(mepCurve.Id, XYZ.Zero);
            doc.Regenerate();
            if (elementsToCopy.Count > 0)
            {
                rMepCurve = doc.GetElement(elementsToCopy.FirstOrDefault()) as T;
                rMepCurve.UpdateLocation(start, end);
            }
            return rMepCurve;
        }

        public static Connector GetConnector(this MEPCurve mepCurve, XYZ point)
        {
            var conns = mepCurve.ConnectorManager.Connectors.GetList();
            // Matches the connector origin within the default 0.001 tolerance (0 means
            // DoubleExt.Precision); otherwise null is returned.
            return conns.FirstOrDefault(t => t.Origin.IsEqual(point, 0));
        }

        public static List<XYZ> GetPoints(this MEPCurve MEPCurve)
        {
            return new List<XYZ>() { MEPCurve.Location.GetLine().StartPoint(), MEPCurve.Location.GetLine().EndPoint() };
        }

        /// <summary>
        /// Returns the first connector attached at that point that belongs to another element and
        /// is not Reference-type; null when the point has no connected connector or no such match.
        /// </summary>
        public static Connector GetReferrenceConnector(this MEPCurve mepCurve, XYZ point)
        {
            var connector = mepCurve.GetConnector(point);
            if (connector != null && connector.IsConnected)
            {
                foreach (Connector conn in connector.AllRefs.GetList())
                {
                    if (!(conn.Owner.Id.IntegerValue == mepCurve.Id.IntegerValue)
                        && !(conn.ConnectorType == ConnectorType.Reference)
                        )
                    {
                        return conn;
                    }
                }
            }
            return null;
        }

        public static List<Connector> GetReferrenceConnectors(this MEPCurve mepCurve)
        {
            var result = new List<Connector>();
            // Unlike the single-point version, this keeps Reference-type connectors and drops only
            // those owned by the curve itself.
            foreach (var item in mepCurve.GetAllConnectors())
            {
                if (item.IsConnected)
                {
                    foreach (var conn in item.AllRefs.GetList())
                    {
                        if (!conn.Owner.Id.Equals(mepCurve.Id))
                        {
                            result.Add(conn);
                        }
                    }
                }
            }
            return result;
        }

        public static void Refurbish<T>(this T mepCurve) where T : MEPCurve
        {
            var locCurve = mepCurve.Location as LocationCurve;
            // A full 2π turn about the curve's own line leaves the geometry where it was while
            // still putting the element through a rotate operation.
            mepCurve.Document.RotateElement(mepCurve, locCurve.GetLine(), 2 * Math.PI);
        }

        public static Tuple<T, Line> ToTuple<T>(this T mepCurve) where T : MEPCurve
        {
            // The Line is null when the curve is not a straight Line.
            return new Tuple<T, Line>(mepCurve, mepCurve.GetCurve() as Line);
        }

        public static void UpdateLocation<T>(this T mepCurve, XYZ start, XYZ end) where T : MEPCurve
        {
            // Coinciding points are skipped because they cannot form a line; after the curve is
            // replaced, the 2π rotation about it leaves the element in place.
            if (!start.IsEqual(end))
            {
                var locCurve = mepCurve.Location as LocationCurve;
                var newLine = start.NewLine(end);
                locCurve.Curve = newLine;
                mepCurve.Document.RotateElement(mepCurve, newLine, 2 * Math.PI);
            }
        }

        public static void UpdateMepCurve(this MEPCurve conduit, XYZ point, XYZ sourcePoint)
        {
            var curve = conduit.Location.GetCurve();
            // Moves the start if it matches sourcePoint (within the 0.001 tolerance); otherwise
            // moves the end.
            var isStart = curve.StartPoint().IsEqual(sourcePoint);
            var locCurve = conduit.Location as LocationCurve;
            Curve newLine = null;
            if (isStart)
            {
                newLine = Line.CreateBound(point, curve.EndPoint());
            }
            else
            {
                newLine = Line.CreateBound(curve.StartPoint(), point);
            }
            locCurve.Curve = newLine;
            // Regenerate makes the new curve and its connector positions visible to later reads.
            conduit.Document.Regenerate();
        }
    }
}
