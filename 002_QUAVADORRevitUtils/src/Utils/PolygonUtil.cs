/*
 * Splits simple polygons into convex pieces and tests overlap between polygons and between regions
 * with holes. SplitToConvexPolygons repeatedly cuts a polygon in two at a concave stretch until
 * every piece is left whole, and Polygon caches these pieces. IsIntersection first rejects by
 * bounding boxes, then runs the separating axis test IsConvexIntersection on each pair of pieces.
 * The Annular overloads build on that: two regions count as overlapping only when their outer
 * polygons overlap and neither outer polygon lies inside a hole of the other.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Extends;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Utils
{
    /// <summary>
    /// 多边形工具，存在U型不支持分离
    /// </summary>
    public class PolygonUtil
    {
        #region 多边形拆分

        /// <summary>
        /// 拆分多边形至凸多边形集合
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static List<Polygon> SplitToConvexPolygons(Polygon polygon)
        {
            // Works as a queue. toSplitPolygons grows while it is iterated by index, every piece
            // that SplitPolygons cuts further is appended to be processed later, and pieces
            // returned alone are final.
            var convexList = new List<Polygon>();
            var toSplitPolygons = new List<Polygon>() { polygon };
            for (var i = 0; i < toSplitPolygons.Count; i++)
            {
                var spList = SplitPolygons(toSplitPolygons[i]);
                if (spList.Count == 1)
                {
                    convexList.AddRange(spList);
                }
                else
                {
                    toSplitPolygons.AddRange(spList);
                }

            }
            return convexList;
        }

        /// <summary>
        /// 拆分多边形，转换为两个多边形
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        private static List<Polygon> SplitPolygons(Polygon polygon)
        {
            // Triangles are returned unchanged.
            if (polygon.Points.Count == 3)
            {
                return new List<Polygon>() { polygon };
            }
            var points = polygon.Points;
            // Finds the vertex with the smallest Y; with a tie the earliest one wins, because
            // IsLess is strict.
            var lowestPoint = points[0];
            var minIndex = 0;
            for (var i = 1; i < points.Count; i++)
            {
                var p = points[i];
                if (p.Y.IsLess(lowestPoint.Y))
                {
                    lowestPoint = p;
                    minIndex = i;
                }
            }
            var count = points.Count;

            //移动后，数组的第一个点为Y最小的点
            var newPointList = new List<XYZ>();
            // Rotates the vertex order to start at that vertex; with 5 points and minIndex 3, the
            // order becomes 3, 4, 0, 1, 2.
            for (var i = 0; i < count; i++)
            {
                var index = (minIndex + i) % count;
                newPointList.Add(points[index]);
            }
            for (var i = 0; i < count - 1; i++)
            {
                var p1 = newPointList[i];
                var p2 = newPointList[i + 1];
                var vector1 = p2 - p1;
                var crossFlag = false;
                var breakTmp = -1;
                var breakInd = -1;
                // For the edge from i to i+1, looks at the vertices after p2 in order. A negative
                // Z of vector1 crossed with point - p2 means that vertex lies to the right of the
                // directed edge.
                for (var j = 0; j < count - 2; j++)
                {
                    var index = (i + 2 + j) % count;
                    var point = newPointList[index];
                    var vector2 = point - p2;
                    //有负边，即存在凹点
                    if (!crossFlag && vector1.CrossProduct(vector2).Z.IsLess(0))
                    {
                        crossFlag = true;
                        // breakTmp is the vertex just before the first right-side vertex, wrapping
                        // from -1 to the last index.
                        breakTmp = index - 1;
                        if (breakTmp < 0)
                        {
                            breakTmp = count - 1;
                        }
                    }
                    //判断对边是否也存在负边
                    else if (crossFlag && vector1.CrossProduct(vector2).Z.IsThanEq(0, 0.01))
                    {
                        // The first later vertex that is back on the left of the edge, or on it
                        // within 0.01, ends the stretch.
                        breakInd = index;
                        break;
                    }
                }
                //结果多边形大于3个点 判断第i,i+1边是否与第breakInd边相切
                if (crossFlag)
                {
                    var first = new List<XYZ>();
                    var second = new List<XYZ>();
                    if (breakInd == -1)
                    {
                        // Without such a vertex, the cut ends two vertices after breakTmp.
                        breakInd = (breakTmp + 2) % count;
                    }
                    // breakInd is unwrapped so first runs forward from breakTmp to breakInd
                    // inclusive, and second runs from breakInd round to breakTmp; both share the
                    // cut diagonal. Example: with 6 points, breakTmp 1 and breakInd 4 give first
                    // 1,2,3,4 and second 4,5,0,1.
                    if (breakInd < breakTmp)
                    {
                        breakInd += count;
                    }
                    var firstCount = Math.Abs(breakInd - breakTmp) + 1;
                    for (var j = 0; j < firstCount; j++)
                    {
                        first.Add(newPointList[(breakTmp + j) % count]);
                    }
                    for (var j = 0; j < count - firstCount + 2; j++)
                    {
                        second.Add(newPointList[(breakInd + j) % count]);
                    }
                    var resList = new List<Polygon>();
                    resList.Add(new Polygon(first));
                    resList.Add(new Polygon(second));
                    return resList;
                }
            }
            // No vertex fell to the right of any edge, so the polygon is returned as one piece.
            return new List<Polygon>() { polygon };
        }

        #endregion

        #region 碰撞相交检查
        /// <summary>
        /// 判断多边形的相交行(切)-包含U型，须先拆分成凸多边形，提前判断多边形的Outline
        /// </summary>
        /// <param name="polygon1"></param>
        /// <param name="polygon2"></param>
        /// <returns></returns>
        public static bool IsConvexIntersection(Polygon polygon1, Polygon polygon2)
        {
            // directList keeps the axes already tested, so parallel or opposite ones are not
            // projected twice.
            var directList = new List<XYZ>();
            var pointList = new List<List<XYZ>>() { polygon1.Points.ToList(), polygon2.Points.ToList() };
            foreach (var points in pointList)
            {
                for (var i = 0; i < points.Count; i++)
                {
                    var p1 = points[i]; var p2 = points[(i + 1) % points.Count];
                    var vector = p2 - p1;
                    //当前边缩成点，则不进行检查
                    if (vector.GetLength().IsZero())
                    {
                        continue;
                    }
                    vector = vector.Normalize();
                    // The axis is the edge's right-hand normal in the XY plane.
                    var direction = new XYZ(vector.Y, -vector.X, 0);
                    //重复方向跳过
                    if (directList.Any(v => VectorUtil.IsParallel(v, direction)))
                    {
                        continue;
                    }
                    //获取范围
                    var range1 = VectorUtil.CalcProjectRange(direction, pointList[0]);
                    var range2 = VectorUtil.CalcProjectRange(direction, pointList[1]);
                    directList.Add(direction);
                    // Ranges that are apart or only touching mean a separating axis exists, so
                    // touching polygons count as not intersecting. Example: squares [0,1]x[0,1]
                    // and [1,2]x[0,1] project on axis (1,0) to [0,1] and [1,2], which touch,
                    // giving false.
                    if (range1.IntersectionTest(range2) < 1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 判断多边形的相交性
        /// </summary>
        /// <param name="polygon1"></param>
        /// <param name="polygon2"></param>
        /// <returns></returns>
        public static bool IsIntersection(Polygon polygon1, Polygon polygon2)
        {
            // Disjoint bounding boxes rule out overlap without splitting either polygon.
            if (!polygon1.Box.Intersects(polygon2.Box, 0))
            {
                return false;
            }
            // Any overlapping pair of convex pieces is enough to return true.
            var childs1 = polygon1.ChildrenConvexPolygons;
            var childs2 = polygon2.ChildrenConvexPolygons;
            foreach (var poly1 in childs1)
            {
                foreach (var poly2 in childs2)
                {
                    if (IsConvexIntersection(poly1, poly2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region 环状

        /// <summary>
        /// 检查环状1的外多边形是否在环状2的内嵌多边形里
        /// </summary>
        /// <param name="annular1"></param>
        /// <param name="annular2"></param>
        /// <returns></returns>
        public static bool IsInInnerPolygon(Annular annular1, Annular annular2)
        {
            var outPolygon1 = annular1.OutPolygon;
            var inPolygons2 = annular2.InPolygons;
            foreach (var inPoly in inPolygons2)
            {
                // Holes that do not overlap the outer polygon are skipped before the per-vertex
                // test.
                if (!IsIntersection(inPoly, outPolygon1))
                {
                    continue;
                }
                var pointList = inPoly.ToList();
                // Only vertices of the outer polygon are tested, and each must get a ray result
                // above -1 against the hole's vertex list.
                var flag = outPolygon1.All(p => p.PointInPolygonByRay(pointList) > -1);
                if (flag)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 环状是否相交
        /// </summary>
        /// <param name="annular1"></param>
        /// <param name="annular2"></param>
        /// <returns></returns>

        public static bool IsIntersection(Annular annular1, Annular annular2)
        {
            var out1 = annular1.OutPolygon;
            var out2 = annular2.OutPolygon;
            var inFlag = IsIntersection(out1, out2);
            if (inFlag)
            {
                var flag1 = IsInInnerPolygon(annular1, annular2);
                var flag2 = IsInInnerPolygon(annular2, annular1);
                // Overlapping outer polygons still do not count when either region's outer polygon
                // sits inside a hole of the other.
                if (flag1 || flag2)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        #endregion


    }


}
