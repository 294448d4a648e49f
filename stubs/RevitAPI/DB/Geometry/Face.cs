// Stand-in for the host's API: B-rep faces (general, planar, cylindrical, revolved) and their array, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        private readonly EdgeArrayArray _edgeLoops;

        internal Face(EdgeArrayArray edgeLoops)
        {
            _edgeLoops = edgeLoops;
        }

        public abstract double Area { get; }

        /// <summary>The boundary loops, outer loop first.</summary>
        public EdgeArrayArray EdgeLoops => _edgeLoops;

        /// <summary>Point of the surface at the (u, v) parameters.</summary>
        public abstract XYZ Evaluate(UV params_);

        /// <summary>Parameter ranges of the face.</summary>
        public abstract BoundingBoxUV GetBoundingBox();

        /// <summary>Nearest point of the face along the surface normal through the point; null when that falls outside the face.</summary>
        public abstract IntersectionResult Project(XYZ point);

        public abstract Mesh Triangulate();

        /// <summary>Points without repeats (within 1e-9).</summary>
        internal static List<XYZ> Distinct(IEnumerable<XYZ> points)
        {
            var list = new List<XYZ>();
            foreach (XYZ p in points)
            {
                bool seen = false;
                foreach (XYZ q in list)
                    if (q.DistanceTo(p) <= 1e-9) { seen = true; break; }
                if (!seen) list.Add(p);
            }
            return list;
        }
    }

    /// <summary>A flat face: Origin + u·XVector + v·YVector, bounded by loops of lines and arcs in its plane.</summary>
    public class PlanarFace : Face
    {
        private readonly List<IList<Curve>> _loops;

        /// <summary>
        /// A planar face with the given outward normal; loops[0] is the outer boundary, the others holes. Each loop is a chain
        /// of bound curves in one plane. edgeLoops gives the (shared) edges of a solid; when null, each curve gets its own edge.
        /// </summary>
        internal PlanarFace(XYZ normal, IList<IList<Curve>> loops, EdgeArrayArray edgeLoops = null)
            : base(edgeLoops ?? MakeEdgeLoops(loops))
        {
            if (loops == null || loops.Count == 0 || loops[0].Count == 0) throw new ArgumentException("A face needs a boundary loop.", nameof(loops));
            _loops = new List<IList<Curve>>(loops);
            FaceNormal = normal.Normalize();
            Origin = loops[0][0].GetEndPoint(0);
            XYZ x = loops[0][0] is Line l ? l.Direction : Plane.AnyPerpendicular(FaceNormal);
            x = (x - FaceNormal * x.DotProduct(FaceNormal)).Normalize();
            if (x.GetLength() == 0) x = Plane.AnyPerpendicular(FaceNormal);
            XVector = x;
            YVector = FaceNormal.CrossProduct(x).Normalize();
        }

        private static EdgeArrayArray MakeEdgeLoops(IList<IList<Curve>> loops)
        {
            var all = new EdgeArrayArray();
            foreach (IList<Curve> loop in loops) all.Append(Edge.ArrayOf(loop));
            return all;
        }

        /// <summary>Unit normal pointing out of the solid.</summary>
        public XYZ FaceNormal { get; }

        /// <summary>A point of the face's plane: the start of its first boundary curve.</summary>
        public XYZ Origin { get; }

        internal XYZ XVector { get; }
        internal XYZ YVector { get; }

        /// <summary>The outer area minus the holes, exact for lines and arcs.</summary>
        public override double Area
        {
            get
            {
                double outer = 0, holes = 0;
                foreach (IList<Curve> loop in _loops)
                {
                    double a = Math.Abs(CurveLoop.AreaVectorOf(loop).DotProduct(FaceNormal));
                    if (a > outer) { holes += outer; outer = a; }
                    else holes += a;
                }
                return outer - holes;
            }
        }

        public override XYZ Evaluate(UV params_) => Origin + XVector * params_.U + YVector * params_.V;

        public override BoundingBoxUV GetBoundingBox()
        {
            double uMin = double.MaxValue, uMax = double.MinValue, vMin = double.MaxValue, vMax = double.MinValue;
            foreach (IList<Curve> loop in _loops)
                foreach (Curve c in loop)
                {
                    Extent(c, XVector, ref uMin, ref uMax);
                    Extent(c, YVector, ref vMin, ref vMax);
                }
            return new BoundingBoxUV(uMin, vMin, uMax, vMax);
        }

        /// <summary>Widens [min, max] by the curve's extent along dir, measured from Origin (arcs exactly).</summary>
        private void Extent(Curve c, XYZ dir, ref double min, ref double max)
        {
            var ts = new List<double> { c.GetEndParameter(0), c.GetEndParameter(1) };
            if (c is Arc arc)
            {
                // d/dt of r(cos t·X·dir + sin t·Y·dir) is zero at t = atan2(Y·dir, X·dir) + kπ.
                double phase = Math.Atan2(arc.YDirection.DotProduct(dir), arc.XDirection.DotProduct(dir));
                double t0 = ts[0], t1 = ts[1];
                for (double t = phase + Math.PI * Math.Ceiling((t0 - phase) / Math.PI); t <= t1; t += Math.PI) ts.Add(t);
            }
            foreach (double t in ts)
            {
                double d = (c.Evaluate(t, false) - Origin).DotProduct(dir);
                if (d < min) min = d;
                if (d > max) max = d;
            }
        }

        public override IntersectionResult Project(XYZ point)
        {
            double h = (point - Origin).DotProduct(FaceNormal);
            XYZ foot = point - FaceNormal * h;
            if (!Contains(foot)) return null;
            return new IntersectionResult(foot, Math.Abs(h));
        }

        /// <summary>Whether a point of the plane lies inside the outer loop and outside the holes (boundary counts as inside).</summary>
        internal bool Contains(XYZ p)
        {
            bool inside = false;
            foreach (IList<Curve> loop in _loops)
            {
                var pts = new List<XYZ>();
                foreach (Curve c in loop)
                {
                    if (c.Distance(p) <= 1e-9) return true;
                    IList<XYZ> t = c.Tessellate();
                    for (int i = pts.Count == 0 ? 0 : 1; i < t.Count; i++) pts.Add(t[i]);
                }
                if (Crossings(pts, p)) inside = !inside;
            }
            return inside;
        }

        // Even-odd test in face coordinates.
        private bool Crossings(List<XYZ> pts, XYZ p)
        {
            double pu = (p - Origin).DotProduct(XVector), pv = (p - Origin).DotProduct(YVector);
            bool odd = false;
            int n = pts.Count;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                double ui = (pts[i] - Origin).DotProduct(XVector), vi = (pts[i] - Origin).DotProduct(YVector);
                double uj = (pts[j] - Origin).DotProduct(XVector), vj = (pts[j] - Origin).DotProduct(YVector);
                if ((vi > pv) != (vj > pv) && pu < (uj - ui) * (pv - vi) / (vj - vi) + ui) odd = !odd;
            }
            return odd;
        }

        /// <summary>A mesh whose vertices are the boundary points (curves tessellated).</summary>
        public override Mesh Triangulate()
        {
            var pts = new List<XYZ>();
            foreach (IList<Curve> loop in _loops)
                foreach (Curve c in loop) pts.AddRange(c.Tessellate());
            return new Mesh(Distinct(pts));
        }
    }

    /// <summary>A face swept about an axis: its area, points and projection come from the surface of revolution.</summary>
    public abstract class SurfaceOfRevolutionFace : Face
    {
        private readonly Revolution _surface;

        internal SurfaceOfRevolutionFace(Revolution surface, EdgeArrayArray edgeLoops) : base(edgeLoops)
        {
            _surface = surface;
        }

        public override double Area => _surface.Area;
        public override XYZ Evaluate(UV params_) => _surface.Evaluate(params_.U, params_.V);
        public override BoundingBoxUV GetBoundingBox() => _surface.ParameterBox;
        public override IntersectionResult Project(XYZ point) => _surface.Project(point);
        public override Mesh Triangulate() => new Mesh(Distinct(_surface.GridPoints()));
    }

    /// <summary>A piece of a cylinder: a line parallel to the axis swept about it.</summary>
    public class CylindricalFace : SurfaceOfRevolutionFace
    {
        internal CylindricalFace(Revolution surface, EdgeArrayArray edgeLoops) : base(surface, edgeLoops) { }
    }

    /// <summary>Any other profile curve swept about an axis (e.g. a sphere's half circle).</summary>
    internal sealed class RevolvedFace : SurfaceOfRevolutionFace
    {
        internal RevolvedFace(Revolution surface, EdgeArrayArray edgeLoops) : base(surface, edgeLoops) { }
    }

    public class FaceArray : IEnumerable
    {
        private readonly List<Face> _faces = new List<Face>();

        public FaceArray() { }

        public int Size => _faces.Count;

        public Face this[int index] => _faces[index];

        internal void Append(Face face) => _faces.Add(face);

        public IEnumerator GetEnumerator() => _faces.GetEnumerator();
    }
}
