/*
 * Mutable 3D point or vector with the same arithmetic, normalization, cross product and distance
 * members as ZentanorVector, but with tolerant equality. Coordinates live in one nested xyz struct
 * field behind the x, y and z properties. Operators, Normalize, CrossProduct, Round and NewZ
 * return new instances, while Cross and the setters change this one. ==, != and both Equals
 * overloads go through DoubleExt.IsEqual per axis, GetAngle and AreEqual go to ZentanorGeoUtil,
 * and ZentanorXYZComparer orders points by z, then y, then x.
 */
using System;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.DotNetUtils.Geometry
{
    public class ZentanorXYZ
    {
        /// <summary>
        /// Coordinates are stored inline as a value type, so no two instances share storage.
        /// </summary>
        internal struct xyz
        {
            internal double _x;
            internal double _y;
            internal double _z;
        }

        /// <summary>
        /// Internal, which lets code in this assembly reach the raw fields past the properties.
        /// </summary>
        internal ZentanorXYZ.xyz mxyz;

        public ZentanorXYZ()
        {
            this.x = 0;
            this.y = 0;
            this.z = 0;
        }

        /// <summary>
        /// XY-plane point with z set to 0.
        /// </summary>
        public ZentanorXYZ(double X, double Y)
        {
            this.x = X;
            this.y = Y;
            this.z = 0;
        }

        /// <summary>
        /// Copies x and y from pt with a new z; a null pt throws NullReferenceException.
        /// </summary>
        public ZentanorXYZ(ZentanorXYZ pt, double Z)
        {
            this.x = pt.x;
            this.y = pt.y;
            this.z = Z;
        }

        public ZentanorXYZ(double X, double Y, double Z)
        {
            this.x = X;
            this.y = Y;
            this.z = Z;
        }

        public ZentanorXYZ(ZentanorXYZ pt)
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
        /// A fresh instance is built on each read, so changing one with Cross cannot change later
        /// basis values.
        /// </summary>
        public static ZentanorXYZ BasisX { get { return new ZentanorXYZ(1, 0, 0); } }
        public static ZentanorXYZ BasisY { get { return new ZentanorXYZ(0, 1, 0); } }
        public static ZentanorXYZ BasisZ { get { return new ZentanorXYZ(0, 0, 1); } }

        /// <summary>
        /// Passes this point and pt to ZentanorGeoUtil.GetAngle and returns its result unchanged.
        /// </summary>
        public double GetAngle(ZentanorXYZ pt)
        {

            return ZentanorGeoUtil.GetAngle(this, pt);

        }

        public static ZentanorXYZ operator +(ZentanorXYZ p, ZentanorXYZ pt)
        {
            ZentanorXYZ pResult = new ZentanorXYZ();
            pResult.x = p.x + pt.x;
            pResult.y = p.y + pt.y;
            pResult.z = p.z + pt.z;
            return pResult;
        }

        /// <summary>
        /// Dividing by 0 follows IEEE rules and yields infinities or NaN.
        /// </summary>
        public static ZentanorXYZ operator /(ZentanorXYZ p, double value)
        {
            ZentanorXYZ pResult = new ZentanorXYZ();
            pResult.x = p.x / value;
            pResult.y = p.y / value;
            pResult.z = p.z / value;
            return pResult;
        }

        /// <summary>
        /// Tolerance 0 becomes the 0.001 default inside DoubleExt.IsEqual. So (0,0,0) ==
        /// (0.0008,0,0) and (0.0008,0,0) == (0.0016,0,0), yet (0,0,0) != (0.0016,0,0).
        /// </summary>
        public static bool operator ==(ZentanorXYZ a, ZentanorXYZ b)
        {
            if (System.Object.ReferenceEquals(a, b))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            return a.Equals(b, 0);
        }
        public static bool operator !=(ZentanorXYZ obj1, ZentanorXYZ obj2)
        {
            return !(obj1 == obj2);
        }


        /// <summary>
        /// A scalar on either side gives the same result.
        /// </summary>
        public static ZentanorXYZ operator *(double value, ZentanorXYZ p)
        {
            ZentanorXYZ pResult = new ZentanorXYZ();
            pResult.x = p.x * value;
            pResult.y = p.y * value;
            pResult.z = p.z * value;
            return pResult;
        }

        public static ZentanorXYZ operator *(ZentanorXYZ p, double value)
        {
            ZentanorXYZ pResult = new ZentanorXYZ();
            pResult.x = p.x * value;
            pResult.y = p.y * value;
            pResult.z = p.z * value;
            return pResult;
        }

        public static ZentanorXYZ operator -(ZentanorXYZ p, ZentanorXYZ pt)
        {
            ZentanorXYZ pResult = new ZentanorXYZ();
            pResult.x = p.x - pt.x;
            pResult.y = p.y - pt.y;
            pResult.z = p.z - pt.z;
            return pResult;
        }


        public override int GetHashCode()
        {
            // Equality is tolerant and not transitive, so every point must share one hash code.
            return 0;
        }

        /// <summary>
        /// This resolves to Equals(ZentanorXYZ, double) with the default tolerance, so it is tolerant
        /// too. A non-ZentanorXYZ argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            ZentanorXYZ p = obj as ZentanorXYZ;
            return Equals(p);
        }

        /// <summary>
        /// string.Format uses the current culture, so in a culture with a decimal comma (1.5,2,3)
        /// prints as (1,5,2,3).
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0},{1},{2})", x, y, z);
        }

        /// <summary>
        /// Each axis is checked separately within dTol, where 0 means 0.001. So (0.0009, 0.0009,
        /// 0.0009) equals the origin although it lies about 0.00156 away.
        /// </summary>
        public bool Equals(ZentanorXYZ p, double dTol = 0)
        {
            if (p == null)
                return false;

            return Extend.DoubleExt.IsEqual(x, p.x, dTol)
                 && Extend.DoubleExt.IsEqual(y, p.y, dTol)
                 && Extend.DoubleExt.IsEqual(z, p.z, dTol);
        }

        /// <summary>
        /// Returns a new unit vector and leaves this one unchanged. A length that
        /// ZentanorGeoUtil.AreEqual puts within 1e-8 of zero gives (0, 0, 1) instead of dividing by
        /// zero.
        /// </summary>
        public ZentanorXYZ Normalize()
        {
            double resultX = 0;
            double resultY = 0;
            double resultZ = 0;

            // Length is 5 for (3,4,0), which gives (0.6, 0.8, 0).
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

                // Components within 1e-8 of 0 or 1 snap to those exact values; -1 does not snap.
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

            return new ZentanorXYZ(resultX, resultY, resultZ);
        }

        /// <summary>
        /// 叉乘
        /// </summary>
        /// <param name="other"></param>
        public void Cross(ZentanorXYZ other)
        {
            // Results come from the old coordinates before any is stored, because storing x first
            // would change resultY and resultZ: (0,1,0) crossed with (0,0,1) gives (1,0,0).
            double resultX = y * other.z - other.y * z;
            double resultY = z * other.x - other.z * x;
            double resultZ = x * other.y - other.x * y;

            x = resultX;
            y = resultY;
            z = resultZ;
        }

        public static ZentanorXYZ CrossProduct(ZentanorXYZ v1, ZentanorXYZ v2)
        {
            // Copies v1 first so that it stays unchanged; the copy receives v1 × v2.
            ZentanorXYZ pResult = new ZentanorXYZ(v1);
            pResult.Cross(v2);
            return pResult;
        }

        /// <summary>
        /// Uses ZentanorGeoUtil.AreEqual per axis with the given tolerance; a null pt gives false.
        /// </summary>
        public bool AreEqual(ZentanorXYZ pt, double Equality)
        {
            return pt != null && ZentanorGeoUtil.AreEqual(x, pt.x, Equality) && ZentanorGeoUtil.AreEqual(y, pt.y, Equality) && ZentanorGeoUtil.AreEqual(z, pt.z, Equality);

        }

        /// <summary>
        /// 计算适量对象在XOY平面上的二位距离
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual double FindDistance2(ZentanorXYZ pt)
        {
            // Plan distance that ignores z: (0,0,0) and (3,4,100) are 5 apart.
            return Math.Sqrt((x - pt.x) * (x - pt.x) + (y - pt.y) * (y - pt.y));
        }

        /// <summary>
        /// 计算适量对象在XOY平面上的二位距离
        /// </summary>
        /// <param name="fromThis"></param>
        /// <param name="toThis"></param>
        /// <returns></returns>
        public static double FindDistance2(ZentanorXYZ fromThis, ZentanorXYZ toThis)
        {
            return Math.Sqrt((fromThis.x - toThis.x) * (fromThis.x - toThis.x) + (fromThis.y - toThis.y) * (fromThis.y - toThis.y));
        }

        public virtual double Distance3D(ZentanorXYZ other)
        {
            return Math.Sqrt(DistanceSquared(other));
        }

        public static double Distance3D(ZentanorXYZ fromThis, ZentanorXYZ toThis)
        {
            return Math.Sqrt(DistanceSquared(fromThis, toThis));
        }

        /// <summary>
        /// Squared 3D length of the difference, which Distance3D takes the square root of: (1,2,2)
        /// from the origin gives 9, and Distance3D gives 3.
        /// </summary>
        public virtual double DistanceSquared(ZentanorXYZ other)
        {
            double dT1 = other.x - x;
            double dT2 = other.y - y;
            double dT3 = other.z - z;
            return dT1 * dT1 + dT2 * dT2 + dT3 * dT3;
        }

        public static double DistanceSquared(ZentanorXYZ fromThis, ZentanorXYZ toThis)
        {
            double dT1 = toThis.x - fromThis.x;
            double dT2 = toThis.y - fromThis.y;
            double dT3 = toThis.z - fromThis.z;
            return dT1 * dT1 + dT2 * dT2 + dT3 * dT3;
        }

        /// <summary>
        /// DoubleExt.Round rounds halves to even on each axis: (2.5, 3.5, 1.2) gives (2, 4, 1).
        /// </summary>
        public ZentanorXYZ Round()
        {
            return new ZentanorXYZ(x.Round(), y.Round(), z.Round());
        }

        /// <summary>
        /// New point with z replaced and x and y kept; this one is not modified.
        /// </summary>
        public ZentanorXYZ NewZ(double dZ)
        {
            return new ZentanorXYZ(x, y, dZ);
        }
    }
}
