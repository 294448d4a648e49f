// Stand-in for the host's API: an affine transform (three basis vectors and an origin), written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    public class Transform
    {
        private XYZ _basisX = XYZ.BasisX;
        private XYZ _basisY = XYZ.BasisY;
        private XYZ _basisZ = XYZ.BasisZ;
        private XYZ _origin = XYZ.Zero;

        private Transform() { }

        public static Transform Identity => new Transform();

        public XYZ BasisX { get => _basisX; set => _basisX = value ?? throw new ArgumentNullException(nameof(value)); }
        public XYZ BasisY { get => _basisY; set => _basisY = value ?? throw new ArgumentNullException(nameof(value)); }
        public XYZ BasisZ { get => _basisZ; set => _basisZ = value ?? throw new ArgumentNullException(nameof(value)); }
        public XYZ Origin { get => _origin; set => _origin = value ?? throw new ArgumentNullException(nameof(value)); }

        public static Transform CreateTranslation(XYZ vector)
        {
            return new Transform { _origin = vector };
        }

        /// <summary>Rotation by <paramref name="angle"/> (right-hand rule) about the axis through <paramref name="origin"/>.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            if (k.GetLength() == 0) throw new ArgumentException("The rotation axis is a zero vector.", nameof(axis));
            var t = new Transform
            {
                _basisX = Rotate(XYZ.BasisX, k, angle),
                _basisY = Rotate(XYZ.BasisY, k, angle),
                _basisZ = Rotate(XYZ.BasisZ, k, angle),
            };
            // The point on the axis stays put: origin' = p - R p.
            t._origin = origin - t.OfVector(origin);
            return t;
        }

        // Rodrigues' formula for a unit axis k.
        private static XYZ Rotate(XYZ v, XYZ k, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
        }

        public XYZ OfPoint(XYZ point) => _origin + OfVector(point);

        public XYZ OfVector(XYZ vec) => _basisX * vec.X + _basisY * vec.Y + _basisZ * vec.Z;

        internal Transform Inverse
        {
            get
            {
                XYZ a = _basisX, b = _basisY, c = _basisZ;
                double det = a.DotProduct(b.CrossProduct(c));
                if (Math.Abs(det) < 1e-15) throw new InvalidOperationException("The transform is not invertible.");
                // Rows of the inverse matrix are (b×c, c×a, a×b)/det; its columns are the new bases.
                XYZ r0 = b.CrossProduct(c) / det, r1 = c.CrossProduct(a) / det, r2 = a.CrossProduct(b) / det;
                var inv = new Transform
                {
                    _basisX = new XYZ(r0.X, r1.X, r2.X),
                    _basisY = new XYZ(r0.Y, r1.Y, r2.Y),
                    _basisZ = new XYZ(r0.Z, r1.Z, r2.Z),
                };
                inv._origin = -inv.OfVector(_origin);
                return inv;
            }
        }
    }
}
