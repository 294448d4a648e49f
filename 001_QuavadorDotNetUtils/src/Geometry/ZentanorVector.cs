/*
 * Mutable 3D vector used as a point or a direction, with arithmetic operators, normalization,
 * cross product and 2D or 3D distances. The coordinates live in one nested xyz struct field that
 * the x, y and z properties read and write. Operators, Normalize, CrossProduct, Round and NewZ
 * return new instances; Cross and the property setters are what change an existing one. Equality
 * and hashing use exact coordinates, AreEqual and Normalize go through ZentanorGeoUtil.AreEqual
 * for tolerance, and VectorComparer orders instances by z, then y, then x.
 */
using System;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.DotNetUtils.Geometry
{
    /// <summary>
    /// Mutable 3D vector with the same members as ZentanorXYZ. Equality here is exact, not tolerant.
    /// </summary>
    public class ZentanorVector
    {
        /// <summary>
        /// Coordinates sit inline in each instance as a value type, so no two vectors share storage
        /// and changing one never moves another.
        /// </summary>
        internal struct xyz
        {
            internal double _x;
            internal double _y;
            internal double _z;
        }

        /// <summary>
        /// Internal so that code in the same assembly can reach the raw fields; public code goes
        /// through x, y and z.
        /// </summary>
        internal ZentanorVector.xyz mxyz;

        public ZentanorVector()
        {
            this.x = 0;
            this.y = 0;
            this.z = 0;
        }

        /// <summary>
        /// Point in the XY plane: z is set to 0.
        /// </summary>
        public ZentanorVector(double X, double Y)
        {
            this.x = X;
            this.y = Y;
            this.z = 0;
        }

        /// <summary>
        /// Takes x and y from pt and replaces z; a null pt throws NullReferenceException.
        /// </summary>
        public ZentanorVector(ZentanorVector pt, double Z)
        {
            this.x = pt.x;
            this.y = pt.y;
            this.z = Z;
        }

        public ZentanorVector(double X, double Y, double Z)
        {
            this.x = X;
            this.y = Y;
            this.z = Z;
        }

        public ZentanorVector(ZentanorVector pt)
        {
            this.x = pt.x;
            this.y = pt.y;
            this.z = pt.z;
        }

        public double x
        {
            get { return mxyz._x; }
            set { mxyz._x = value; }
        }
        public double y
        {
            get { return mxyz._y; }
            set { mxyz._y = value; }
        }
        public double z
        {
            get { return mxyz._z; }
            set { mxyz._z = value; }
        }

        /// <summary>
        /// Each read builds a fresh instance, so calling Cross on one basis vector never alters
        /// later BasisX, BasisY or BasisZ values.
        /// </summary>
        public static ZentanorVector BasisX { get { return new ZentanorVector(1, 0, 0); } }
        public static ZentanorVector BasisY { get { return new ZentanorVector(0, 1, 0); } }
        public static ZentanorVector BasisZ { get { return new ZentanorVector(0, 0, 1); } }

        public static ZentanorVector operator +(ZentanorVector p, ZentanorVector pt)
        {
            ZentanorVector pResult = new ZentanorVector();
            pResult.x = p.x + pt.x;
            pResult.y = p.y + pt.y;
            pResult.z = p.z + pt.z;
            return pResult;
        }

        /// <summary>
        /// There is no zero check: dividing by 0 gives infinities or NaN by IEEE rules.
        /// </summary>
        public static ZentanorVector operator /(ZentanorVector p, double value)
        {
            ZentanorVector pResult = new ZentanorVector();
            pResult.x = p.x / value;
            pResult.y = p.y / value;
            pResult.z = p.z / value;
            return pResult;
        }

        /// <summary>
        /// The reference check comes first, so null == null is true; one null side gives false, and
        /// two vectors go to the exact Equals.
        /// </summary>
        public static bool operator ==(ZentanorVector a, ZentanorVector b)
        {
            if (System.Object.ReferenceEquals(a, b))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            return a.Equals(b);
        }
        public static bool operator !=(ZentanorVector obj1, ZentanorVector obj2)
        {
            return !(obj1 == obj2);
        }


        /// <summary>
        /// Both operand orders are defined, so 2 * v and v * 2 give the same result.
        /// </summary>
        public static ZentanorVector operator *(double value, ZentanorVector p)
        {
            ZentanorVector pResult = new ZentanorVector();
            pResult.x = p.x * value;
            pResult.y = p.y * value;
            pResult.z = p.z * value;
            return pResult;
        }

        public static ZentanorVector operator *(ZentanorVector p, double value)
        {
            ZentanorVector pResult = new ZentanorVector();
            pResult.x = p.x * value;
            pResult.y = p.y * value;
            pResult.z = p.z * value;
            return pResult;
        }

        public static ZentanorVector operator -(ZentanorVector p, ZentanorVector pt)
        {
            ZentanorVector pResult = new ZentanorVector();
            pResult.x = p.x - pt.x;
            pResult.y = p.y - pt.y;
            pResult.z = p.z - pt.z;
            return pResult;
        }


        /// <summary>
        /// XOR keeps the hash in step with exact Equals but ignores which axis holds a value, so
        /// (1,2,3) and (2,1,3) share a hash. Changing the coordinates of a vector already used as a
        /// hash key changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            ZentanorVector p = obj as ZentanorVector;
            // A non-ZentanorVector argument gives false.
            return Equals(p);
        }

        /// <summary>
        /// Exact comparison: 0.1 + 0.2 and 0.3 differ, and NaN never equals anything; AreEqual
        /// compares with a tolerance.
        /// </summary>
        public bool Equals(ZentanorVector p)
        {
            if (p == null)
                return false;

            return x == p.x
                 && y == p.y
                 && z == p.z;
        }

        /// <summary>
        /// Returns a new unit vector and leaves this one unchanged. A length that
        /// ZentanorGeoUtil.AreEqual puts within 1e-8 of zero gives (0, 0, 1) instead of dividing by
        /// zero.
        /// </summary>
        public ZentanorVector Normalize()
        {
            double resultX = 0;
            double resultY = 0;
            double resultZ = 0;

            // Euclidean length: (3,4,0) has length 5 and normalizes to (0.6, 0.8, 0).
            double squareSum = Math.Sqrt(x * x + y * y + z * z);
            if (ZentanorGeoUtil.AreEqual(squareSum, 0, 1e-8))
            {
                resultX = 0;
                resultY = 0;
                resultZ = 1;
            }
            else
            {
                resultX = x / squareSum;
                resultY = y / squareSum;
                resultZ = z / squareSum;

                // Components within 1e-8 of 0 or 1 are snapped to those values so that
                // axis-aligned results come out exact; -1 is not snapped.
                if (ZentanorGeoUtil.AreEqual(resultX, 0, 1e-8))
                {
                    resultX = 0;
                }
                if (ZentanorGeoUtil.AreEqual(resultX, 1, 1e-8))
                {
                    resultX = 1;
                }

                if (ZentanorGeoUtil.AreEqual(resultY, 0, 1e-8))
                {
                    resultY = 0;
                }
                if (ZentanorGeoUtil.AreEqual(resultY, 1, 1e-8))
                {
                    resultY = 1;
                }

                if (ZentanorGeoUtil.AreEqual(resultZ, 0, 1e-8))
                {
                    resultZ = 0;
                }
                if (ZentanorGeoUtil.AreEqual(resultZ, 1, 1e-8))
                {
                    resultZ = 1;
                }
            }

            return new ZentanorVector(resultX, resultY, resultZ);
        }

        /// <summary>
        /// 叉乘
        /// </summary>
        /// <param name="other"></param>
        public void Cross(ZentanorVector other)
        {
            // All three results are computed from the old coordinates before any is stored,
            // because writing x first would change resultY and resultZ. Example: (1,0,0) crossed
            // with (0,1,0) gives (0,0,1).
            double resultX = y * other.z - other.y * z;
            double resultY = z * other.x - other.z * x;
            double resultZ = x * other.y - other.x * y;

            x = resultX;
            y = resultY;
            z = resultZ;
        }

        public static ZentanorVector CrossProduct(ZentanorVector v1, ZentanorVector v2)
        {
            // Works on a copy so that v1 keeps its value; the result is v1 × v2.
            ZentanorVector pResult = new ZentanorVector(v1);
            pResult.Cross(v2);
            return pResult;
        }

        /// <summary>
        /// Each axis is compared on its own within Equality, so the allowed region is a box, not a
        /// sphere; a null pt gives false.
        /// </summary>
        public bool AreEqual(ZentanorVector pt, double Equality)
        {
            return pt != null && ZentanorGeoUtil.AreEqual(x, pt.x, Equality) && ZentanorGeoUtil.AreEqual(y, pt.y, Equality) && ZentanorGeoUtil.AreEqual(z, pt.z, Equality);

        }

        /// <summary>
        /// 计算适量对象在XOY平面上的二位距离
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual double FindDistance2(ZentanorVector pt)
        {
            // Ignores z: (0,0,0) and (3,4,100) are 5 apart.
            return Math.Sqrt((x - pt.x) * (x - pt.x) + (y - pt.y) * (y - pt.y));
        }

        /// <summary>
        /// 计算适量对象在XOY平面上的二位距离
        /// </summary>
        /// <param name="fromThis"></param>
        /// <param name="toThis"></param>
        /// <returns></returns>
        public static double FindDistance2(ZentanorVector fromThis, ZentanorVector toThis)
        {
            return Math.Sqrt((fromThis.x - toThis.x) * (fromThis.x - toThis.x) + (fromThis.y - toThis.y) * (fromThis.y - toThis.y));
        }

        public virtual double Distance3D(ZentanorVector other)
        {
            return Math.Sqrt(DistanceSquared(other));
        }

        public static double Distance3D(ZentanorVector fromThis, ZentanorVector toThis)
        {
            return Math.Sqrt(DistanceSquared(fromThis, toThis));
        }

        /// <summary>
        /// Squared length of the difference, without a square root; Distance3D takes its root.
        /// (0,0,0) to (1,2,2) gives 9, so Distance3D gives 3.
        /// </summary>
        public virtual double DistanceSquared(ZentanorVector other)
        {
            double dT1 = other.x - x;
            double dT2 = other.y - y;
            double dT3 = other.z - z;
            return dT1 * dT1 + dT2 * dT2 + dT3 * dT3;
        }

        public static double DistanceSquared(ZentanorVector fromThis, ZentanorVector toThis)
        {
            double dT1 = toThis.x - fromThis.x;
            double dT2 = toThis.y - fromThis.y;
            double dT3 = toThis.z - fromThis.z;
            return dT1 * dT1 + dT2 * dT2 + dT3 * dT3;
        }

        /// <summary>
        /// Each coordinate goes through DoubleExt.Round, which rounds halves to even: (2.5, 3.5,
        /// 1.2) gives (2, 4, 1).
        /// </summary>
        public ZentanorVector Round()
        {
            return new ZentanorVector(x.Round(), y.Round(), z.Round());
        }

        /// <summary>
        /// Copy with only z replaced; this vector is unchanged.
        /// </summary>
        public ZentanorVector NewZ(double dZ)
        {
            return new ZentanorVector(x, y, dZ);
        }

    }
}
