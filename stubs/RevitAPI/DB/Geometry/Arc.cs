// Stand-in for the host's API: a circular arc (bound) or full circle (unbound), written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// P(t) = Center + Radius·(cos t·XDirection + sin t·YDirection); the raw parameter t is the angle in radians,
    /// so a bound arc runs counterclockwise about Normal = XDirection × YDirection from its start to its end.
    /// </summary>
    public class Arc : Curve
    {
        private readonly XYZ _center, _xDir, _yDir;
        private readonly double _radius;

        internal Arc(XYZ center, double radius, XYZ xDir, XYZ yDir, bool bound, double start, double end)
        {
            _center = center; _radius = radius; _xDir = xDir; _yDir = yDir;
            Bound = bound; StartParameter = start; EndParameter = end;
        }

        public XYZ Center => _center;
        public double Radius => _radius;
        public XYZ XDirection => _xDir;
        public XYZ YDirection => _yDir;
        public XYZ Normal => _xDir.CrossProduct(_yDir).Normalize();

        public override double Length => _radius * (Bound ? EndParameter - StartParameter : 2 * Math.PI);

        /// <summary>Arc in the plane, angles measured from the plane's XVec towards its YVec.</summary>
        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            return Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
        }

        /// <summary>Arc from its center, radius, start/end angle (measured from xAxis towards yAxis) and two perpendicular axes.</summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (center == null) throw new ArgumentNullException(nameof(center));
            if (!(radius > 0)) throw new ArgumentException("The radius must be positive.", nameof(radius));
            if (!(endAngle > startAngle)) throw new ArgumentException("The end angle must be larger than the start angle.");
            XYZ x = xAxis.Normalize(), y = yAxis.Normalize();
            if (x.GetLength() == 0 || y.GetLength() == 0 || Math.Abs(x.DotProduct(y)) > 1e-9)
                throw new ArgumentException("The axes must be non-zero and perpendicular.");
            if (radius * (endAngle - startAngle) < Line.ShortCurveTolerance)
                throw new ArgumentException(Line.TooShortMessage);
            return new Arc(center, radius, x, y, true, startAngle, endAngle);
        }

        /// <summary>Arc from end0 to end1 passing through pointOnArc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            if (end0 == null) throw new ArgumentNullException(nameof(end0));
            if (end1 == null) throw new ArgumentNullException(nameof(end1));
            if (pointOnArc == null) throw new ArgumentNullException(nameof(pointOnArc));
            XYZ center;
            XYZ normal;
            if (!CircleThrough(end0, pointOnArc, end1, out center, out normal))
                throw new ArgumentException("The three points are coincident or lie on one line.");
            double r = center.DistanceTo(end0);
            XYZ x = (end0 - center).Normalize();
            XYZ y = normal.CrossProduct(x).Normalize();
            double sweep = x.AngleOnPlaneTo(end1 - center, normal);
            if (r * sweep < Line.ShortCurveTolerance)
                throw new ArgumentException(Line.TooShortMessage);
            return new Arc(center, r, x, y, true, 0, sweep);
        }

        /// <summary>
        /// Circle through a, b, c in that order; normal is oriented so a → b → c runs counterclockwise about it.
        /// </summary>
        internal static bool CircleThrough(XYZ a, XYZ b, XYZ c, out XYZ center, out XYZ normal)
        {
            XYZ ab = b - a, ac = c - a;
            XYZ n = ab.CrossProduct(c - b);
            double n2 = n.DotProduct(n);
            double scale = Math.Max(ab.DotProduct(ab), ac.DotProduct(ac));
            center = null; normal = null;
            if (scale == 0 || n2 <= 1e-18 * scale * scale) return false;
            // Circumcenter with u = ab, v = ac, w = u × v: a + (|u|²·(v × w) + |v|²·(w × u)) / (2|w|²).
            XYZ w = ab.CrossProduct(ac);
            double w2 = w.DotProduct(w);
            center = a + (w.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(w) * ab.DotProduct(ab)) / (2 * w2);
            normal = n.Normalize();
            return true;
        }

        public override Curve CreateReversed() =>
            new Arc(_center, _radius, _xDir, -_yDir, Bound, -EndParameter, -StartParameter);

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ x = transform.OfVector(_xDir);
            XYZ y = transform.OfVector(_yDir);
            double scale = x.GetLength();
            return new Arc(transform.OfPoint(_center), _radius * scale, x / scale, y.Normalize(), Bound, StartParameter, EndParameter);
        }

        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            // tangent × reference points away from the center when the reference is the arc's own normal.
            double along = referenceVector.Normalize().DotProduct(Normal);
            if (Math.Abs(along) < 1 - 1e-9)
                throw new ArgumentException("The reference vector must be perpendicular to the arc's plane.", nameof(referenceVector));
            double r = _radius + Math.Sign(along) * offsetDist;
            if (!(r > 0)) throw new ArgumentException("The offset collapses the arc.", nameof(offsetDist));
            return new Arc(_center, r, _xDir, _yDir, Bound, StartParameter, EndParameter);
        }

        internal override XYZ EvaluateRaw(double parameter) =>
            _center + _xDir * (_radius * Math.Cos(parameter)) + _yDir * (_radius * Math.Sin(parameter));

        internal override Curve CloneCurve() => new Arc(_center, _radius, _xDir, _yDir, Bound, StartParameter, EndParameter);

        /// <summary>Angle of the point about Normal, measured from XDirection: 0..2π.</summary>
        internal double AngleOf(XYZ point)
        {
            XYZ v = point - _center;
            double a = Math.Atan2(v.DotProduct(_yDir), v.DotProduct(_xDir));
            return a < 0 ? a + 2 * Math.PI : a;
        }

        /// <summary>
        /// Raw parameter at the angle of the point if that angle falls within the bounds (with a small angular tolerance),
        /// else NaN. An unbound arc takes every angle.
        /// </summary>
        internal double ParameterWithin(XYZ point, double angularTolerance)
        {
            double a = AngleOf(point);
            if (!Bound) return a;
            double span = EndParameter - StartParameter;
            if (span >= 2 * Math.PI - angularTolerance) return StartParameter + Wrap(a - StartParameter);
            double k = Wrap(a - StartParameter);
            if (k <= span + angularTolerance) return StartParameter + k;
            if (k >= 2 * Math.PI - angularTolerance) return StartParameter + k - 2 * Math.PI;
            return double.NaN;
        }

        internal static double Wrap(double angle)
        {
            double k = angle % (2 * Math.PI);
            return k < 0 ? k + 2 * Math.PI : k;
        }

        internal override double ClosestParameter(XYZ point)
        {
            XYZ v = point - _center;
            // A point on the axis is equally near to every point of the circle: the start is taken.
            if (Math.Abs(v.DotProduct(_xDir)) < 1e-12 && Math.Abs(v.DotProduct(_yDir)) < 1e-12)
                return Bound ? StartParameter : 0;
            double t = ParameterWithin(point, 0);
            if (!double.IsNaN(t)) return t;
            return EvaluateRaw(StartParameter).DistanceTo(point) <= EvaluateRaw(EndParameter).DistanceTo(point)
                ? StartParameter : EndParameter;
        }

        internal override int TessellationSegments()
        {
            double span = Bound ? EndParameter - StartParameter : 2 * Math.PI;
            // At most 15° per segment, and fine enough that a segment strays at most 0.001 ft from the arc.
            double step = Math.Min(Math.PI / 12, 2 * Math.Acos(Math.Max(-1, 1 - 0.001 / _radius)));
            return Math.Max(1, (int)Math.Ceiling(span / step - 1e-9));
        }
    }
}
