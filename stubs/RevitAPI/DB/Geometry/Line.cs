// Stand-in for the host's API: a straight line, bound or unbound, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>P(t) = base point + t·Direction; a line made by CreateBound runs over t = 0..length.</summary>
    public class Line : Curve
    {
        /// <summary>
        /// Shortest curve the host accepts, in feet (about 0.78 mm). Application.ShortCurveTolerance returns it.
        /// </summary>
        public const double ShortCurveTolerance = 0.00256;

        internal const string TooShortMessage = "The curve is shorter than the short-curve tolerance (Application.ShortCurveTolerance).";

        private readonly XYZ _origin;
        private readonly XYZ _direction;

        private Line(XYZ origin, XYZ direction, bool bound, double start, double end)
        {
            _origin = origin; _direction = direction; Bound = bound; StartParameter = start; EndParameter = end;
        }

        /// <summary>A bound line from endpoint1 to endpoint2; throws ArgumentException when shorter than ShortCurveTolerance.</summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1 == null) throw new ArgumentNullException(nameof(endpoint1));
            if (endpoint2 == null) throw new ArgumentNullException(nameof(endpoint2));
            double len = endpoint1.DistanceTo(endpoint2);
            if (!(len >= ShortCurveTolerance)) throw new ArgumentException(TooShortMessage);
            return new Line(endpoint1, (endpoint2 - endpoint1) / len, true, 0, len);
        }

        /// <summary>An infinite line through origin along direction; its raw parameter is the signed distance from origin.</summary>
        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (origin == null) throw new ArgumentNullException(nameof(origin));
            if (direction == null) throw new ArgumentNullException(nameof(direction));
            XYZ d = direction.Normalize();
            if (d.GetLength() == 0) throw new ArgumentException("The direction is a zero vector.", nameof(direction));
            return new Line(origin, d, false, 0, 0);
        }

        /// <summary>Start point of a bound line; for an unbound one, the point it was made through.</summary>
        public XYZ Origin => Bound ? EvaluateRaw(StartParameter) : _origin;

        /// <summary>Unit direction, from start to end.</summary>
        public XYZ Direction => _direction;

        public override double Length => Bound ? EndParameter - StartParameter : double.PositiveInfinity;

        public override Curve CreateReversed() => new Line(_origin, -_direction, Bound, -EndParameter, -StartParameter);

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ d = transform.OfVector(_direction);
            double scale = d.GetLength();
            return new Line(transform.OfPoint(_origin), d / scale, Bound, StartParameter * scale, EndParameter * scale);
        }

        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ side = _direction.CrossProduct(referenceVector);
            if (side.GetLength() < 1e-9 * Math.Max(1, referenceVector.GetLength()))
                throw new ArgumentException("The reference vector is parallel to the line.", nameof(referenceVector));
            return new Line(_origin + side.Normalize() * offsetDist, _direction, Bound, StartParameter, EndParameter);
        }

        internal override XYZ EvaluateRaw(double parameter) => _origin + _direction * parameter;

        internal override Curve CloneCurve() => new Line(_origin, _direction, Bound, StartParameter, EndParameter);

        internal override double ClosestParameter(XYZ point)
        {
            double t = ParameterOf(point);
            if (Bound) t = Math.Max(StartParameter, Math.Min(EndParameter, t));
            return t;
        }

        internal override int TessellationSegments() => 1;

        /// <summary>Raw parameter of the foot of the perpendicular from the point (ignores the bounds).</summary>
        internal double ParameterOf(XYZ point) => (point - _origin).DotProduct(_direction);

        /// <summary>The point the raw parameter counts from.</summary>
        internal XYZ BasePoint => _origin;
    }
}
