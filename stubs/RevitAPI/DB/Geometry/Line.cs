// Stand-in for the host's API (Revit): a straight line, bound or unbound, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        /// <summary>
        /// Shortest curve the host accepts: 1/256 ft (about 0.0026 ft, 0.8 mm). Application.ShortCurveTolerance returns it.
        /// </summary>
        public const double ShortCurveTolerance = 1.0 / 256.0;

        private XYZ _origin;
        private XYZ _direction;

        private Line(XYZ origin, XYZ direction, bool bound, double start, double end)
        {
            _origin = origin; _direction = direction; Bound = bound; StartParameter = start; EndParameter = end;
        }

        /// <summary>A bound line from endpoint to endpoint; raw parameters run 0..length.</summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1 == null) throw new ArgumentNullException(nameof(endpoint1));
            if (endpoint2 == null) throw new ArgumentNullException(nameof(endpoint2));
            double len = endpoint1.DistanceTo(endpoint2);
            if (len < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance (as identified by Application.ShortCurveTolerance).");
            return new Line(endpoint1, (endpoint2 - endpoint1) / len, true, 0, len);
        }

        /// <summary>An infinite line through origin along direction; raw parameter = signed distance from origin.</summary>
        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (origin == null) throw new ArgumentNullException(nameof(origin));
            XYZ d = direction.Normalize();
            if (d.GetLength() == 0) throw new ArgumentException("The direction is a zero vector.", nameof(direction));
            return new Line(origin, d, false, 0, 0);
        }

        /// <summary>Start point of a bound line; for an unbound one, the point it was made through.</summary>
        public XYZ Origin => Bound ? EvaluateRaw(StartParameter) : _origin;

        /// <summary>Unit direction.</summary>
        public XYZ Direction => _direction;

        public override double Length => Bound ? EndParameter - StartParameter : double.PositiveInfinity;

        internal override XYZ EvaluateRaw(double parameter) => _origin + _direction * parameter;

        internal override Curve CloneCurve() => new Line(_origin, _direction, Bound, StartParameter, EndParameter);

        /// <summary>Raw parameter of the foot of the perpendicular from the point.</summary>
        internal double ParameterOf(XYZ point) => (point - _origin).DotProduct(_direction);

        internal XYZ BaseOrigin => _origin;
    }
}
