/*
 * Provides two vector helpers for the separating axis test: a parallel check, and the projection
 * of a point set onto an axis as an AxisRange.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Extends;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Utils
{
    public class VectorUtil
    {
        /// <summary>
        ///计算向量是否平行
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        public static bool IsParallel(XYZ vector1, XYZ vector2)
        {
            // A cross product of near-zero length means parallel, which includes opposite
            // directions and any zero vector.
            var res = vector1.CrossProduct(vector2);
            return res.GetLength().IsZero();
        }

        /// <summary>
        /// 计算点集合在指定向量上的投影范围
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public static AxisRange CalcProjectRange(XYZ vector, List<XYZ> points)
        {
            if (points == null || !points.Any())
            {
                throw new ArgumentException(string.Format("{0}必须包含点", nameof(points)));
            }
            if (vector.GetLength().IsZero())
            {
                throw new ArgumentException(string.Format("{0}基准向量不能为零向量", nameof(vector)));
            }
            // A unit axis makes each dot product the signed length along it, so both polygons'
            // ranges use the same scale.
            if (!(vector.GetLength().IsEqual(1)))
            {
                vector = vector.Normalize();
            }
            // min and max start at the extremes so the first point sets both. Example: axis
            // (2,0,0) becomes (1,0,0), and points (1,5,0), (4,0,0) and (-2,3,0) give the range -2
            // to 4.
            var min = double.MaxValue;
            var max = double.MinValue;
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                // Subtracting the origin turns the point into a vector with the same coordinates.
                var p = point - XYZ.Zero;
                var res = p.DotProduct(vector);
                if (res.IsLess(min))
                {
                    min = res;
                }
                if (res.IsThan(max))
                {
                    max = res;
                }
            }
            return new AxisRange(min, max);
        }
    }
}
