// Stand-in for the host's API: builders of solids for the stand-in's elements (boxes and extrusions), written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Solids with real faces and edges, for element geometry in the stand-in.</summary>
    internal static class SolidFactory
    {
        /// <summary>An axis-aligned box between the two corners: 6 PlanarFaces (outward normals) and 12 Edges.</summary>
        internal static Solid CreateBox(XYZ min, XYZ max)
        {
            double x0 = Math.Min(min.X, max.X), x1 = Math.Max(min.X, max.X);
            double y0 = Math.Min(min.Y, max.Y), y1 = Math.Max(min.Y, max.Y);
            double z0 = Math.Min(min.Z, max.Z), z1 = Math.Max(min.Z, max.Z);
            var p = new[] { new XYZ(x0, y0, z0), new XYZ(x1, y0, z0), new XYZ(x1, y1, z0), new XYZ(x0, y1, z0) };
            var loop = new List<Curve>();
            for (int i = 0; i < 4; i++) loop.Add(Line.CreateBound(p[i], p[(i + 1) % 4]));
            return CreateExtrusion(new List<IList<Curve>> { loop }, XYZ.BasisZ, z1 - z0);
        }

        /// <summary>
        /// The planar profile (closed loops of lines and arcs; the largest is the outer boundary, the rest holes) swept along
        /// direction by distance. Faces: bottom, top, then one side face per profile curve (PlanarFace for a line,
        /// CylindricalFace for an arc, whose normal must then be along direction). Edges: bottom curves, top curves, and one
        /// edge along direction at each profile vertex.
        /// </summary>
        internal static Solid CreateExtrusion(IList<IList<Curve>> profile, XYZ direction, double distance)
        {
            if (!(distance > 0)) throw new ArgumentException("The distance must be positive.", nameof(distance));
            XYZ d = direction.Normalize();
            XYZ shift = d * distance;
            Transform up = Transform.CreateTranslation(shift);

            // Orient the loops: outer counterclockwise about d, holes clockwise.
            int outer = 0;
            double best = -1;
            for (int i = 0; i < profile.Count; i++)
            {
                double a = CurveLoop.AreaVectorOf(profile[i]).GetLength();
                if (a > best) { best = a; outer = i; }
            }
            var loops = new List<IList<Curve>>();
            for (int i = 0; i < profile.Count; i++)
            {
                IList<Curve> l = profile[i];
                bool ccw = CurveLoop.AreaVectorOf(l).DotProduct(d) > 0;
                loops.Add(ccw == (i == outer) ? new List<Curve>(l) : Reversed(l));
                if (i == outer) { var o = loops[i]; loops.RemoveAt(i); loops.Insert(0, o); }
            }
            double area = Math.Abs(CurveLoop.AreaVectorOf(loops[0]).DotProduct(d));
            for (int i = 1; i < loops.Count; i++) area -= Math.Abs(CurveLoop.AreaVectorOf(loops[i]).DotProduct(d));

            var faces = new FaceArray();
            var edges = new EdgeArray();
            var bottomEdges = new List<EdgeArray>();
            var topEdges = new List<EdgeArray>();
            var sideEdges = new List<List<Edge>>();
            var topLoops = new List<IList<Curve>>();
            foreach (IList<Curve> loop in loops)
            {
                var b = new EdgeArray(); var t = new EdgeArray(); var s = new List<Edge>();
                var top = new List<Curve>();
                foreach (Curve c in loop)
                {
                    Curve tc = c.CreateTransformed(up);
                    top.Add(tc);
                    b.Append(new Edge(c)); t.Append(new Edge(tc));
                    s.Add(new Edge(Line.CreateBound(c.GetEndPoint(0), c.GetEndPoint(0) + shift)));
                }
                foreach (Edge e in b) edges.Append(e);
                foreach (Edge e in t) edges.Append(e);
                foreach (Edge e in s) edges.Append(e);
                bottomEdges.Add(b); topEdges.Add(t); sideEdges.Add(s); topLoops.Add(top);
            }

            // Bottom: seen from below, so its loops run the other way.
            var bottomLoops = new List<IList<Curve>>();
            var bottomArrays = new EdgeArrayArray();
            for (int i = 0; i < loops.Count; i++)
            {
                bottomLoops.Add(Reversed(loops[i]));
                var ea = new EdgeArray();
                for (int j = bottomEdges[i].Size - 1; j >= 0; j--) ea.Append(bottomEdges[i][j]);
                bottomArrays.Append(ea);
            }
            faces.Append(new PlanarFace(-d, bottomLoops, bottomArrays));
            var topArrays = new EdgeArrayArray();
            foreach (EdgeArray ea in topEdges) topArrays.Append(ea);
            faces.Append(new PlanarFace(d, topLoops, topArrays));

            for (int i = 0; i < loops.Count; i++)
            {
                IList<Curve> loop = loops[i];
                for (int j = 0; j < loop.Count; j++)
                {
                    Curve c = loop[j];
                    Edge startSide = sideEdges[i][j], endSide = sideEdges[i][(j + 1) % loop.Count];
                    var ea = new EdgeArray();
                    ea.Append(bottomEdges[i][j]); ea.Append(endSide); ea.Append(topEdges[i][j]); ea.Append(startSide);
                    var arrays = new EdgeArrayArray();
                    arrays.Append(ea);
                    XYZ s0 = c.GetEndPoint(0), s1 = c.GetEndPoint(1);
                    if (c is Line line)
                    {
                        var quad = new List<Curve>
                        {
                            c,
                            Line.CreateBound(s1, s1 + shift),
                            topLoops[i][j].CreateReversed(),
                            Line.CreateBound(s0 + shift, s0),
                        };
                        faces.Append(new PlanarFace(line.Direction.CrossProduct(d), new List<IList<Curve>> { quad }, arrays));
                    }
                    else
                    {
                        var arc = (Arc)c;
                        if (Math.Abs(arc.Normal.DotProduct(d)) < 1 - 1e-9)
                            throw new NotSupportedException("An arc can only be extruded along its normal.");
                        var surface = new Revolution(arc.Center, arc.Normal, s0 - arc.Center, Line.CreateBound(s0, s0 + shift),
                            0, arc.GetEndParameter(1) - arc.GetEndParameter(0));
                        faces.Append(new CylindricalFace(surface, arrays));
                    }
                }
            }
            return new Solid(faces, edges, area * distance);
        }

        private static List<Curve> Reversed(IList<Curve> loop)
        {
            var r = new List<Curve>();
            for (int i = loop.Count - 1; i >= 0; i--) r.Add(loop[i].CreateReversed());
            return r;
        }
    }
}
