/*
 * Represents an interval on a projection axis and classifies how two intervals overlap, as used by
 * the separating axis test in PolygonUtil.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Utils
{
    /// <summary>
    /// 指定轴上的范围
    /// </summary>
    public class AxisRange
    {
        public AxisRange(double min, double max)
        {
            this.Min = min;
            this.Max = max;
        }

        public double Max { get; private set; }

        public double Min { get; private set; }

        /// <summary>
        /// 判断范围的相交性
        /// </summary>
        /// <param name="range"></param>
        /// <returns>1 表示相交 -1表示相离 0 表示相切</returns>
        public int IntersectionTest(AxisRange range)
        {
            // Compares the total span of all four ends with the sum of both lengths. For [0,2] and
            // [2,5], the span is 5 = 2+3, so they touch (0). For [0,2] and [3,5], 5 > 4, so they
            // are apart (-1). For [0,3] and [2,5], 5 < 6, so they overlap (1). Abs and sorting
            // make the result independent of whether Min is below Max.
            var len1 = Math.Abs(this.Max - this.Min);
            var len2 = Math.Abs(range.Max - range.Min);
            var numList = new List<double>() { Max, Min, range.Max, range.Min };
            numList.Sort();
            var lenAll = Math.Abs(numList[numList.Count - 1] - numList[0]);
            var lenSum = len1 + len2;
            if (lenAll.IsEqual(lenSum))
            {
                return 0;
            }
            else if (lenAll.IsThan(lenSum))
            {
                return -1;
            }
            return 1;
        }
    }
}
