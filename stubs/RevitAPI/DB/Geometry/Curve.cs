// Stand-in for the host's API: a parametric curve, bound to [start, end] or unbound, written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A curve with a raw parameter (length along a line, angle in radians on an arc). A bound curve runs from
    /// GetEndParameter(0) to GetEndParameter(1); an unbound one is the whole infinite line or full circle.
    /// </summary>
    public abstract class Curve : GeometryObject
    {
        /// <summary>Absolute distance tolerance of the curve math (intersection, on-curve tests).</summary>
        internal const double Tolerance = 1e-9;

        internal double StartParameter, EndParameter;
        internal bool Bound;

        public bool IsBound => Bound;

        public abstract double Length { get; }

        public XYZ GetEndPoint(int index)
        {
            return EvaluateRaw(GetEndParameter(index));
        }

        public double GetEndParameter(int index)
        {
            if (index != 0 && index != 1) throw new ArgumentOutOfRangeException(nameof(index));
            if (!Bound) throw new InvalidOperationException("The curve is unbound.");
            return index == 0 ? StartParameter : EndParameter;
        }

        /// <summary>Point at a parameter; a normalized one runs 0..1 over the bound range.</summary>
        public XYZ Evaluate(double parameter, bool normalized)
        {
            if (normalized)
            {
                if (!Bound) throw new InvalidOperationException("An unbound curve has no normalized parameter.");
                parameter = StartParameter + parameter * (EndParameter - StartParameter);
            }
            return EvaluateRaw(parameter);
        }

        /// <summary>Drops the bounds: the curve becomes its infinite line or full circle.</summary>
        public void MakeUnbound()
        {
            Bound = false;
        }

        public Curve Clone() => CloneCurve();

        /// <summary>The same point set run the other way.</summary>
        public abstract Curve CreateReversed();

        public abstract Curve CreateTransformed(Transform transform);

        /// <summary>
        /// Copy moved by offsetDist in the plane perpendicular to referenceVector, towards tangent × referenceVector
        /// (to the right of the direction of travel seen from the tip of referenceVector). An arc offset with its own
        /// normal grows by offsetDist.
        /// </summary>
        public abstract Curve CreateOffset(double offsetDist, XYZ referenceVector);

        /// <summary>Shortest distance from the point to the curve (to its whole line or circle when unbound).</summary>
        public double Distance(XYZ point) => Project(point).Distance;

        /// <summary>Nearest point of the curve and its distance from the point.</summary>
        public IntersectionResult Project(XYZ point)
        {
            if (point == null) throw new ArgumentNullException(nameof(point));
            double p = ClosestParameter(point);
            XYZ q = EvaluateRaw(p);
            return new IntersectionResult(q, q.DistanceTo(point));
        }

        /// <summary>
        /// Disjoint: no common point (resultArray null). Overlap: the curves meet in isolated points, listed in resultArray
        /// (also a partial overlap of the same line/circle, then resultArray is null). Subset: this curve lies within the
        /// other; Superset: the other lies within this one; Equal: the same point set (resultArray null for these three).
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            if (curve == null) throw new ArgumentNullException(nameof(curve));
            return CurveIntersector.Intersect(this, curve, out resultArray);
        }

        /// <summary>Points along the curve from start to end (both included), close enough to draw it.</summary>
        public IList<XYZ> Tessellate()
        {
            if (!Bound && this is Line) throw new InvalidOperationException("An unbound line cannot be tessellated.");
            var list = new List<XYZ>();
            double t0 = Bound ? StartParameter : 0, t1 = Bound ? EndParameter : 2 * Math.PI;
            int n = TessellationSegments();
            for (int i = 0; i <= n; i++)
                list.Add(EvaluateRaw(i == n ? t1 : t0 + (t1 - t0) * i / n));
            return list;
        }

        internal abstract XYZ EvaluateRaw(double parameter);

        internal abstract Curve CloneCurve();

        /// <summary>Raw parameter of the nearest point, within the bounds when bound.</summary>
        internal abstract double ClosestParameter(XYZ point);

        internal abstract int TessellationSegments();

        /// <summary>Raw parameter range; a full turn from 0 for an unbound arc, infinite for an unbound line.</summary>
        internal double RangeStart => Bound ? StartParameter : (this is Arc ? 0 : double.NegativeInfinity);
        internal double RangeEnd => Bound ? EndParameter : (this is Arc ? 2 * Math.PI : double.PositiveInfinity);
    }
}
