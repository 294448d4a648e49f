// Stand-in for the host's API: a 3D point/vector, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        /// <summary>Relative tolerance of IsAlmostEqualTo without an explicit tolerance.</summary>
        internal const double DefaultTolerance = 1e-9;

        private readonly double _x, _y, _z;

        public XYZ(double x, double y, double z)
        {
            _x = x; _y = y; _z = z;
        }

        public double X => _x;
        public double Y => _y;
        public double Z => _z;

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public XYZ Add(XYZ source) => new XYZ(_x + source._x, _y + source._y, _z + source._z);
        public XYZ Subtract(XYZ source) => new XYZ(_x - source._x, _y - source._y, _z - source._z);
        public XYZ Negate() => new XYZ(-_x, -_y, -_z);
        internal XYZ Multiply(double value) => new XYZ(_x * value, _y * value, _z * value);
        internal XYZ Divide(double value) => new XYZ(_x / value, _y / value, _z / value);

        public double DotProduct(XYZ source) => _x * source._x + _y * source._y + _z * source._z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(_y * source._z - _z * source._y,
                    _z * source._x - _x * source._z,
                    _x * source._y - _y * source._x);

        public double GetLength() => Math.Sqrt(_x * _x + _y * _y + _z * _z);

        public double DistanceTo(XYZ source) => Subtract(source).GetLength();

        /// <summary>Unit vector in the same direction; a zero vector stays zero.</summary>
        public XYZ Normalize()
        {
            double len = GetLength();
            if (len == 0) return new XYZ(0, 0, 0);
            return new XYZ(_x / len, _y / len, _z / len);
        }

        /// <summary>Unsigned angle between the two vectors, 0..π.</summary>
        public double AngleTo(XYZ source)
        {
            double cross = CrossProduct(source).GetLength();
            double dot = DotProduct(source);
            return Math.Atan2(cross, dot);
        }

        /// <summary>
        /// Angle from this vector to <paramref name="right"/>, both projected onto the plane with the
        /// given normal, measured counterclockwise about the normal: 0..2π.
        /// </summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = Subtract(n.Multiply(DotProduct(n)));
            XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
            double sin = a.CrossProduct(b).DotProduct(n);
            double cos = a.DotProduct(b);
            double angle = Math.Atan2(sin, cos);
            if (angle < 0) angle += 2 * Math.PI;
            if (angle >= 2 * Math.PI) angle -= 2 * Math.PI;
            return angle;
        }

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, DefaultTolerance);

        /// <summary>Equal within the tolerance, taken relative to the larger length when that is above 1.</summary>
        internal bool IsAlmostEqualTo(XYZ source, double tolerance)
        {
            double scale = Math.Max(1.0, Math.Max(GetLength(), source.GetLength()));
            return DistanceTo(source) <= tolerance * scale;
        }

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);
        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);
        public static XYZ operator -(XYZ source) => source.Negate();
        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);
        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);
        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        public override string ToString() =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", _x, _y, _z);
    }
}
