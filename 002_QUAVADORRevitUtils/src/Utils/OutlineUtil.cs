/*
 * Builds a flat, axis-aligned bounding box in the XY plane from a list of points, used by
 * Polygon.Box.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Extends;
using System.Collections.Generic;

namespace QUAVADOR.RevitUtils.Utils
{
    public class OutlineUtil
    {
        /// <summary>
        /// 创建Outline
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static Outline CreateBox(List<XYZ> points)
        {
            var minX = 0.0;
            var minY = 0.0;
            var maxX = 0.0;
            var maxY = 0.0;
            for (var i = 0; i < points.Count; i++)
            {
                var p = points[i];
                // The first point seeds all four bounds, so an empty list leaves them at 0 and
                // yields a box at the origin.
                if (i == 0)
                {
                    minX = p.X;
                    maxX = p.X;
                    minY = p.Y;
                    maxY = p.Y;
                    continue;
                }
                // A point below the current minimum cannot also exceed the maximum, so else-if is
                // enough for each axis.
                if (p.X.IsLess(minX))
                {
                    minX = p.X;
                }
                else if (p.X.IsThan(maxX))
                {
                    maxX = p.X;
                }
                if (p.Y.IsLess(minY))
                {
                    minY = p.Y;
                }
                else if (p.Y.IsThan(maxY))
                {
                    maxY = p.Y;
                }
            }
            //生成包围盒
            var pmin = new XYZ(minX, minY, 0);
            var pmax = new XYZ(maxX, maxY, 0);
            return new Outline(pmin, pmax);
        }
    }
}
