/*
 * Tolerant comparisons of doubles, plus arc, angle, rounding, unit and percentage helpers.
 * IsEqual, IsLess and IsThan swap a tolerance of 0 for Precision. The composite checks (IsLessEq,
 * IsBetween, NearValue, IsZero, IsQuadrantAngle and the percentage methods) are built on them, so
 * they share that default band unless they are given a tolerance.
 */
using System;
using System.Linq;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class DoubleExt
    {
        /// <summary>
        /// Default band of 0.001, used wherever a caller passes tolerance 0; a negative tolerance
        /// is kept as given.
        /// </summary>
        private const double Precision = 0.001;
        /// <summary>
        /// Rest of the circle: radius 1 and arcLength π/2 give 2π - π/2 = 3π/2; an arc longer than
        /// the circumference gives a negative value.
        /// </summary>
        public static double GetAnotherArcLength(this double arcLength, double radius)
        {
            return 2 * Math.PI * radius - (arcLength);
        }

        public static double GetAngle(this double arcLength, double radius)
        {
            // Degrees subtended by the arc: arcLength π on radius 2 gives π / (2π/180) = 90.
            return arcLength / (Math.PI * radius / 180);
        }

        public static double GetRadian(this double arcLength, double radius)
        {
            return GetAngle(arcLength, radius).ToRadian();
        }

        public static double ToAngle(this double v)
        {
            return v * (180 / Math.PI);
        }

        public static double ToRadian(this double v)
        {
            return v * (Math.PI / 180);
        }

        /// <summary>
        /// Inclusive band: with the default 0.001, 1.0005 equals 1 and 1.002 does not.
        /// </summary>
        public static bool IsEqual(this double d1, double d2, double tolerance = 0)
        {
            if (tolerance == 0)
            {
                tolerance = Precision;
            }
            double result = Math.Abs(d1 - d2);
            return result <= tolerance;
        }

        /// <summary>
        /// True only when d1 is below d2 by more than the tolerance: 1.0 vs 1.002 is true, and 1.0
        /// vs 1.0005 is false.
        /// </summary>
        public static bool IsLess(this double d1, double d2, double tolerance = 0)
        {
            if (tolerance == 0)
            {
                tolerance = Precision;
            }
            double result = d2 - d1;
            return result > tolerance;
        }

        /// <summary>
        /// Amounts to d1 &lt;= d2 + tolerance, since the two tests cover everything below d2 plus
        /// the equal band around it.
        /// </summary>
        public static bool IsLessEq(this double d1, double d2, double tolerance = 0)
        {
            return d1.IsLess(d2, tolerance) || d1.IsEqual(d2, tolerance);
        }

        public static bool IsThan(this double d1, double d2, double tolerance = 0)
        {
            if (tolerance == 0)
            {
                tolerance = Precision;
            }
            double result = d1 - d2;
            return result > tolerance;
        }

        /// <summary>
        /// 大于等于
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsThanEq(this double d1, double d2, double tolerance = 0.01)
        {
            // Always measured against Precision: 1.0 vs 1.0009 is true, and 1.0 vs 1.002 is false.
            double result = d1 - d2;
            return result > Precision || Math.Abs(result) < Precision;
        }

        /// <summary>
        /// Endpoints match within 0.1 before the range test, so 5.05 lies between 0 and 5; d1 and
        /// d2 may come in either order.
        /// </summary>
        public static bool IsBetween(this double d, double d1, double d2)
        {
            // 在端点在
            if (d.IsEqual(d1, 0.1) || d.IsEqual(d2, 0.1))
            {
                return true;
            }

            var i = Math.Min(d1, d2);
            var j = Math.Max(d1, d2);
            // 区间在取等号
            if (d.IsThanEq(i, 0.01) && d.IsLessEq(j))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ties within 0.001 favour d1: d = 5 with d1 = 4 and d2 = 6 returns 4.
        /// </summary>
        public static double NearValue(this double d, double d1, double d2)
        {
            var abs1 = Math.Abs(d - d1);
            var abs2 = Math.Abs(d - d2);

            if (abs1.IsLessEq(abs2))
            {
                return d1;
            }
            return d2;
        }

        public static double FindDistance(double p1X, double p1Y, double p2X, double p2Y)
        {
            return Math.Sqrt((p1X - p2X) * (p1X - p2X) + (p1Y - p2Y) * (p1Y - p2Y));
        }

        public static double FindDistance(double p1X, double p1Y, double p1Z, double p2X, double p2Y, double p2Z)
        {
            return Math.Sqrt((p1X - p2X) * (p1X - p2X) + (p1Y - p2Y) * (p1Y - p2Y) + (p1Z - p2Z) * (p1Z - p2Z));
        }

        /// <summary>
        /// Math.Round without a MidpointRounding argument rounds halves to even, so 2.5 gives 2 and
        /// 3.5 gives 4.
        /// </summary>
        public static double Round(this double value)
        {
            return Math.Round(value);
        }
        public static double Round(this double value, int digits)
        {
            return Math.Round(value, digits);
        }

        /// <summary>
        /// Ceiling comes before the cast: 2.1 gives 3 and -2.1 gives -2.
        /// </summary>
        public static int RoundUp(this double value)
        {
            return (int)(Math.Ceiling(value));
        }

        public static int RoundDown(this double value)
        {
            // The cast truncates toward zero, so -2.7 gives -2, not -3.
            return (int)(value);
        }

        public static double MmToM(this double value)
        {
            return value / 1000;
        }

        public static double MToMm(this double value)
        {
            return value * 1000;
        }

        public static bool IsZero(this double value, double tolerance = 0)
        {
            return value.IsEqual(0, tolerance);
        }

        /// <summary>
        /// 检查是否为象限角
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsQuadrantAngle(this double value)
        {
            // Radians are turned into whole degrees and checked for a multiple of 90: π gives 180
            // % 90 = 0 and true, while 0.5 gives 29 and false.
            double quadrant = (Math.PI / 2.0).ToAngle().Round();
            double k = value.ToAngle().Round() % quadrant;
            return k.IsEqual(0);
        }

        /// <summary>
        /// 相减求百分比
        /// </summary>
        /// <param name="dValue1"></param>
        /// <param name="dValue2"></param>
        /// <returns></returns>
        public static double SubtractPercent(this double dValue1, double dValue2)
        {
            // Difference over the larger value, to three decimals: 80 and 100 give 0.2. A larger
            // value within 0.001 of zero gives 0 instead of dividing.
            var bigOneValue = Math.Max(dValue1, dValue2);
            if (bigOneValue.IsEqual(0))
            {
                return 0;
            }
            return Math.Round(Math.Abs(dValue1 - dValue2) / bigOneValue, 3);
        }

        /// <summary>
        /// 除法求百分比
        /// </summary>
        /// <param name="dFactValue1"></param>
        /// <param name="dCountValue2"></param>
        /// <returns></returns>
        public static double OverflowPercent(this double dFactValue1, double dCountValue2)
        {
            // Signed excess relative to dCountValue2: 120 against 100 gives 0.2, and 80 against
            // 100 gives -0.2; a count near zero gives 0.
            if (dCountValue2.IsEqual(0))
            {
                return 0;
            }
            return (dFactValue1 - dCountValue2) / dCountValue2;
        }

        public static double Square(this double value)
        {
            return value * value;
        }
    }
}
