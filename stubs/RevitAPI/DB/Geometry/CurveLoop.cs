// Stand-in for the host's API: an ordered chain of curves, closed or open, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        /// <summary>
        /// Largest gap between one curve's end and the next curve's start that still counts as joined: a gap the host could not
        /// fill with a curve of its own.
        /// </summary>
        internal const double JoinTolerance = Line.ShortCurveTolerance;

        private readonly List<Curve> _curves = new List<Curve>();

        public CurveLoop() { }

        public static CurveLoop Create(IList<Curve> curves)
        {
            if (curves == null) throw new ArgumentNullException(nameof(curves));
            var loop = new CurveLoop();
            foreach (Curve c in curves) loop.Append(c);
            return loop;
        }

        /// <summary>Adds a bound curve at the end; it must start where the previous curve ends.</summary>
        public void Append(Curve curve)
        {
            if (curve == null) throw new ArgumentNullException(nameof(curve));
            if (!curve.IsBound) throw new ArgumentException("The curve is unbound.", nameof(curve));
            if (_curves.Count > 0 && !Joined(_curves[_curves.Count - 1], curve))
                throw new ArgumentException("The curve is not contiguous with the curve loop.", nameof(curve));
            _curves.Add(curve.Clone());
        }

        private static bool Joined(Curve first, Curve next) =>
            first.GetEndPoint(1).DistanceTo(next.GetEndPoint(0)) <= JoinTolerance;

        /// <summary>True unless the last curve ends where the first one starts (an empty loop is open).</summary>
        public bool IsOpen()
        {
            if (_curves.Count == 0) return true;
            return !Joined(_curves[_curves.Count - 1], _curves[0]);
        }

        /// <summary>Whether the loop runs counterclockwise seen from the tip of the normal.</summary>
        public bool IsCounterclockwise(XYZ normal)
        {
            XYZ area = AreaVector();
            if (area.GetLength() < 1e-12) throw new InvalidOperationException("The curve loop encloses no area.");
            return area.DotProduct(normal) > 0;
        }

        /// <summary>
        /// The plane of a planar loop: origin at the start of the first curve, normal oriented so the loop runs counterclockwise
        /// about it, X along the first line (or towards the second point when the loop has no line first).
        /// </summary>
        public Plane GetPlane()
        {
            if (_curves.Count == 0) throw new InvalidOperationException("The curve loop is empty.");
            List<XYZ> pts = Points();
            XYZ origin = _curves[0].GetEndPoint(0);
            XYZ normal = AreaVector();
            if (normal.GetLength() < 1e-12)
            {
                // Encloses nothing (open, or a back-and-forth chain): take the normal of an arc, or of two non-parallel segments.
                normal = null;
                foreach (Curve c in _curves)
                    if (c is Arc arc) { normal = arc.Normal; break; }
                if (normal == null)
                {
                    XYZ d0 = (pts[1] - pts[0]);
                    foreach (XYZ p in pts)
                    {
                        XYZ n = d0.CrossProduct(p - pts[0]);
                        if (n.GetLength() > 1e-9 * Math.Max(1, d0.GetLength() * (p - pts[0]).GetLength())) { normal = n; break; }
                    }
                }
                if (normal == null) throw new InvalidOperationException("The curve loop does not define a plane.");
            }
            normal = normal.Normalize();
            foreach (XYZ p in pts)
                if (Math.Abs((p - origin).DotProduct(normal)) > JoinTolerance)
                    throw new InvalidOperationException("The curve loop is not planar.");
            XYZ x = _curves[0] is Line l ? l.Direction : (pts[1] - pts[0]);
            x = (x - normal * x.DotProduct(normal)).Normalize();
            if (x.GetLength() == 0) x = Plane.AnyPerpendicular(normal);
            return Plane.CreateByOriginAndBasis(origin, x, normal.CrossProduct(x));
        }

        /// <summary>Whether the loop is four lines in the plane, each turning a right angle from the last.</summary>
        public bool IsRectangular(Plane plane)
        {
            if (_curves.Count != 4 || IsOpen()) return false;
            for (int i = 0; i < 4; i++)
            {
                if (!(_curves[i] is Line l)) return false;
                if (Math.Abs(l.Direction.DotProduct(plane.Normal)) > 1e-9) return false;
                if (Math.Abs((l.GetEndPoint(0) - plane.Origin).DotProduct(plane.Normal)) > JoinTolerance) return false;
                if (!(_curves[(i + 1) % 4] is Line next)) return false;
                if (Math.Abs(l.Direction.DotProduct(next.Direction)) > 1e-9) return false;
            }
            return true;
        }

        /// <summary>Reverses the loop: the curves in reverse order, each one reversed.</summary>
        public void Flip()
        {
            _curves.Reverse();
            for (int i = 0; i < _curves.Count; i++)
                _curves[i] = _curves[i].CreateReversed();
        }

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Points along the loop (each curve tessellated, shared ends once).</summary>
        internal List<XYZ> Points()
        {
            var pts = new List<XYZ>();
            foreach (Curve c in _curves)
            {
                IList<XYZ> t = c.Tessellate();
                for (int i = pts.Count == 0 ? 0 : 1; i < t.Count; i++) pts.Add(t[i]);
            }
            return pts;
        }

        /// <summary>
        /// Vector area of the loop closed back to its start: the polygon through the curve ends (Newell's sum) plus each arc's
        /// circular segment, exactly. Its direction is the normal about which the loop runs counterclockwise, its length the area.
        /// </summary>

        internal XYZ AreaVector() => AreaVectorOf(_curves);

        /// <summary>AreaVector of a chain of bound curves.</summary>
        internal static XYZ AreaVectorOf(IList<Curve> curves)
        {
            XYZ sum = XYZ.Zero;
            var ends = new List<XYZ>();
            foreach (Curve c in curves) ends.Add(c.GetEndPoint(0));
            if (ends.Count == 0) return sum;
            XYZ o = ends[0];
            for (int i = 1; i + 1 < ends.Count; i++)
                sum = sum + (ends[i] - o).CrossProduct(ends[i + 1] - o) / 2;
            foreach (Curve c in curves)
                if (c is Arc arc)
                {
                    double theta = arc.GetEndParameter(1) - arc.GetEndParameter(0);
                    sum = sum + arc.Normal * (arc.Radius * arc.Radius / 2 * (theta - Math.Sin(theta)));
                }
            return sum;
        }
    }
}
