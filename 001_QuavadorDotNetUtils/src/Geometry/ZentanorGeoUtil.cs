/*
 * Provides stateless vector and angle helpers over ZentanorXYZ points and ZentanorTransform
 * frames. Parsing and formatting turn "x,y,z" text into points and back, and the arithmetic
 * helpers (dot, cross, length, add, subtract, scale) feed the direction tests and distance
 * functions. VectorRotate builds a z-axis rotation transform and hands it to TransformVector,
 * which calls TransformPoint twice. GetXyz and GetArcInfo build on that rotation. GetArcInfo turns
 * a chord plus bulge into a centre, a radius and a counter-clockwise angle range, using
 * GetDeltaAngle, whose results lie in [0, 2π).
 */
using QUAVADOR.DotNetUtils.Extend;
using System;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Geometry
{
    /// <summary>
    /// 位置相关数学计算 
    /// </summary>
    public static  class ZentanorGeoUtil
    {
        /// <summary>
        /// Writes the three coordinates as "x,y,z" with no brackets, the shape both StringToXYZ
        /// overloads split on commas.
        /// </summary>
        public static string XYZToString(ZentanorXYZ xyz)
        {
            return string.Format("{0},{1},{2}", 
                xyz.x, 
                xyz.y, 
                xyz.z);
        }
        /// <summary>
        /// Strips leading '(' and trailing ')', then leading '[' and trailing ']', splits on commas
        /// and parses the first three parts; e.g. "(1,2,3)" becomes "1,2,3" and yields (1,2,3).
        /// Fewer than three parts throws on the index, further parts are ignored, and Double.Parse
        /// throws on any part that is not a number.
        /// </summary>
        public static ZentanorXYZ StringToXYZ(string strPtStr)
        {
            strPtStr = strPtStr.TrimStart('(');
            strPtStr = strPtStr.TrimEnd(')');
            strPtStr = strPtStr.TrimStart('[');
            strPtStr = strPtStr.TrimEnd(']');
            string[] list_ = strPtStr.Split(',');
            return new ZentanorXYZ(
                Double.Parse(list_[0]), 
                Double.Parse(list_[1]), 
                Double.Parse(list_[2]));
        }

        /// <summary>
        /// 坐标转换
        /// </summary>
        /// <param name="strPtStr"></param>
        /// <param name="dZ"></param>
        /// <returns></returns>
        public static ZentanorXYZ StringToXYZ(string strPtStr, double dZ)
        {
            // Same trimming as the three-value overload, but only the first two parts are parsed
            // and z comes from dZ, so "[4,5]" with dZ = 7 gives (4,5,7).
            strPtStr = strPtStr.TrimStart('(');
            strPtStr = strPtStr.TrimEnd(')');
            strPtStr = strPtStr.TrimStart('[');
            strPtStr = strPtStr.TrimEnd(']');
            string[] list_ = strPtStr.Split(',');
            return new ZentanorXYZ(Double.Parse(list_[0]), Double.Parse(list_[1]), dZ);
        }

        /// <summary>
        /// Strict comparison: the gap must be below eq, so AreEqual(1, 1.5, 0.5) is false and an eq
        /// of 0 never matches.
        /// </summary>
        public static bool AreEqual(double val1, double val2, double eq)
        {
            return Math.Abs(val1 - val2) < eq;
        }

        /// <summary>
        /// 根据变换矩阵获取变换后的坐标
        /// </summary>
        /// <param name="point">原始位置</param>
        /// <param name="transform">偏移矩阵</param>
        /// <returns></returns>
        public static ZentanorXYZ TransformPoint(ZentanorXYZ point, ZentanorTransform transform)
        {
            double initx = point.x;
            double inity = point.y;
            double initz = point.z;
            ZentanorXYZ bx = transform.get_Basis(0);
            ZentanorXYZ by = transform.get_Basis(1);
            ZentanorXYZ bz = transform.get_Basis(2);

            ZentanorXYZ org = transform.Origin;;
            // Each basis acts as a column, so the result is x·BasisX + y·BasisY + z·BasisZ +
            // Origin. With identity bases and origin (1,2,3), the point (1,0,0) maps to (2,2,3).
            double x = initx * bx.x + inity * by.x + initz * bz.x + org.x;

            double y = initx * bx.y + inity * by.y + initz * bz.y + org.y;
            double z = initx * bx.z + inity * by.z + initz * bz.z + org.z;
            return new ZentanorXYZ(x, y, z);
        }

        /// <summary>
        /// 两数值是否大致相等
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static bool IsEqual(double d1, double d2)
        {
            // Delegates to DoubleExt.IsEqual, passing 0d as the third argument; the other IsEqual
            // overloads, the two direction tests and ListContainsXyz all reach this call.
            return DoubleExt.IsEqual(d1, d2, 0d);
        }
     
        public static bool IsEqual(double d1, double d2, double d3)
        {
            // True only when d1 matches both d2 and d3, so (2,2,3) gives false; d2 and d3 are
            // never compared with each other.
            return IsEqual(d1, d2) && IsEqual(d1, d3);
        }
        public static bool IsEqual(ZentanorXYZ first, ZentanorXYZ second)
        {
            // Starts true and ANDs each axis, so once one axis differs the && short-circuits and
            // the later axes are not compared.
            bool c = true;
            c = c && IsEqual(first.x, second.x);
            c = c && IsEqual(first.y, second.y);
            c = c && IsEqual(first.z, second.z);
            return c;
        }

        /// <summary>
        /// 点乘
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static double DotMatrix(ZentanorXYZ p1, ZentanorXYZ p2)
        {
            double p1x = p1.x;
            double p1y = p1.y;
            double p1z = p1.z;

            double p2x = p2.x;
            double p2y = p2.y;
            double p2z = p2.z;
            // Plain dot product; for unit vectors it is the cosine of the angle between them,
            // which the two direction tests rely on.
            return p1x * p2x + p1y * p2y + p1z * p2z;
        }

        /// <summary>
        /// 两向量是否同方向
        /// </summary>
        /// <param name="firstVec"></param>
        /// <param name="secondVec"></param>
        /// <returns></returns>
        public static bool IsSameDirection(ZentanorXYZ firstVec, ZentanorXYZ secondVec)
        {
            // Normalises both inputs so the dot product depends only on direction: (2,0,0) and
            // (5,0,0) give 1 and count as the same direction. A zero-length input yields NaN
            // components from UnitVector.
            ZentanorXYZ firstUnit = UnitVector(firstVec);
            ZentanorXYZ secondUnit = UnitVector(secondVec);

            double d = DotMatrix(firstUnit, secondUnit);
            return IsEqual(d, 1);
        }

        /// <summary>
        /// 两向量是否反方向
        /// </summary>
        /// <param name="firstVec"></param>
        /// <param name="secondVec"></param>
        /// <returns></returns>
        public static bool IsOppositeDirection(ZentanorXYZ firstVec, ZentanorXYZ secondVec)
        {
            ZentanorXYZ firstUnit = UnitVector(firstVec);
            ZentanorXYZ secondUnit = UnitVector(secondVec);
            // Same as IsSameDirection but expects a cosine of -1, e.g. (1,0,0) against (-3,0,0).
            double d = DotMatrix(firstUnit, secondUnit);
            return IsEqual(d, -1);
        }

        /// <summary>
        /// 叉乘
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static ZentanorXYZ CrossMatrix(ZentanorXYZ p1, ZentanorXYZ p2)
        {
            // Computes p1 × p2 in the usual right-handed order: (1,0,0) × (0,1,0) gives (0,0,1),
            // and swapping the arguments flips the sign.
            double x = p2.z * p1.y - p2.y * p1.z;

            double y = p2.x * p1.z - p2.z * p1.x;

            double z = p2.y * p1.x - p2.x * p1.y;

            return new ZentanorXYZ(x, y, z);    
        }

        /// <summary>
        /// 得到向量单位向量(和原向量同方向)
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static ZentanorXYZ UnitVector(ZentanorXYZ vector)
        {
            // Divides each component by the length from GetLength, e.g. (3,4,0) has length 5 and
            // becomes (0.6,0.8,0); a zero vector divides 0 by 0 and gives NaN.
            double dLength =  GetLength(vector);
            double x = vector.x / dLength;
            double y = vector.y / dLength;
            double z = vector.z / dLength;
            return new ZentanorXYZ(x, y, z);
        }

        public static  double GetLength(ZentanorXYZ vector)
        {
            double x = vector.x;
            double y = vector.y;
            double z = vector.z;

            // Euclidean length over all three axes, unlike FindDistance2, which ignores z.
            return Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>
        /// 减
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static ZentanorXYZ SubXYZ(ZentanorXYZ p1, ZentanorXYZ p2)
        {
            // Component-wise p1 − p2, the vector pointing from p2 to p1.
            double x = p1.x - p2.x;
            double y = p1.y - p2.y;
            double z = p1.z - p2.z;
            return new ZentanorXYZ(x, y, z);
        }

        /// <summary>
        /// 加
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static ZentanorXYZ AddXYZ(ZentanorXYZ p1, ZentanorXYZ p2)
        {
            double x = p1.x + p2.x;
            double y = p1.y + p2.y;
            double z = p1.z + p2.z;
            return new ZentanorXYZ(x, y, z);
        }

        /// <summary>
        /// 数乘
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="rate"></param>
        /// <returns></returns>
        public static ZentanorXYZ MultiplyVector(ZentanorXYZ vector, double rate)
        {
            double x = vector.x * rate;
            double y = vector.y * rate;
            double z = vector.z * rate;
            return new ZentanorXYZ(x, y, z);
		}


        /// <summary>
        /// 获得某点的角度
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static double GetAngle(ZentanorXYZ pt)
        {
            // Math.Atan2 takes y first and returns a value in (−π, π], so (0,−1) gives −π/2;
            // unlike the two-point overload, this result is not passed through FixAngle.
            return Math.Atan2(pt.y, pt.x);
        }

        /// <summary>
        /// 获得扫掠的角度
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static double GetAngle(ZentanorXYZ p1, ZentanorXYZ p2)
        {
            // Points closer than 1e-8 by FindDistance2 return 0 instead of a direction.
            if (AreEqual(p1.FindDistance2(p2), 0, 1E-08))
            {
                return 0;
            }
            // Otherwise the heading from p1 to p2 is mapped into [0, 2π]: from (0,0) to (0,−1),
            // Atan2 gives −π/2 and FixAngle turns it into about 4.71 (3π/2).
            return FixAngle(Math.Atan2(p2.y - p1.y, p2.x - p1.x));
        }

        /// <summary>
        /// 修正角度为[0,2π]
        /// </summary>
        /// <param name="inangle"></param>
        /// <returns></returns>
        public static double FixAngle(double inangle)
        {

            // The literals are 2π, π/2, π and 3π/2 rounded to 13 decimals; TOL is the snapping
            // window used for all of them.
            double TOL = 0.000001;
            // An input already within TOL of 2π is returned as 2π before the modulo, which would
            // otherwise reduce it to about 0.
            if (AreEqual(inangle , 6.2831853071796, TOL))
            {
                return 6.2831853071796;
            }

            // C# % keeps the sign of the dividend, so a negative input stays negative here and is
            // lifted by the check below: −π/2 becomes about 3π/2.
            var rtnangle = inangle % 6.2831853071796;
            if (rtnangle > 6.2831853071796 + TOL)
            {
                rtnangle = rtnangle - 6.2831853071796;
            }
            // Only values below −TOL are shifted; −1e-7 stays as it is and is then snapped to 0
            // below.
            if (rtnangle + TOL < 0)
            {
                rtnangle = rtnangle + 6.2831853071796;
            }

            // Results within TOL of 0, π/2, π, 3π/2 or 2π are replaced by those literals, so
            // nearby inputs all collapse to the same value.
            if (AreEqual(rtnangle, 0, TOL))
            {
                return 0;
            }
            if (AreEqual(rtnangle, 1.5707963267948, TOL))
            {
                return 1.5707963267948;
            }
            if (AreEqual(rtnangle, 3.1415926535898, TOL))
            {
                return 3.1415926535898;
            }
            if (AreEqual(rtnangle, 4.7123889803844, TOL))
            {
                return 4.7123889803844;
            }
            if (AreEqual(rtnangle, 6.2831853071796, TOL))
            {
                return 6.2831853071796;
            }
            return rtnangle;
        }

        /// <summary>
        /// 三维亚奈点 缩成 二维亚奈点
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static ZentanorXYZ XYZ3DTo2D(ZentanorXYZ xyz)
        {
            // Keeps x and y and builds the point through the two-argument constructor, so z takes
            // whatever that constructor assigns.
            return new ZentanorXYZ(xyz.x, xyz.y);
        }

        /// <summary>
        /// 二维亚奈点 扩成 三维亚奈点
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static ZentanorXYZ XYZ2DTo3D(ZentanorXYZ xyz, double z = 0.0)
        {
            return new ZentanorXYZ(xyz.x, xyz.y, z);
        }

        /// <summary>
        /// 得到两坐标距离
        /// </summary>
        public static double FindDistance(ZentanorXYZ first, ZentanorXYZ second)
        {
            // Full 3D distance: (0,0,5) to (3,4,0) is √50 here but 5 in FindDistance2.
            var dx = first.x - second.x;
            var dy = first.y - second.y;
            var dz = first.z - second.z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// 得到两坐标在平面坐标中的距离
        /// </summary>
        public static double FindDistance2(ZentanorXYZ first, ZentanorXYZ second)
        {
            // Planar distance; z differences are ignored.
            var dx = first.x - second.x;
            var dy = first.y - second.y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// 求指定角度，与某线段同角度，指定长度的终点坐标
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="vecM"></param>
        /// <param name="dAngle"></param>
        /// <returns></returns>
        public static ZentanorXYZ GetXyz(ZentanorXYZ pt, ZentanorXYZ vecM, Double dAngle)
        {
            // VectorRotate returns a unit vector, so the end point lies one unit from pt whatever
            // the length of vecM: pt (1,1,0), vecM (2,0,0) and π/2 give (1,2,0).
            ZentanorXYZ vecMR = VectorRotate(vecM, dAngle, pt);
            return pt + vecMR;
        }

        /// <summary>
        /// Derives the circle of an arc from its chord and bulge, where the bulge times half the
        /// chord is the sagitta. A positive bulge turns the centre offset counter-clockwise from
        /// the chord, and a negative bulge turns it clockwise. For a negative bulge the start and
        /// end points swap roles, so the returned range always runs counter-clockwise from
        /// dStartAngle up to dEndAngle.
        /// </summary>
        public static  void GetArcInfo(ZentanorXYZ ptS, ZentanorXYZ ptE, Double dBulge, out ZentanorXYZ ptCenter, out Double dRadius, out Double dStartAngle, out Double dEndAngle)
        {
            dStartAngle = 0;
            dEndAngle = 0;
            double a = FindDistance2(ptS, ptE) / 2;
            double dH = Math.Abs(dBulge) * a;
            // Chord-sagitta relation R = (a² + h²) / (2h). Example: ptS (0,0), ptE (2,0) and bulge
            // 1 give a = 1, dH = 1 and dRadius = 1. A zero bulge makes dH 0, and the division
            // gives an infinite or NaN radius.
            dRadius = (a * a + dH * dH) / (dH * 2);
            ZentanorXYZ vec = (ptE - ptS) / 2;
            ptCenter = ptS + vec;
            vec = vec.Normalize();
            if (dBulge > 0)
                vec = VectorRotate(vec, Math.PI / 2, ptCenter);
            else
                vec = VectorRotate(vec, -(Math.PI / 2), ptCenter);
            // The centre moves from the chord midpoint by R − h along the rotated direction; in
            // the example R − h is 0, so the centre stays at (1,0).
            ptCenter = ptCenter + vec * (dRadius - a * Math.Abs(dBulge));
            vec = ptS - ptCenter;
            // Example continued: the start vector (−1,0) gives π and the end vector (1,0) gives 0.
            if (dBulge < 0)
            {
                vec = ptE - ptCenter;
            }
            dStartAngle = GetDeltaAngle(vec);
            vec = ptE - ptCenter;
            if (dBulge < 0)
            {
                vec = ptS - ptCenter;
            }
            dEndAngle = GetDeltaAngle(vec);

            //起点终点角度调节；
            if (dStartAngle > dEndAngle)
            {
                // Keeps dEndAngle ≥ dStartAngle when the arc crosses angle 0: the example's 0
                // becomes 2π, giving the range π to 2π through (1,−1).
                dEndAngle += 2 * Math.PI;
            }
        }
        /// <summary>
        /// （物理层，物理角度）
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static Double GetDeltaAngle(ZentanorXYZ vec)
        {
            double rtnAngle = 0;
            
            // Axis-aligned vectors are handled without division. x = 0 gives π/2 when y > 0 and
            // 3π/2 otherwise, so the zero vector also yields 3π/2; y = 0 gives 0 or π by the sign
            // of x.
            if (vec.x == 0 || vec.y == 0)
            {
                if (vec.x == 0)
                {
                    if (vec.y > 0)
                    {
                        rtnAngle = Math.PI / 2;
                    }
                    else
                    {
                        rtnAngle = Math.PI * 3 / 2;
                    }
                }
                else
                {
                    if (vec.x > 0)
                    {
                        rtnAngle = 0;
                    }
                    else
                    {
                        rtnAngle = Math.PI;
                    }
                }
            }
            else
            {
                // Off the axes, atan(|y/x|) is the reference angle, reflected per quadrant so the
                // result lies in [0, 2π): (−1,−1) gives π/4 and then π + π/4 = 5π/4.
                rtnAngle = Math.Atan(vec.y / vec.x);
                rtnAngle = Math.Abs(rtnAngle);
                if (vec.x > 0)
                {
                    if (vec.y > 0)
                    {
                        rtnAngle = Math.Abs(rtnAngle);
                    }
                    else
                    {
                        rtnAngle = Math.PI * 2 - rtnAngle;
                    }
                }
                else
                {
                    if (vec.y > 0)
                    {
                        rtnAngle = Math.PI - rtnAngle;
                    }
                    else
                    {
                        rtnAngle = Math.PI + rtnAngle;
                    }
                }
            }
            return rtnAngle;
        }


        /// <summary>
        /// Builds a rotation about z with pt as origin, but TransformVector subtracts the
        /// transformed origin and normalises, so pt cancels out and the result is a unit vector
        /// turned counter-clockwise by dAngle.
        /// </summary>
        public static ZentanorXYZ VectorRotate(ZentanorXYZ vec, Double dAngle, ZentanorXYZ pt)
        {
            ZentanorTransform tran = new ZentanorTransform();
            tran.Origin = pt;
            // These columns turn a vector by dAngle; (1,0,0) with π/2 ends as (0,1,0).
            ZentanorXYZ v1 = new ZentanorXYZ(Math.Cos(dAngle), Math.Sin(dAngle), 0);
            ZentanorXYZ v2 = new ZentanorXYZ(-Math.Sin(dAngle), Math.Cos(dAngle), 0);
            ZentanorXYZ v3 = new ZentanorXYZ(0, 0, 1);

            tran.set_Basis(0, v1);
            tran.set_Basis(1, v2);
            tran.set_Basis(2, v3);
            
            return TransformVector(vec, tran);
        }


        /// <summary>
        /// Leaves the bases at their identity defaults, so TransformPoint adds vec to a point while
        /// TransformVector cancels the shift.
        /// </summary>
        public static ZentanorTransform GetTranslation(ZentanorXYZ vec)
        {
            ZentanorTransform tran = new ZentanorTransform();
            tran.Origin = vec;

            return tran;
        }


        public static ZentanorXYZ TransformVector(ZentanorXYZ v, ZentanorTransform transform)
        {
            // Subtracts the transformed origin from the transformed point, so the translation
            // cancels, and the result is always normalised.
            ZentanorXYZ v0 = TransformPoint(new ZentanorXYZ(), transform);
            // With a GetTranslation transform the output is just v normalised: (3,0,0) gives
            // (1,0,0).
            ZentanorXYZ v1 = TransformPoint(v, transform);
            return (ZentanorGeoUtil.SubXYZ(v1, v0)).Normalize();

        }

        /// <summary>
        /// 四圆弧形元素的四个点位
        /// </summary>
        /// <param name="pStart"></param>
        /// <param name="pEnd"></param>
        /// <param name="pCenter"></param>
        /// <param name="dWidth"></param>
        /// <returns></returns>
        public static List<ZentanorXYZ> ArcElementEdges(ZentanorXYZ pStart, ZentanorXYZ pEnd, ZentanorXYZ pCenter, Double dWidth)
        {
            // Each end point is pushed half the width away from and toward the centre along its
            // radius, in the order start outer, end outer, start inner, end inner. With centre
            // (0,0), start (10,0) and width 2, the first entry is (11,0) and the third is (9,0).
            List<ZentanorXYZ> listPt = new List<ZentanorXYZ>();
            //宽度的半径
            Double dwRadius = dWidth / 2;
            ZentanorXYZ pS2C = ZentanorGeoUtil.SubXYZ(pStart, pCenter);
            ZentanorXYZ pE2C = ZentanorGeoUtil.SubXYZ(pEnd, pCenter);
            listPt.Add(pStart + pS2C.Normalize() * dwRadius);
            listPt.Add(pEnd + pE2C.Normalize() * dwRadius);
            listPt.Add(pStart - pS2C.Normalize() * dwRadius);
            listPt.Add(pEnd - pE2C.Normalize() * dwRadius);
            return listPt;

        }

        public static Double RadianToAngle(Double dRadian)
        {
            // Radians to degrees: π gives 180.
            return dRadian * 180 / Math.PI;
        }

        public static bool ListContainsXyz(List<ZentanorXYZ> listPt,ZentanorXYZ ptAdd)
        {
            // Linear scan using the component-wise IsEqual: it stops at the first match, returns
            // false for an empty list, and a null list throws when foreach starts.
            bool bInlist = false;
            foreach (ZentanorXYZ ptInList in listPt)
            {
                if (ZentanorGeoUtil.IsEqual(ptInList, ptAdd))
                {
                    bInlist = true;
                    break;
                }
            }
            return bInlist;
        }
    }
}
