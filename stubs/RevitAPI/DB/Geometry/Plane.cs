// Stand-in for the host's API: a plane given by origin and orthonormal X/Y axes, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    public class Plane
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin; XVec = xVec; YVec = yVec; Normal = normal;
        }

        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        /// <summary>Unit normal, XVec × YVec.</summary>
        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            if (n.GetLength() == 0) throw new ArgumentException("The normal is a zero vector.", nameof(normal));
            XYZ x = AnyPerpendicular(n);
            return new Plane(origin, x, n.CrossProduct(x).Normalize(), n);
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize();
            XYZ y = basisY.Normalize();
            if (x.GetLength() == 0 || y.GetLength() == 0 || Math.Abs(x.DotProduct(y)) > 1e-9)
                throw new ArgumentException("The basis vectors must be non-zero and perpendicular.");
            return new Plane(origin, x, y, x.CrossProduct(y).Normalize());
        }

        /// <summary>A unit vector perpendicular to the unit vector n: BasisX for a normal along Z, else Z × n.</summary>
        internal static XYZ AnyPerpendicular(XYZ n)
        {
            if (Math.Abs(n.Z) > 1 - 1e-9)
                return XYZ.BasisX;
            return XYZ.BasisZ.CrossProduct(n).Normalize();
        }
    }
}
