/*
 * Extension methods on Revit Line that build changed copies of a line (raised, flattened, rotated,
 * offset, reversed, snapped to 45° steps), test how lines relate (parallel, equal, perpendicular,
 * collinear, inside a polygon), merge or intersect collinear segments, and classify how two or
 * three lines meet. Input lines are not modified; where an unbounded form is needed, a clone is
 * made unbounded. CreateBoundExt and NewModelCurve read ExternalDataWrapper.Current for the
 * short-curve tolerance, the document and its creation object, so that context must be set before
 * they run. The merge methods rest on IsParallel, IsContain and IsInLine. GetInterCrossStyle rests
 * on GetIntersection and BreakOnPoint, using how many pieces each line splits into.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitAPI;
using QUAVADOR.RevitUtility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// 针对Line的扩展
    /// </summary> 
    public static class LineExtend
    {
        /// <summary>
        /// 线现有基础上增加 Z方向
        /// </summary>
        /// <param name="line"></param>
        /// <param name="dZ"></param>
        /// <returns></returns>
        public static Line AddZ(this Line line, double dZ)
        {
            // Both endpoints move by the same dZ, so length and direction are kept; e.g.
            // (0,0,1)-(3,0,1) with dZ 2 becomes (0,0,3)-(3,0,3).
            XYZ startPoint = line.StartPoint().AddZ(dZ);
            XYZ endPoint = line.EndPoint().AddZ(dZ);
            return Line.CreateBound(startPoint, endPoint);
        }

        /// <summary>
        /// 把线放置到Z方向为dZ的平面上
        /// </summary>
        /// <param name="line"></param>
        /// <param name="dZ"></param>
        /// <returns></returns>
        public static Line NewZ(this Line line, double dZ = 0.0)
        {
            // Both endpoints are projected onto the plane Z = dZ, keeping their X and Y.
            XYZ startPoint = line.StartPoint().NewZ(dZ);
            XYZ endPoint = line.EndPoint().NewZ(dZ);

            // A line running along Z collapses to one point here, e.g. (1,1,0)-(1,1,5) gives
            // (1,1,0) twice; CreateBound rejects equal points, so null is returned instead and
            // callers must handle it.
            if (startPoint.IsEqual(endPoint))
                return null;

            return Line.CreateBound(startPoint, endPoint);
        }

        /// <summary>
        /// 直线上某一点为旋转点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Line RotateByStart(this Line line, double angle)
        {
            // 0.1 创建一个变换  
            Transform trf = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, line.StartPoint());
            // 0.2 变换查找
            return line.CreateTransformed(trf) as Line;
        }

        /// <summary>
        /// 同一点做垂线  pt - 为公共点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static Line GetVUnboundLine(this Line line, XYZ pt)
        {
            // 0.1 先做出垂线出向量
            double dAngle = Math.PI / 2; // 90度 则 弧度 = PI / 2
            // The direction is turned a quarter turn and an unbounded line is laid through pt
            // along it, so pt need not lie on the original line.
            XYZ newDir = line.Direction.VectorRotate(dAngle);

            // 2. 做出无限线 -- 垂线
            return Line.CreateUnbound(pt, newDir);
        }

        /// <summary>
        /// 获取线段Z轴上的坡度角度
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double GetSlopeAngleZ(this Line line)
        {
            // The result is the angle between the line and the horizontal plane, asin(|ΔZ| /
            // length), always in 0..π/2; e.g. ΔZ 3 on length 5 gives asin(0.6) ≈ 0.6435 rad (about
            // 36.87°).
            double dAngle = 0.0;
            // 0.1 获取 Z方向上的差值
            double offset = Math.Abs(line.StartPoint().Z - line.EndPoint().Z);
            // 2. 获取线的长度
            double dLength = line.Length;
            // 3. 求弧度
            dAngle = Math.Asin(offset / dLength);
            return dAngle;
        }

        /// <summary>
        /// 获取坡度计算出来的点
        /// </summary>
        /// <param name="line"></param> 
        /// <returns></returns>
        public static XYZ GetSlopeStartPoint(this Line line)
        {
            // The result is the lower endpoint of a sloped line, or the start point of a level
            // one.
            XYZ pt = null;
            // 0. 求带坡度的角度
            double angle = GetSlopeAngleZ(line);
            
            // 1. 判断线段是否存在XY坡度
            if (angle.IsEqual(0.0))
            {
                // A zero slope angle means both ends share the same Z, so the start point is used
                // as is.
                pt = line.StartPoint();
            }
            else
            {
                // 1.1 找到Z坐标最低点
                if (line.StartPoint().Z < line.EndPoint().Z)
                {
                    // The start is lower, so it is the base of the slope.
                    pt = line.StartPoint();
                }
                else
                {
                    // Reached when the end is lower or, within the slope tolerance, at the same
                    // height as the start.
                    pt = line.EndPoint();
                }
              
            }
            return pt;
        }

        /// <summary>
        /// 中间点的扩展
        /// </summary>
        /// <param name="line"></param>
        /// <param name="n"></param>
        /// <returns>返回一个新的左右扩展后两边的结果</returns>
        public static Line ExtendLengthByMiddle(this Line line, uint n)
        {
            // The result is centred on the midpoint with half-length n along the direction, so its
            // length is 2n whatever the original length; it can be shorter than the input.
            XYZ dir = line.Direction;
            XYZ pt = line.MiddlePoint();
            // E.g. midpoint (5,0,0), direction X, n = 3 gives (2,0,0)-(8,0,0); n must be nonzero
            // because CreateBound rejects equal endpoints.
            return Line.CreateBound(pt - dir * n, pt + dir * n);
        }

        /// <summary>
        /// 相对于线做偏移
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static Line OffsetPoint(this Line line, XYZ pt)
        {
            // The shift is the vector from the line's VerticalPoint for pt to pt itself; the whole
            // line is moved by it through OffsetVector and GetLine turns the result back into a
            // Line.
            XYZ VPoint = line.VerticalPoint(pt);
            XYZ offsetVec = pt.Subtract(VPoint);
            return line.OffsetVector(offsetVec).GetLine();
        }

        /// <summary>
        /// 判断两线是否平行
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="tolerance"></param>
        /// <param name="hasDirection"></param>
        /// <returns></returns>
        public static bool IsParallel(this Line line1, Line line2, double tolerance = 0.0, bool hasDirection = false)
        {
            // With hasDirection, only equal directions count, so (1,0,0) and (-1,0,0) are not
            // parallel.
            if (hasDirection)
                return line1.Direction.IsEqual(line2.Direction, tolerance);

            // Without hasDirection, opposite directions also count, so (1,0,0) and (-1,0,0) are
            // parallel.
            if (!line1.Direction.IsEqual(line2.Direction, tolerance))
                return line1.Direction.IsEqual(-line2.Direction, tolerance);
            return true;
        }

        /// <summary>
        /// offset
        /// </summary>
        /// <param name="line"></param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static Line Offset(this Line line, double dValue)
        {
            double dAngle = Math.PI / 2;
            // Normalizing makes dValue the offset distance; its sign picks the side of the line
            // the copy moves to.
            XYZ offsetVec = line.Direction.Normalize().VectorRotate(dAngle) * dValue;
            return line.OffsetVector(offsetVec).GetLine();
        }

        /// <summary>
        /// 线是否相等
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="useDirection"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsEqual(this Line line1, Line line2, bool useDirection = false, double tolerance = 0.0)
        {
            // With useDirection the lines must match start-to-start and end-to-end, so A→B does
            // not equal B→A.
            if (useDirection)
            {
                return line1.StartPoint().IsEqual(line2.StartPoint(), tolerance) &&
                    line1.EndPoint().IsEqual(line2.EndPoint(), tolerance);
            }
            else
            {
                // Without useDirection the swapped pairing is also accepted, so A→B equals B→A.
                return (line1.StartPoint().IsEqual(line2.StartPoint(), tolerance) &&
                    line1.EndPoint().IsEqual(line2.EndPoint(), tolerance)) ||
                    (line1.StartPoint().IsEqual(line2.EndPoint(), tolerance) &&
                    line1.EndPoint().IsEqual(line2.StartPoint(), tolerance));
            }
        }

        /// <summary>
        /// 线是否相等 -- 用于Z方向比较
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="useDirection"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsEqual2(this Line line1, Line line2, bool useDirection = false, double tolerance = 0.0)
        {
            // Both lines are compared as plan projections at Z = 0, so lines that differ only in
            // height count as equal.
            Line flat1 = NewZ(line1, 0.0);
            Line flat2 = NewZ(line2, 0.0);
            // Flattening gives null for lines along Z; two such lines are equal when their
            // flattened start points coincide, e.g. (1,1,0)-(1,1,3) and (1,1,5)-(1,1,9), while a
            // null paired with a real line is unequal.
            if (null == flat1 || null == flat2)
                return null == flat1 && null == flat2 &&
                    line1.StartPoint().NewZ(0.0).IsEqual(line2.StartPoint().NewZ(0.0), tolerance);
            return flat1.IsEqual(flat2, useDirection, tolerance);
        }

        /// <summary>
        /// 反转线的方向
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Line Reverse(this Line line)
        {
            // A bound line gets its endpoints swapped.
            if (line.IsBound)
            {
                return Line.CreateBound(line.EndPoint(), line.StartPoint());
            }
            // An unbound line keeps its origin and gets its direction negated.
            return Line.CreateUnbound(line.Origin, -line.Direction);
        }

        /// <summary>
        /// 判断线是否是水平的
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsHorizontal(this Line line)
        {
            // Only the Y values are compared, so a line parallel to X in plan counts whatever its
            // Z change.
            return line.StartPoint().Y.IsEqual(line.EndPoint().Y);
        }

        /// <summary>
        /// 判断线是否是垂直的
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsVertical(this Line line, double tolerance = 0.0)
        {
            // Only the X values are compared, so "vertical" here means parallel to Y in plan; a
            // line running along Z also passes.
            return line.StartPoint().X.IsEqual(line.EndPoint().X, tolerance);
        }

        /// <summary>
        /// 返回2D坡度角度
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double GetSlopeAngle(this Line line)
        {
            return line.GetSlopeRadian().ToAngle();
        }

        /// <summary>
        /// 返回2D坡度弧度
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double GetSlopeRadian(this Line line)
        {
            return line.UnitVector().QuadrantAngle();
        }

        /// <summary>
        /// 判断两线是否垂直
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IsVertical(this Line line1, Line line2, double tolerance = 0.0)
        {
            // Perpendicularity is decided from the direction vectors alone, so the lines need not
            // meet.
            return line1.Direction.IsVertical(line2.Direction, tolerance);
        }

        /// <summary>
        /// 判断线是否在多义线中
        /// </summary>
        /// <param name="line"></param>
        /// <param name="listProfile"></param>
        /// <returns></returns>
        public static bool LineInPolygon(this Line line, List<Curve> listProfile)
        {
            // The segment counts as inside when both endpoints pass either containment test, it
            // does not cross any edge, and every stretch between the points where it touches the
            // boundary has its midpoint inside.
            XYZ pt1 = line.StartPoint();
            XYZ pt2 = line.EndPoint();

            // 1. 判断端点在多边形外部
            if (!pt1.PointInPolygon2(listProfile) && !pt1.PointInPoly(listProfile))
                return false;
            // An endpoint that fails both PointInPolygon2 and PointInPoly is outside, so the
            // segment cannot be inside.
            if (!pt2.PointInPolygon2(listProfile) && !pt2.PointInPoly(listProfile))
                return false;

            // 2. 判断端点是否在多边形上
            List<XYZ> listEndPoints = new List<XYZ>();
            // Each edge contributes touch points: segment endpoints lying on the edge, or else
            // edge endpoints lying on the segment; if neither and the edge still crosses the
            // segment, the segment leaves the polygon.
            foreach (Curve curve in listProfile)
            {
                bool bOn1 = curve.IsOnCurve(pt1);
                bool bOn2 = curve.IsOnCurve(pt2);
                if(bOn1 | bOn2)
                {
                    if(bOn1)
                    {
                        // ExsitsInlist keeps each touch point once, e.g. a segment endpoint on a
                        // corner shared by two edges.
                        if(!pt1.ExsitsInlist(listEndPoints))
                        {
                            listEndPoints.Add(pt1);
                        }
                    }
                    if(bOn2)
                    {
                        if(!pt2.ExsitsInlist(listEndPoints))
                        {
                            listEndPoints.Add(pt2);
                        }
                    }
                }
                else
                {
                    // Neither segment endpoint lies on this edge, so the edge's own ends are
                    // checked against the segment, which catches a segment passing through a
                    // polygon corner.
                    XYZ mPt1 = curve.StartPoint();
                    XYZ mPt2 = curve.EndPoint();

                    bOn1 = line.IsOnCurve(mPt1);
                    bOn2 = line.IsOnCurve(mPt2);
                    if (bOn1 | bOn2)
                    {
                        if (bOn1)
                        {
                            if (!mPt1.ExsitsInlist(listEndPoints))
                            {
                                listEndPoints.Add(mPt1);
                            }
                        }
                        if (bOn2)
                        {
                            if (!mPt2.ExsitsInlist(listEndPoints))
                            {
                                listEndPoints.Add(mPt2);
                            }
                        }
                    }
                    else
                    {
                        // A crossing that touches no endpoint on either side means the segment
                        // passes out through this edge.
                        if(curve.IsIntersection(line))
                        {
                            return false;
                        }
                    }

                }
            }

            // After sorting with XyzComparer, each neighbouring pair of touch points is tested by
            // its midpoint; e.g. touch points at x = 0, 4, 10 on a segment along X test x = 2 and
            // x = 7. With fewer than two touch points no midpoint is tested.
            listEndPoints.Sort(new Infrastructure.XyzComparer());
            for (int ik = 0; ik < listEndPoints.Count - 1; ik++)
            {
                XYZ pt = listEndPoints[ik].MiddlePoint(listEndPoints[ik + 1]);
                if (!pt.PointInPolygon2(listProfile) && !pt.PointInPoly(listProfile))
                    return false;
            }
            return true;

        }

        /// <summary>
        /// 判断线是否与 多边形有公共边
        /// </summary>
        /// <param name="line"></param>
        /// <param name="listProfile"></param>
        /// <returns></returns>
        public static bool LineIntersectPolygon(this Line line, List<Curve> listProfile)
        {
            // The result is true as soon as one edge intersects the line; an empty list gives
            // false, and a null entry reached before any hit ends the check with false.
            bool bRes = false;
            foreach(Curve curve in listProfile)
            {
                if (null == curve)
                    return false;

                bRes = curve.IsIntersection(line);
                if (bRes)
                    break;
            }
            return bRes;
        }

        /// <summary>
        /// 获取线上的等分点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="intCount"></param>
        /// <returns></returns>
        public static List<XYZ> GetCountPoints(this Line line, int intCount)
        {
            // The result holds the midpoints of consecutive points from GetDividePoints, the
            // centres of the pieces; for n divide points it holds n-1 points.
            List<XYZ> listPoints = new List<XYZ>();
            XYZ[] aryPts = line.GetDividePoints(intCount);
            for (int ik = 0; ik < aryPts.Length - 1; ik++)
            {
                listPoints.Add(aryPts[ik].MiddlePoint(aryPts[ik + 1]));
            }
            return listPoints;
        }

        /// <summary>
        /// 合并两条线 
        /// 如果相离，则返回 null；
        /// 如果一个包含在另一个中，则返回 包含方；
        /// isUnite TRUE - 对于相离线段，则返回 包含方 与 邻近的线的距离
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static Line CombinDisjiont(this Line curve1, Line curve2, bool isUnite, double tolerance = 0.0)
        {
            // The flag is inverted on entry, so from here on true selects the gap between the nearer
            // endpoints and false selects the outer endpoints (the span covering both segments).
            isUnite = !isUnite;
            // 1. 检查值是否有效
            if (null == curve2 || !curve1.IsBound || !curve2.IsBound
                 || !curve1.IsOnCurve(curve2))
                return null;

            // curve2 is turned to run the same way as curve1, so the start and end comparisons
            // below match up.
            Line lNewCurve2 = curve1.SameDirection(curve2) ? curve2 : curve2.Reverse();

            // If the reoriented curve2 starts on curve1, the segments touch or overlap, so null is
            // returned; only separated segments go on.
            if (curve1.IsOnCurve(lNewCurve2.StartPoint()))
                return null;

            XYZ pt1Start = curve1.StartPoint();
            XYZ pt1End = curve1.EndPoint();
            XYZ pt2Start = lNewCurve2.StartPoint();
            XYZ pt2End = lNewCurve2.EndPoint();

            XYZ ptStart;
            XYZ ptEnd;
            // This picks the curve1 end that faces curve2. E.g. curve1 0→1 and curve2 3→4 along X:
            // distances 2 and 3 take the else branch, giving the gap 3→1 or the span 4→0. With
            // curve2 -4→-3, distances 5 and 4 give the gap 0→-3 or the span 1→-4.
            if(pt1End.DistanceTo(pt2Start) > pt1End.DistanceTo(pt2End))
            {
                ptStart = isUnite ? pt1Start : pt1End;
                ptEnd = isUnite ? pt2End : pt2Start;
            }
            else
            {
                ptStart = isUnite ? pt2Start : pt2End;
                ptEnd = isUnite ? pt1End : pt1Start;
            }

            return Line.CreateBound(ptStart, ptEnd);
        }

        /// <summary>
        /// 判断两条线是否在同一条线上
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Line CombineLine(this Line line1, Line line2, double tolerance = 0.0)
        {
            // This overload always asks CombineLineNew for the union.
            return line1.CombineLineNew(line2, true, tolerance);
        }

        /// <summary>
        /// 判断两条线是否在同一条线上
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Line CombineLine(this Line line1, Line line2, bool isUnite, double tolerance = 0.0)
        {
            // Only bounded parallel lines are merged; anything else gives null.
            if (line1.IsBound && line2.IsBound && line1.IsParallel(line2))
            {
                // line2 is reoriented to line1's direction, so the start and end points below
                // refer to the same ends.
                Line line = line1.Direction.IsEqual(line2.Direction) ? line2
                    : line2.Reverse().GetLine();
                XYZ pt = null;
                if(line1.IsContain(line.StartPoint(), tolerance))
                {
                    pt = isUnite ? line1.StartPoint() : line.StartPoint();
                }
                else if(line.IsContain(line1.StartPoint(), tolerance))
                {
                    pt = isUnite ? line.StartPoint() : line1.StartPoint();
                }

                XYZ ptEnd = null;
                if(line1.IsContain(line.EndPoint(), tolerance))
                {
                    ptEnd = isUnite ? line1.EndPoint() : line.EndPoint();
                }
                else if(line.IsContain(line1.EndPoint(), tolerance))
                {
                    ptEnd = isUnite ? line.EndPoint() : line1.EndPoint();
                }

                // Null results when either end found no containment (no overlap) or the ends
                // coincide (touching segments); CreateBoundExt can still return null for a result
                // shorter than the short-curve tolerance.
                if(null != pt && null != ptEnd && !pt.IsEqual(ptEnd))
                {
                    return CreateBoundExt(pt, ptEnd);
                }
            }
            return null;
        }

        /// <summary>
        /// 判断两条线是否在同一条线上
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Line CombineLine2(this Line line1, Line line2, double tolerance = 0.0)
        {
            // No overlap or collinearity test is made: any bounded parallel pair gives the segment
            // between the first and last of its four endpoints in XyzComparer's order.
            if (line1.IsBound && line2.IsBound && line1.IsParallel(line2))
            {
                List<XYZ> listPt = new List<XYZ>() { line1.StartPoint(), line1.EndPoint(),
                    line2.StartPoint(), line2.EndPoint() };

                listPt.Sort(new Infrastructure.XyzComparer());
                return CreateBoundExt(listPt[0], listPt[listPt.Count - 1]);
            }
            return null;
        }

        /// <summary>
        /// 判断两条线是否在同一条线上 - 更新版本
        /// true 表示合并 两个线， false 取两个线最小公共线 -- 求线的交集
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="isUnite">default true, union the items, like square U; intersection, like square ∩</param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static Line CombineLineNew(this Line line1, Line line2, bool isUnite, double tolerance = 0.0)
        {
            if (line1.IsBound && line2.IsBound && line1.IsParallel(line2))
            {
                // No endpoint of either line lies on the other, so the segments are disjoint and
                // null is returned.
                if (!line2.IsContain(line1.StartPoint(), tolerance)
                    && !line2.IsContain(line1.EndPoint(), tolerance)
                    && !line1.IsContain(line2.StartPoint(), tolerance)
                    && !line1.IsContain(line2.EndPoint(), tolerance))
                    return null;

                // 1. 判断是否line1在line2的内部
                if (line1.IsInLine(line2, tolerance))
                    return line2;
                // When one line lies wholly within the other, the containing input object itself
                // is returned, whichever isUnite is.
                if (line2.IsInLine(line1, tolerance))
                    return line1;

                // Four candidate segments join each endpoint of line1 to each endpoint of line2;
                // CreateBoundExt drops pairs closer than the short-curve tolerance.
                List<Line> listLines = new List<Line>();
                Line line = CreateBoundExt(line1.StartPoint(), line2.StartPoint());
                if (null != line)
                {
                    listLines.Add(line);
                }

                line = CreateBoundExt(line1.StartPoint(), line2.EndPoint());
                if (null != line)
                {
                    listLines.Add(line);
                }

                line = CreateBoundExt(line1.EndPoint(), line2.StartPoint());
                if(null != line)
                {
                    listLines.Add(line);
                }

                line = CreateBoundExt(line1.EndPoint(), line2.EndPoint());
                if (null != line)
                {
                    listLines.Add(line);
                }

                // 2. 判断边1 在 边2的内部 - 消除与line相等的线
                if(!isUnite)
                {
                    // The intersection is the candidate lying within both lines. E.g. line1 0→10,
                    // line2 5→15 gives candidates 0-5, 0-15, 10-5 and 10-15, and only 10→5 lies
                    // within both.
                    Line res = listLines.Find(p => p.IsInLine(line1, tolerance) && p.IsInLine(line2, tolerance));
                    
                    // The result is reversed to run like line1, so 10→5 in the example becomes
                    // 5→10.
                    if (null != res && !res.SameDirection(line1) )
                    {
                        res = res.Reverse().GetLine();
                    }

                    // If no candidate qualifies, line1 is returned unchanged.
                    return res ?? line1;
                   
                }
                else
                {
                    // The union is the candidate that holds both lines; in the example above that
                    // is 0→15.
                    Line res = listLines.Find(p => line1.IsInLine(p, tolerance) && line2.IsInLine(p, tolerance));
                    
                    if (null != res && !res.SameDirection(line1) )
                    {
                        res = res.Reverse().GetLine();
                    }

                    return res ?? line1;
                }
            }

            return null;
        }

        /// <summary>
        /// 判断是否在同一条线上
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IsInLine(this Line line1, Line line2,  double tolerance = 0.0)
        {
            // Both endpoints of line1 must lie on line2, so this means line1 is contained in
            // line2, not just collinear with it.
            return line2.IsContain(line1.StartPoint(), tolerance) && line2.IsContain(line1.EndPoint(), tolerance);
        }

        /// <summary>
        /// 避免ArgumentException: Invalid input - 两个相同的值
        // at Autodesk.Revit.DB.Line.CreateBound(XYZ pt1, XYZ pt2)
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static Line CreateBoundExt(XYZ pt1, XYZ pt2)
        {
            // Points closer than the application's ShortCurveTolerance give null instead of
            // reaching CreateBound, which throws ArgumentException on them; this reads
            // ExternalDataWrapper.Current, so that context must exist.
            if (!pt1.IsEqual(pt2, ExternalDataWrapper.Current.App.ShortCurveTolerance))
            {
                return Line.CreateBound(pt1, pt2);
            }
            return null;
        }

        /// <summary>
        /// 无 边界线 
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Line LineToBound(this Line line)
        {
            // A bound line is returned as the same object; only an unbounded line is replaced,
            // through PointToLine from its origin along its direction.
            if (line.IsBound)
                return line;

            return line.Origin.PointToLine(line.Direction, 1e6, false);
        }

        /// <summary>
        /// 创建一条模型线
        /// </summary>
        /// <param name="line"></param>
        public static ModelCurve NewModelCurve(this Line line, SketchPlane sp = null)
        {
            // 1. 无限线变成轴线线
            line = line.LineToBound();

            // 2. 创建一个平面
            if (null == sp)
            {
                // The Z axis is the first choice of helper vector for building the sketch plane's
                // normal.
                XYZ vecB = XYZ.BasisZ;
                XYZ vecLine = line.Direction;
                // A line along ±Z would give a zero cross product below, so the Y axis is used
                // instead.
                if (vecB.IsEqual(vecLine) || vecB.IsEqual(-vecLine))
                {
                    vecB = XYZ.BasisY;
                }

                // The direction is turned a quarter turn about vecB, and crossing it with the
                // original direction gives a normal perpendicular to the line, so the plane
                // through the start point contains the line.
                XYZ vec = vecLine.CrossProduct(vecLine.VectorRotate(vecB, Math.PI / 2));

                Plane newPLane = RevitApiBaseDll.NewPlane(vec, line.StartPoint());
                // SketchPlane.Create adds an element to the document, so this needs an open
                // transaction.
                sp = SketchPlane.Create(ExternalDataWrapper.Current.Doc, newPLane);
            }

            // The curve is created through the shared document creation object on the given or new
            // sketch plane.
            return ExternalDataWrapper.Current.DocCreater.NewModelCurve(line, sp);
        }

        /// <summary>
        /// 获取两个曲线所产生的共面
        /// </summary>
        /// <param name="line"></param>
        /// <param name="curve"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Plane Plane(this Line line, Curve curve, Document doc)
        {
            Plane plane = null;
            // For two lines, unbounded clones are used so that extensions count in the
            // intersection test, and the inputs stay unchanged.
            if (curve is Line)
            {
                Line line1 = line.Clone() as Line;
                line1.MakeUnbound();

                Line line2 = curve.Clone() as Line;
                line2.MakeUnbound();

                // A plane is built only when the infinite lines meet; otherwise null results.
                if (line1.GetIntersections(line2).Count > 0)
                {
                    XYZ vecNor1 = line1.Direction;
                    // (d2 × d1) × d1 is perpendicular to d1 and lies in the plane of both lines,
                    // so together with d1 it spans that plane.
                    XYZ vecNor2 = line2.Direction.CrossProduct(vecNor1).CrossProduct(vecNor1);
                    plane = RevitApiBaseDll.NewPlane(vecNor1, vecNor2, line1.Origin);
                }
            }
            else if (curve is Arc)
            {
                Arc arc = curve as Arc;
                // For an arc, the arc's plane is kept only if the line is perpendicular to the arc
                // normal and its origin is on that plane, i.e. the line lies in it; other curve
                // types give null.
                plane = RevitApiBaseDll.NewPlane(arc.Normal, arc.Center);

                // 排除不符合的值
                if (!(line.Direction.AngleTo(arc.Normal).IsEqual(Math.PI / 2) && plane.IsInside(line.Origin)))
                    plane = null;
            }
            return plane;
        }

        /// <summary>
        /// 0.0 / 45.0 / 90.0的倍数为标准取值
        /// </summary>
        public static Line AdjustLine(this Line line)
        {
            // A null input gives null rather than an exception.
            if (line == null) return null;

            //当接近0，45度的时候设置为0，45度
            double dProtectiveAngle = 0.01;
    
            XYZ xyz1 = line.StartPoint();
            XYZ xyz2 = line.EndPoint();
    
            XYZ unitVector = line.UnitVector();
    
            //45度角的弧度
            double duJiaoDu45 = Math.PI * 45 / 180;
            double duJiaoDu90 = Math.PI * 90 / 180;
    
            // dDu is the direction angle in radians; its remainders by 45° and 90° show whether it
            // is close to one of those steps, within 0.01 rad (about 0.57°).
            double dDu = unitVector.QuadrantAngle();
            double dDuMod45 = dDu % duJiaoDu45;
            double dDuMod90 = dDu % duJiaoDu90;
    
            // Angles not near a multiple of 90° are snapped only if near 45° + k·90°; angles near
            // neither are left unchanged and the line is rebuilt as is.
            if (!(dDuMod90.IsZero(dProtectiveAngle) || dDuMod90.IsEqual(duJiaoDu90, dProtectiveAngle)))
            {
                if (dDuMod45.IsZero(dProtectiveAngle) || dDuMod45.IsEqual(duJiaoDu45, dProtectiveAngle))
                {
                    // E.g. a direction of 44.5° (0.7767 rad) has remainder 0.7767 by 45°, within
                    // 0.01 of 0.7854, so it snaps to 45°.
                    for (int ik = 0; ik < 4; ik++)
                    {
                        double dAngle = duJiaoDu90 * ik + duJiaoDu45;
                        if (dDu.IsEqual(dAngle, dProtectiveAngle))
                        {
                            dDu = dAngle;
                            break;
                        }
                    }
                    // The start point stays fixed; the end is recomputed from the snapped angle at
                    // the original length.
                    xyz2 = xyz1 + (XYZ.BasisX.VectorRotate(dDu) * line.Length);
                }
            }
            else
            {
                // Near-multiples of 90° snap to 0°, 90°, 180°, 270° or 360°; the fifth step
                // catches angles just below 360°.
                for (int ik = 0; ik < 5; ik++)
                {
                    double dAngle = duJiaoDu90 * ik;
                    if (dDu.IsEqual(dAngle, dProtectiveAngle))
                    {
                        dDu = dAngle;
                        break;
                    }
                }
                xyz2 = xyz1 + (XYZ.BasisX.VectorRotate(dDu) * line.Length);
            }

            return Line.CreateBound(xyz1, xyz2);
        }

        /// <summary>
        /// 判断两个线是否是同一条
        /// </summary>
        /// <param name="line"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IsSameLine(this Line line, Line line2)
        {
            // line2's endpoints are measured against the infinite carrier of line, so true means
            // collinear, not equal extent; the end point gets a looser 0.02 tolerance than the
            // start.
            Line curve1 = line.Clone() as Line;
            curve1.MakeUnbound();
            return curve1.Distance(line2.StartPoint()).IsEqual(0.0) && curve1.Distance(line2.EndPoint()).IsEqual(0.0, 0.02);
        }

        /// <summary>
        /// 判断两个线是否是同一条
        /// </summary>
        /// <param name="line"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IsSameLine(this Curve line, Line line2)
        {
            // 测试使用发现
            // 1. 当相差0.1厘米时，with 0.032 及 0.02 没有进入当前逻辑,所以把差值取0
            Curve curve1 = line.Clone();
            curve1.MakeUnbound();
            // Both endpoints of line2 must lie on the unbounded clone of the curve within the
            // default IsEqual tolerance.
            return curve1.Distance(line2.StartPoint()).IsEqual(0.0) && curve1.Distance(line2.EndPoint()).IsEqual(0.0);
        }

        /// <summary>
        /// 在线上设置新线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static List<Line> BreakOnPoint(this Line line, XYZ pt, double dTol)
        {
            // The result holds one or two lines, and GetInterCrossStyle counts them.
            List<Line> res = new List<Line>();
            // A point at an endpoint does not split the line, so the original is returned.
            if(pt.IsEndPoint(line, dTol))
            {
                res.Add(line);
                return res;
            }

            if(pt.IsInLine(line, dTol))
            {
                XYZ ptStart = line.StartPoint();
                XYZ ptEnd = line.EndPoint();
                // An interior point gives two pieces, both starting at pt and running to the
                // original start and end, so they point away from pt.
                res.Add(pt.NewLine(ptStart));
                res.Add(pt.NewLine(ptEnd));
                return res;
            }

            // A point off the line leaves it whole.
            res.Add(line);
            return res;

        }

        /// <summary>
        /// 交点在line上 、line 、line2 交叉模式
        /// </summary>
        /// <param name="line"></param>
        /// <param name="line2"></param>
        /// <param name="dTol">交点附近允许误差</param>
        /// <returns>
        /// 默认为0 ， 相交为 3 ; 在端点T型相交为 2; T型不相交为 4； X形相叉为1
        /// </returns>
        public static int GetInterCrossStyle(this Line line, Line line2, double dTol = 0)
        {
            // 0 means no intersection; otherwise the result is 1, or the total piece count from
            // BreakOnPoint.
            int iCrossStyle = 0;
            // A double picks CurveExtend's overload, which takes dTol as its tolerance; the lines
            // stay bounded.
            XYZ ptInt = line.GetIntersection(line2, dTol);
            if (null != ptInt)
            {
                List<Line> listTemps1 = line.BreakOnPoint(ptInt, dTol);
                List<Line> listTemps2 = line2.BreakOnPoint(ptInt, dTol);

                // Both lines end at the crossing and share a direction, which gives style 1.
                if(listTemps1.Count == 1 && listTemps2.Count == 1 && listTemps1[0].Direction.IsEqual(listTemps2[0].Direction))
                {
                    iCrossStyle = 1;
                }
                else
                {
                    // Each line adds 2 if the crossing is inside it and 1 if it is at an end; e.g.
                    // (0,0)-(10,0) with (5,0)-(5,5) meets at (5,0), giving 2 + 1 = 3, and two
                    // lines crossing in their middles give 4.
                    iCrossStyle = listTemps1.Count + listTemps2.Count;
                }
            }
            return iCrossStyle;
        }

        public static int GetInterCrossStyle(this Line line, Line line2, Line line3, double dTol = 0)
        {
            int iCrossStyle = 0;
            // This overload uses the bounded GetIntersection, so the segments themselves must
            // meet.
            XYZ ptInt = line.GetIntersection(line2);
            XYZ ptInt2 = line.GetIntersection(line3);
            // Both intersections must exist and coincide within dTol, so all three lines meet at
            // one point.
            if (null != ptInt && null != ptInt2 && ptInt.IsEqual(ptInt2, dTol))
            {
                List<Line> listTemps1 = line.BreakOnPoint(ptInt, dTol);
                List<Line> listTemps2 = line2.BreakOnPoint(ptInt, dTol);
                List<Line> listTemps3 = line3.BreakOnPoint(ptInt, dTol);

                // The sum runs from 3 (all three end at the point) to 6 (all pass through it);
                // e.g. one line passing through and two ending there gives 2 + 1 + 1 = 4.
                iCrossStyle = listTemps1.Count + listTemps2.Count + listTemps3.Count;
            }
            return iCrossStyle;
        }

        #region 线 与 线的交点

        /// <summary>
        /// Line1 与line2相交点
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="isToUnBound"></param>
        /// <returns></returns>
        public static XYZ GetIntersection(this Line line1, Line line2, bool isToUnBound = false)
        {
            XYZ ptRes = null;
            // With isToUnBound, unbounded clones are intersected, so a crossing on the lines'
            // extensions is found and the inputs stay bounded.
            if (isToUnBound)
            {
                Curve lineTemp1 = line1.Clone();
                lineTemp1.MakeUnbound();
                Curve lineTemp2 = line2.Clone();
                lineTemp2.MakeUnbound();

                lineTemp1.GetIntersection(lineTemp2, out ptRes);
            }
            else
            {
                // Without it, only a crossing within both segments is found; callers here treat a
                // null result as no intersection.
                line1.GetIntersection(line2, out ptRes);
            }
            return ptRes;
        }

        #endregion
    }
}
