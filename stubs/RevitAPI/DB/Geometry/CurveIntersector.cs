// Stand-in for the host's API: the intersection math behind Curve.Intersect (line-line, line-arc, arc-arc), written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Unbound curves count as the whole infinite line or full circle.</summary>
    internal static class CurveIntersector
    {
        private const double Tol = Curve.Tolerance;

        internal static SetComparisonResult Intersect(Curve a, Curve b, out IntersectionResultArray results)
        {
            results = null;
            if (a is Line la && b is Line lb) return LineLine(la, lb, out results);
            if (a is Line l1 && b is Arc a1) return Points(LineArc(l1, a1), out results);
            if (a is Arc a2 && b is Line l2) return Points(LineArc(l2, a2), out results);
            if (a is Arc x && b is Arc y) return ArcArc(x, y, out results);
            throw new NotSupportedException("Only lines and arcs can be intersected.");
        }

        private static SetComparisonResult Points(List<XYZ> points, out IntersectionResultArray results)
        {
            results = null;
            if (points.Count == 0) return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            foreach (XYZ p in points)
                results.Append(new IntersectionResult(p, 0));
            return SetComparisonResult.Overlap;
        }

        private static bool OnLine(Line l, double t) =>
            !l.IsBound || (t >= l.GetEndParameter(0) - Tol && t <= l.GetEndParameter(1) + Tol);

        private static bool OnArc(Arc arc, XYZ p) => !double.IsNaN(arc.ParameterWithin(p, Tol / arc.Radius));

        // ---- line / line -------------------------------------------------------------------------------------------

        private static SetComparisonResult LineLine(Line a, Line b, out IntersectionResultArray results)
        {
            results = null;
            XYZ p1 = a.BasePoint, d1 = a.Direction, p2 = b.BasePoint, d2 = b.Direction;
            XYZ w = p2 - p1;
            XYZ c = d1.CrossProduct(d2);
            double c2 = c.DotProduct(c);
            if (c.GetLength() < Tol)
            {
                // Parallel: apart, or on one line.
                if (w.CrossProduct(d1).GetLength() > Tol) return SetComparisonResult.Disjoint;
                double sign = d1.DotProduct(d2) > 0 ? 1 : -1;
                double o = w.DotProduct(d1);
                double lo2 = b.RangeStart, hi2 = b.RangeEnd;
                double bLo = sign > 0 ? o + lo2 : o - hi2, bHi = sign > 0 ? o + hi2 : o - lo2;
                return Collinear(a.RangeStart, a.RangeEnd, bLo, bHi, t => a.EvaluateRaw(t), out results);
            }
            // Skew lines do not meet.
            if (Math.Abs(w.DotProduct(c)) / Math.Sqrt(c2) > Tol) return SetComparisonResult.Disjoint;
            double s1 = w.CrossProduct(d2).DotProduct(c) / c2;
            double s2 = w.CrossProduct(d1).DotProduct(c) / c2;
            if (!OnLine(a, s1) || !OnLine(b, s2)) return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.Append(new IntersectionResult(a.EvaluateRaw(s1), 0));
            return SetComparisonResult.Overlap;
        }

        /// <summary>Two ranges of one parameter along the same line (or angles on the same circle, not wrapping).</summary>
        private static SetComparisonResult Collinear(double aLo, double aHi, double bLo, double bHi, Func<double, XYZ> at,
            out IntersectionResultArray results)
        {
            results = null;
            double lo = Math.Max(aLo, bLo), hi = Math.Min(aHi, bHi);
            if (lo > hi + Tol) return SetComparisonResult.Disjoint;
            bool sameLo = Same(aLo, bLo), sameHi = Same(aHi, bHi);
            if (sameLo && sameHi) return SetComparisonResult.Equal;
            if (hi - lo <= Tol)
            {
                results = new IntersectionResultArray();
                results.Append(new IntersectionResult(at(lo), 0));
                return SetComparisonResult.Overlap;
            }
            if ((aLo >= bLo || sameLo) && (aHi <= bHi || sameHi)) return SetComparisonResult.Subset;
            if ((bLo >= aLo || sameLo) && (bHi <= aHi || sameHi)) return SetComparisonResult.Superset;
            return SetComparisonResult.Overlap;
        }

        private static bool Same(double x, double y) =>
            (double.IsInfinity(x) || double.IsInfinity(y)) ? x == y : Math.Abs(x - y) <= Tol;

        // ---- line / arc --------------------------------------------------------------------------------------------

        /// <summary>Common points of a line and an arc, each within its bounds.</summary>
        private static List<XYZ> LineArc(Line line, Arc arc)
        {
            var found = new List<XYZ>();
            foreach (XYZ p in LineCircle(line.BasePoint, line.Direction, arc.Center, arc.Normal, arc.Radius))
                if (OnLine(line, line.ParameterOf(p)) && OnArc(arc, p))
                    found.Add(p);
            return found;
        }

        /// <summary>Points where the infinite line meets the full circle.</summary>
        private static List<XYZ> LineCircle(XYZ p, XYZ d, XYZ center, XYZ normal, double r)
        {
            var pts = new List<XYZ>();
            XYZ f = p - center;
            double dn = d.DotProduct(normal);
            if (Math.Abs(dn) < 1e-12)
            {
                // The line runs parallel to the circle's plane: it must lie in it.
                if (Math.Abs(f.DotProduct(normal)) > Tol) return pts;
                double b = f.DotProduct(d);
                XYZ foot = p - d * b;
                double dist = foot.DistanceTo(center);
                if (dist > r + Tol) return pts;
                if (Math.Abs(dist - r) <= Tol)
                {
                    pts.Add(foot);
                    return pts;
                }
                double h = Math.Sqrt(r * r - dist * dist);
                pts.Add(foot - d * h);
                pts.Add(foot + d * h);
                return pts;
            }
            // The line crosses the plane in one point, which must lie on the circle.
            XYZ q = p - d * (f.DotProduct(normal) / dn);
            if (Math.Abs(q.DistanceTo(center) - r) <= Tol) pts.Add(q);
            return pts;
        }

        // ---- arc / arc ---------------------------------------------------------------------------------------------

        private static SetComparisonResult ArcArc(Arc a, Arc b, out IntersectionResultArray results)
        {
            results = null;
            XYZ n1 = a.Normal, n2 = b.Normal;
            var pts = new List<XYZ>();
            if (n1.CrossProduct(n2).GetLength() < 1e-9)
            {
                if (Math.Abs((b.Center - a.Center).DotProduct(n1)) > Tol) return SetComparisonResult.Disjoint;
                double d = a.Center.DistanceTo(b.Center);
                if (d <= Tol && Math.Abs(a.Radius - b.Radius) <= Tol)
                    return SameCircle(a, b, out results);
                if (d <= Tol || d > a.Radius + b.Radius + Tol || d < Math.Abs(a.Radius - b.Radius) - Tol)
                    return SetComparisonResult.Disjoint;
                double x = (d * d + a.Radius * a.Radius - b.Radius * b.Radius) / (2 * d);
                double h2 = a.Radius * a.Radius - x * x;
                XYZ u = (b.Center - a.Center) / d;
                XYZ v = n1.CrossProduct(u);
                XYZ foot = a.Center + u * x;
                double h = h2 > 0 ? Math.Sqrt(h2) : 0;
                if (h <= Tol) pts.Add(foot);
                else { pts.Add(foot - v * h); pts.Add(foot + v * h); }
            }
            else
            {
                // Different planes: the circles can only meet on the line where the planes cross.
                XYZ dir = n1.CrossProduct(n2).Normalize();
                double d1 = n1.DotProduct(a.Center), d2 = n2.DotProduct(b.Center);
                double m = n1.DotProduct(n2);
                double den = 1 - m * m;
                XYZ p = n1 * ((d1 - d2 * m) / den) + n2 * ((d2 - d1 * m) / den);
                foreach (XYZ q in LineCircle(p, dir, a.Center, n1, a.Radius))
                    if (Math.Abs(q.DistanceTo(b.Center) - b.Radius) <= Tol) pts.Add(q);
            }
            var found = new List<XYZ>();
            foreach (XYZ q in pts)
                if (OnArc(a, q) && OnArc(b, q)) found.Add(q);
            return Points(found, out results);
        }

        /// <summary>Two arcs of one circle: compare their angular ranges, measured from the start of a and counterclockwise about a's normal.</summary>
        private static SetComparisonResult SameCircle(Arc a, Arc b, out IntersectionResultArray results)
        {
            results = null;
            double full = 2 * Math.PI;
            double spanA = a.IsBound ? a.GetEndParameter(1) - a.GetEndParameter(0) : full;
            double spanB = b.IsBound ? b.GetEndParameter(1) - b.GetEndParameter(0) : full;
            spanA = Math.Min(spanA, full); spanB = Math.Min(spanB, full);
            double angTol = Tol / a.Radius;
            bool fullA = spanA >= full - angTol, fullB = spanB >= full - angTol;
            if (fullA && fullB) return SetComparisonResult.Equal;
            if (fullA) return SetComparisonResult.Superset;
            if (fullB) return SetComparisonResult.Subset;
            double a0 = a.GetEndParameter(0);
            // b's range seen from a: its first point going counterclockwise about a's normal.
            XYZ bFirst = a.Normal.DotProduct(b.Normal) > 0 ? b.GetEndPoint(0) : b.GetEndPoint(1);
            double alpha = Arc.Wrap(a.AngleOf(bFirst) - a0);
            if (alpha > full - angTol) alpha = 0;
            Func<double, XYZ> at = t => a.EvaluateRaw(a0 + t);
            // b may wrap past a's start: compare with both copies of b's range.
            var r1 = Collinear(0, spanA, alpha, alpha + spanB, at, out var res1);
            var r2 = Collinear(0, spanA, alpha - full, alpha - full + spanB, at, out var res2);
            if (r1 == SetComparisonResult.Disjoint) { results = res2; return r2; }
            if (r2 == SetComparisonResult.Disjoint) { results = res1; return r1; }
            // Both copies touch a: b covers both ends of a (Subset) or meets a at two separate places.
            if (res1 != null && res2 != null)
            {
                results = new IntersectionResultArray();
                foreach (IntersectionResult ir in res2) results.Append(ir);
                foreach (IntersectionResult ir in res1) results.Append(ir);
                return SetComparisonResult.Overlap;
            }
            if (r1 == SetComparisonResult.Subset || r2 == SetComparisonResult.Subset) return SetComparisonResult.Subset;
            return SetComparisonResult.Overlap;
        }
    }
}
