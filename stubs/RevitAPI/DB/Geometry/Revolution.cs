// Stand-in for the host's API: the surface math of revolved and cylindrical faces, written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A profile curve lying in the half-plane {Origin + a·X + b·Axis, a ≥ 0}, swept about the axis from angle U0 to U1
    /// (counterclockwise about Axis). Surface point (u, v) = profile point at raw parameter v, turned by u.
    /// </summary>
    internal sealed class Revolution
    {
        internal Revolution(XYZ origin, XYZ axis, XYZ x, Curve profile, double u0, double u1)
        {
            Origin = origin; Axis = axis.Normalize(); X = x.Normalize(); Profile = profile; U0 = u0; U1 = u1;
            Y = Axis.CrossProduct(X);
        }

        internal XYZ Origin { get; }
        internal XYZ Axis { get; }
        internal XYZ X { get; }
        internal XYZ Y { get; }
        internal Curve Profile { get; }
        internal double U0 { get; }
        internal double U1 { get; }

        internal XYZ Turn(XYZ p, double angle) => Transform.CreateRotationAtPoint(Axis, angle, Origin).OfPoint(p);

        internal XYZ Evaluate(double u, double v) => Turn(Profile.Evaluate(v, false), u);

        internal BoundingBoxUV ParameterBox =>
            new BoundingBoxUV(U0, Profile.GetEndParameter(0), U1, Profile.GetEndParameter(1));

        /// <summary>Distance of a point from the axis.</summary>
        internal double RadiusOf(XYZ p)
        {
            XYZ v = p - Origin;
            return (v - Axis * v.DotProduct(Axis)).GetLength();
        }

        /// <summary>Pappus: the sweep angle times the integral of the distance from the axis along the profile.</summary>
        internal double Area
        {
            get
            {
                IList<XYZ> pts = FinePoints(Profile);
                double sum = 0;
                for (int i = 0; i + 1 < pts.Count; i++)
                    sum += pts[i].DistanceTo(pts[i + 1]) * (RadiusOf(pts[i]) + RadiusOf(pts[i + 1])) / 2;
                return Math.Abs(U1 - U0) * sum;
            }
        }

        /// <summary>Points along a bound curve, at most 0.01° apart on arcs (for areas and volumes).</summary>
        internal static IList<XYZ> FinePoints(Curve c)
        {
            if (c is Line) return new List<XYZ> { c.GetEndPoint(0), c.GetEndPoint(1) };
            double t0 = c.GetEndParameter(0), t1 = c.GetEndParameter(1);
            int n = Math.Max(1, (int)Math.Ceiling((t1 - t0) / (Math.PI / 18000)));
            var pts = new List<XYZ>(n + 1);
            for (int i = 0; i <= n; i++) pts.Add(c.Evaluate(i == n ? t1 : t0 + (t1 - t0) * i / n, false));
            return pts;
        }

        /// <summary>
        /// The surface point at the point's own angle about the axis (nearest on a surface of revolution); null when that angle
        /// or the foot on the profile falls outside the face.
        /// </summary>
        internal IntersectionResult Project(XYZ point)
        {
            XYZ w = point - Origin;
            double angle = Math.Atan2(w.DotProduct(Y), w.DotProduct(X));
            if (RadiusOf(point) < 1e-12) angle = 0;
            double span = U1 - U0;
            double k = Arc.Wrap(angle - U0);
            double u;
            if (span >= 2 * Math.PI - 1e-12 || k <= span + 1e-12) u = U0 + Math.Min(k, span);
            else if (k >= 2 * Math.PI - 1e-12) u = U0;
            else return null;
            XYZ inPlane = Turn(point, -u);
            double v;
            if (Profile is Line line)
            {
                v = line.ParameterOf(inPlane);
                if (v < line.GetEndParameter(0) - 1e-9 || v > line.GetEndParameter(1) + 1e-9) return null;
                v = Math.Max(line.GetEndParameter(0), Math.Min(line.GetEndParameter(1), v));
            }
            else
            {
                var arc = (Arc)Profile;
                v = arc.ParameterWithin(inPlane, 1e-9 / arc.Radius);
                if (double.IsNaN(v)) return null;
            }
            XYZ q = Evaluate(u, v);
            return new IntersectionResult(q, q.DistanceTo(point));
        }

        /// <summary>Surface points on a grid: the profile's tessellation turned in steps of at most 15°.</summary>
        internal List<XYZ> GridPoints()
        {
            IList<XYZ> profile = Profile.Tessellate();
            int n = Math.Max(1, (int)Math.Ceiling((U1 - U0) / (Math.PI / 12) - 1e-9));
            var pts = new List<XYZ>();
            for (int i = 0; i <= n; i++)
            {
                double u = i == n ? U1 : U0 + (U1 - U0) * i / n;
                foreach (XYZ p in profile) pts.Add(Turn(p, u));
            }
            return pts;
        }
    }
}
