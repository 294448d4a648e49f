// Stand-in for the host's API: solid construction from profiles, written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// Sweeps the closed profile loops (in one plane through the frame's Z axis, on one side of it) about that axis, from the
        /// profile turned by startAngle to the profile turned by endAngle. Each profile curve off the axis gives a face
        /// (CylindricalFace for a line parallel to the axis); a sweep short of a full turn also gets the two planar end caps.
        /// </summary>
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle)
        {
            if (coordinateFrame == null) throw new ArgumentNullException(nameof(coordinateFrame));
            if (profileLoops == null || profileLoops.Count == 0) throw new ArgumentException("No profile loops.", nameof(profileLoops));
            if (!(endAngle > startAngle) || endAngle - startAngle > 2 * Math.PI + 1e-9)
                throw new ArgumentException("The angles must satisfy startAngle < endAngle <= startAngle + 2π.");
            XYZ o = coordinateFrame.Origin, axis = coordinateFrame.BasisZ.Normalize();
            bool full = endAngle - startAngle >= 2 * Math.PI - 1e-9;

            // The profile's half-plane: the radial direction of its points off the axis.
            XYZ radial = null;
            foreach (CurveLoop loop in profileLoops)
            {
                if (loop.IsOpen()) throw new ArgumentException("A profile loop is open.", nameof(profileLoops));
                foreach (Curve c in loop)
                    foreach (XYZ p in c.Tessellate())
                    {
                        XYZ w = p - o;
                        XYZ r = w - axis * w.DotProduct(axis);
                        if (radial == null && r.GetLength() > 1e-9) radial = r.Normalize();
                    }
            }
            if (radial == null) throw new ArgumentException("The profile lies on the axis.", nameof(profileLoops));

            Func<XYZ, double> rho = p => { XYZ w = p - o; return (w - axis * w.DotProduct(axis)).GetLength(); };
            Func<XYZ, bool> onAxis = p => rho(p) <= 1e-9;
            Transform toStart = Transform.CreateRotationAtPoint(axis, startAngle, o);
            Transform toEnd = Transform.CreateRotationAtPoint(axis, endAngle, o);
            XYZ x0 = toStart.OfVector(radial);
            var faces = new FaceArray();
            var edges = new EdgeArray();
            var moments = new List<double>();
            var circles = new List<KeyValuePair<XYZ, Edge>>();

            foreach (CurveLoop loop in profileLoops)
            {
                foreach (Curve c in loop)
                {
                    XYZ a = c.GetEndPoint(0), b = c.GetEndPoint(1);
                    if (c is Line && onAxis(a) && onAxis(b)) continue;
                    Curve profile = c.CreateTransformed(toStart);
                    var loopEdges = new EdgeArray();
                    var seam = new Edge(profile);
                    edges.Append(seam);
                    loopEdges.Append(seam);
                    foreach (XYZ end in new[] { b, a })
                    {
                        if (onAxis(end)) continue;
                        // A profile vertex traces one circle (or arc) edge, shared by the faces of the curves meeting there.
                        Edge circle = circles.Find(kv => kv.Key.DistanceTo(end) <= 1e-9).Value;
                        if (circle == null)
                        {
                            XYZ p = toStart.OfPoint(end);
                            XYZ center = o + axis * (p - o).DotProduct(axis);
                            XYZ ex = (p - center).Normalize();
                            circle = new Edge(new Arc(center, rho(end), ex, axis.CrossProduct(ex), true, 0, endAngle - startAngle));
                            circles.Add(new KeyValuePair<XYZ, Edge>(end, circle));
                            edges.Append(circle);
                        }
                        loopEdges.Append(circle);
                    }
                    if (!full)
                    {
                        var last = new Edge(c.CreateTransformed(toEnd));
                        edges.Append(last);
                        loopEdges.Append(last);
                    }
                    var arrays = new EdgeArrayArray();
                    arrays.Append(loopEdges);
                    var surface = new Revolution(o, axis, x0, profile, 0, endAngle - startAngle);
                    bool cylinder = c is Line l && Math.Abs(Math.Abs(l.Direction.DotProduct(axis)) - 1) < 1e-9;
                    faces.Append(cylinder ? (Face)new CylindricalFace(surface, arrays) : new RevolvedFace(surface, arrays));
                }

                // Pappus: volume = sweep × ∮ over the profile of the (ρ, z) area moment; holes count against the outer loop.
                double moment = 0;
                var pts = new List<XYZ>();
                foreach (Curve c in loop)
                {
                    IList<XYZ> fine = Revolution.FinePoints(c);
                    for (int i = pts.Count == 0 ? 0 : 1; i < fine.Count; i++) pts.Add(fine[i]);
                }
                for (int i = 0; i < pts.Count; i++)
                {
                    XYZ p = pts[i], q = pts[(i + 1) % pts.Count];
                    double r1 = rho(p), z1 = (p - o).DotProduct(axis), r2 = rho(q), z2 = (q - o).DotProduct(axis);
                    moment += (r1 + r2) * (r1 * z2 - r2 * z1) / 6;
                }
                moments.Add(Math.Abs(moment));
            }
            double outer = 0, total = 0;
            foreach (double m in moments) { total += m; outer = Math.Max(outer, m); }
            double volume = outer - (total - outer);

            if (!full)
            {
                foreach (Transform t in new[] { toStart, toEnd })
                {
                    var capLoops = new List<IList<Curve>>();
                    foreach (CurveLoop loop in profileLoops)
                    {
                        var l = new List<Curve>();
                        foreach (Curve c in loop) l.Add(c.CreateTransformed(t));
                        capLoops.Add(l);
                    }
                    // Outward: against the sweep at the start, with it at the end.
                    XYZ tangent = axis.CrossProduct(t.OfVector(radial));
                    faces.Append(new PlanarFace(t == toStart ? -tangent : tangent, capLoops));
                }
            }
            return new Solid(faces, edges, volume * (endAngle - startAngle));
        }
    }
}
