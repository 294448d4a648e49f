/*
 * Extension methods over Revit curves that branch on the concrete type: Line and Arc are handled
 * directly, and other curve types are often returned unchanged or mapped to null, false or an
 * empty list. Many methods are thin dispatchers into Line- and Arc-specific extensions. The
 * geometric tests build on a few primitives here: StartPoint/EndPoint, MiddlePoint, VerticalPoint
 * (projection onto an unbounded clone) and GetIntersections. Equality, linking, collinearity,
 * overlap and distance helpers are layered on top of those. No state is kept between calls;
 * NewDetailCurve reads the active view through ExternalDataWrapper.Current when no view is given.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// 曲线的扩展方法
    /// </summary>
    public static class CurveExtend
    {
        public static Curve AddZ(this Curve curve, double dZ)
        {
            // Lines and arcs are shifted by their own AddZ overloads; any other curve type comes
            // back as the same instance, unshifted.
            if (curve.IsLine())
            {
                return curve.GetLine().AddZ(dZ);
            }
            else if (curve.IsArc())
            {
                return curve.GetArc().AddZ(dZ);
            }
            return curve;
        }

        public static Curve NewZ(this Curve curve, double dZ)
        {
            // Same dispatch as AddZ but to the NewZ overloads; other curve types are returned
            // exactly as passed in.
            if (curve.IsLine())
            {
                return curve.GetLine().NewZ(dZ);
            }
            else if (curve.IsArc())
            {
                return curve.GetArc().NewZ(dZ);
            }
            return curve;
        }

        public static XYZ VerticalPoint(this Curve curve, XYZ pt)
        {
            XYZ result = null;
            // The clone is made unbound so the projection lands on the infinite line or full
            // circle. A point beyond a segment's end still gets its perpendicular foot rather than
            // the nearest end point. Cloning leaves the caller's curve bound.
            Curve curveU = curve.Clone();
            curveU.MakeUnbound();
            result = curveU.Project(pt).XYZPoint;
            return result;
        }

        public static Curve NewZ(this Curve curve)
        {
            // Flattening to zero is what the 2D helpers, IsEqual2 and VerticalDistance2D, apply
            // before comparing or measuring.
            return curve.NewZ(0);
        }

        public static string GetFormatString(this Curve curve)
        {
            if (curve is Arc)
            {
                // Doubled braces are literal, so an arc prints as {start,end,center} and a line as
                // {start,end}, each point written by ToString2.
                string format = "{{{0},{1},{2}}}";
                Arc a = curve as Arc;
                return string.Format(format, a.StartPoint().ToString2(), a.EndPoint().ToString2(), a.Center.ToString2());
            }
            else if (curve is Line)
            {
                string format = "{{{0},{1}}}";
                Line line = curve as Line;
                return string.Format(format, line.StartPoint().ToString2(), line.EndPoint().ToString2());
            }
            else
                return curve.ToString();
        }

        public static Line GetLine(this Curve curve)
        {
            return curve as Line;
        }

        public static Line ToLine(this Curve curve)
        {
            // A non-line curve is replaced by its chord, a straight line from its start to its end
            // point; for an arc this drops the bulge.
            if (curve.IsLine())
            {
                return curve.GetLine();
            }
            else
            {
                return curve.StartPoint().NewLine(curve.EndPoint());
            }
        }

        public static string ToString2(this Line line)
        {
            return string.Format("{0}:{1}", line.StartPoint().ToString2(), line.EndPoint().ToString2());
        }

        public static List<Curve> ToLines(this Curve curve, double dSectLen)
        {
            List<Curve> lst = new List<Curve>();
            // A line comes back as a one-element list and an arc is split by GetArcLines with the
            // given section length; any other curve type yields an empty list.
            if (curve is Line)
            {
                lst.Add(curve);
                return lst;
            }
            else if (curve is Arc)
            {
                lst = (curve as Arc).GetArcLines(dSectLen);
            }

            return lst;
        }

        /// <summary>
        /// 转换为弧线，有可能曲线类型不是弧线，则返回为空
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static Arc GetArc(this Curve curve)
        {
            return curve as Arc;
        }

        /// <summary>
        /// 是否是直线
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static bool IsLine(this Curve curve)
        {
            return curve is Line;
        }

        public static bool IsNotLine(this Curve curve)
        {
            return !(curve is Line);
        }

        /// <summary>
        /// 是否是圆弧
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static bool IsArc(this Curve curve)
        {
            return curve is Arc;
        }

        public static bool IsContain(this Curve curve, XYZ pt, double tolerance = 0)
        {
            // The arc's own center is rejected before the distance test, so the center never
            // counts as contained. Otherwise the point must be at zero distance, within tolerance,
            // from the bound curve as Revit measures it.
            if (curve.IsArc())
            {
                if (curve.GetArc().Center.IsEqual2(pt, tolerance))
                {
                    return false;
                }
            }
            return curve.Distance(pt).IsEqual(0, tolerance);
        }

        public static bool IsNotArc(this Curve curve)
        {
            return !(curve is Arc);
        }

        /// <summary>
        /// 判断一个曲线是否是三维水平的直线
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static bool IsHorizontal3D(this Curve curve)
        {
            // Only the Z values of the two end points are compared, with zero tolerance; points
            // between them are not checked.
            return curve.StartPoint().Z.IsEqual(curve.EndPoint().Z, 0);
        }

        public static XYZ StartPoint(this Curve curve)
        {
            // Index 0 and 1 of GetEndPoint are the start and end; the start/end tests in this
            // class go through these two helpers.
            return curve.GetEndPoint(0);
        }

        public static XYZ EndPoint(this Curve curve)
        {
            return curve.GetEndPoint(1);
        }

        /// <summary>
        /// 获得曲线的中点，当曲线是正弧长时，毫无争议的为中点，
        /// 当是负弧长时，就是一个投机的中点。
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static XYZ MiddlePoint(this Curve curve)
        {
            // An unbound curve has no end parameters, so null is returned instead of a point.
            if (!curve.IsBound)
                return null;

            double dPs = curve.GetEndParameterEx(0);
            double dPe = curve.GetEndParameterEx(1);
            // Raw, non-normalized parameters are averaged. For an arc they are angles, so a bound
            // arc from 0 to π is evaluated at π/2, halfway along it.
            double dPm = (dPe + dPs) / 2;
            return curve.Evaluate(dPm, false);
        }

        /// <summary>
        /// 获得曲线参数的端点值
        /// </summary>
        public static double GetEndParameterEx(this Curve curve, int index)
        {
            // Plain pass-through to GetEndParameter; MiddlePoint and GetDividePoints read their
            // parameters through it.
            return curve.GetEndParameter(index);
        }

        // 偏移曲线
        public static Curve Offset(this Curve curve, double dValue)
        {
            Curve curveR = null;
            // Only lines are offset, through the Line overload; for an arc or any other curve the
            // result is null.
            if (curve is Line)
            {
                curveR = (curve as Line).Offset(dValue);
            }
            return curveR;
        }

        // 偏移曲线
        public static Curve OffsetVector(this Curve curve, XYZ vec)
        {
            // Translation by the vector works for any curve type; CreateTransformed returns a new
            // curve and the input stays where it was.
            return curve.CreateTransformed(Transform.CreateTranslation(vec));
        }

        /// <summary>
        /// 反转曲线方向
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static Curve Reverse(this Curve curve)
        {
            // Lines go through the Line extension's Reverse; every other curve uses Revit's
            // CreateReversed.
            if (curve is Line)
            {
                return (curve as Line).Reverse();
            }
            else
                return curve.CreateReversed();
        }

        /// <summary>
        /// 按照中心点逆时针与曲线方向比较，反转过来
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static Curve Reverse(this Curve curve, XYZ ptCenter)
        {
            Curve curveR = curve;
            // This is the cross product of the center-to-start and center-to-end vectors, and a
            // negative Z means the curve runs clockwise seen from +Z. Example: center at the
            // origin, start (1,0,0) and end (0,-1,0) give (0,0,-1), so the curve is reversed. A
            // counterclockwise curve is returned as is.
            XYZ vSe1 = curve.StartPoint() - ptCenter;
            XYZ vSe2 = curve.EndPoint() - ptCenter;
            XYZ vct = vSe1.CrossProduct(vSe2);
            if (vct.Z < 0)
            {
                curveR = curve.Reverse();
            }
            return curveR;
        }

        public static XYZ GetProjectPt(this Curve curve, XYZ pt, bool flag = true)
        {
            // With flag false the point is projected onto the bound curve as it is. With the
            // default true it goes through VerticalPoint onto the unbounded curve, so the result
            // may lie beyond the segment's ends.
            if (!flag)
            {
                IntersectionResult r2 = curve.Project(pt);
                return r2.XYZPoint;
            }
            else
            {
                return curve.VerticalPoint(pt);
            }
        }

        public static void GetCurveData(this Curve curve, out XYZ ptS, out XYZ ptE, out double dBulge)
        {
            ptS = curve.StartPoint();
            ptE = curve.EndPoint();
            // The bulge stays 0 for lines and any non-arc curve; for an arc it comes from
            // GetArcBulge.
            dBulge = 0;
            if (curve is Arc)
            {
                Arc a = curve as Arc;
                XYZ ptC = a.Center;
                dBulge = a.GetArcBulge();
            }
        }

        /// <summary>
        /// 判断两个线是否是一样，不含方向
        /// </summary>
        public static bool IsEqual(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            // Only same-type pairs are compared, and direction is always ignored; a line against
            // an arc, or any other curve type, is unequal.
            if (curve1 is Line && curve2 is Line)
            {
                Line l1 = curve1 as Line;
                Line l2 = curve2 as Line;
                return l1.IsEqual(l2, false, tolerance);

            }
            else if (curve1 is Arc && curve2 is Arc)
            {
                Arc a1 = curve1 as Arc;
                Arc a2 = curve2 as Arc;
                return CurveExtend.IsEqual(a1, a2, false, tolerance);
            }
            else
                return false;
        }

        /// <summary>
        /// 两个弧线曲线是否相等
        /// 1、需要比较两条曲线的半径、中心点
        /// 2、需要比较两条曲线与方向有关的内容: 起点、终点、中点、方向
        /// </summary>
        /// <param name="arc1">弧线1</param>
        /// <param name="arc2">弧线2</param>
        /// <param name="useDirection">是否比较与方向有关的内容</param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsEqual(this Arc arc1, Arc arc2, bool useDirection = false, double tolerance = 0)
        {
            // Both arcs must be bound for the end point comparison. If either one is unbound, only
            // center and radius are compared, so a full circle equals any arc on the same circle.
            if (arc1.IsBound && arc2.IsBound)
            {
                if (useDirection)
                {
                    // The directed form needs matching start, end and normal; the normal is
                    // compared with zero tolerance whatever tolerance is passed.
                    return (arc1.StartPoint().IsEqual(arc2.StartPoint(), tolerance) &&
                    arc1.EndPoint().IsEqual(arc2.EndPoint(), tolerance) &&
                     XyzExtend.IsEqual(arc1.Normal, arc2.Normal, 0)
                    );
                }
                else
                {
                    // End points may match in either order, and the middle points must match as
                    // well. Two arcs sharing both ends can be the minor and major arc of one
                    // circle, and only their middle points tell them apart.
                    return (((arc1.StartPoint().IsEqual(arc2.StartPoint(), tolerance) &&
                        arc1.EndPoint().IsEqual(arc2.EndPoint(), tolerance))
                        ||
                        (
                        arc1.StartPoint().IsEqual(arc2.EndPoint(), tolerance) &&
                        arc1.EndPoint().IsEqual(arc2.StartPoint(), tolerance)
                        ))
                        && arc1.MiddlePoint().IsEqual(arc2.MiddlePoint(), tolerance)
                        );
                }
            }
            else
            {
                return arc1.Center.IsEqual(arc2.Center, tolerance) && arc1.Radius.IsEqual(arc2.Radius, tolerance);
            }
        }

        /// <summary>
        /// 两个弧线曲线是否相等， 投影到二维的平面上
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsEqual2(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            // Null on either side is unequal. Both curves are then flattened to Z = 0, so curves
            // that differ only in height compare equal.
            if (curve1 == null || curve2 == null)
                return false;

            return curve1.NewZ().IsEqual(curve2.NewZ(), tolerance);
        }

        // 判断两个线段是否联、交：点相同

        /// <summary>
        /// 判断两个曲线是否头尾相连
        /// </summary>
        /// <param name="curve1">曲线1</param>
        /// <param name="curve2">曲线2</param>
        /// <returns>是否相连，相同返回false</returns>
        public static bool IsLinked(this Curve curve1, Curve curve2)
        {
            if (curve1.IsEqual(curve2))
            {
                //如果两个线是相等的，返回false
                return false;
            }

            // Reads as: not (no start-start, no start-end and no end-start match), or an end-end
            // match. That is, it is true when any one of the four end point pairings coincides at
            // zero tolerance.
            return !(!curve1.StartPoint().IsEqual(curve2.StartPoint(), 0) &&
                !curve1.StartPoint().IsEqual(curve2.EndPoint(), 0) &&
                !curve1.EndPoint().IsEqual(curve2.StartPoint(), 0)) ||
                    curve1.EndPoint().IsEqual(curve2.EndPoint(), 0);
        }

        /// <summary>
        /// 检查当前曲线是否是线性的链接的
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="listCurve"></param>
        /// <returns></returns>
        public static bool IsLinked(this Curve curve, IList<Curve> listCurve)
        {
            bool blnL = false;
            // Stops at the first curve in the list that IsLinked accepts; an empty list gives
            // false.
            foreach (Curve currCurve in listCurve)
            {
                if (curve.IsLinked(currCurve))
                {
                    blnL = true;
                    break;
                }
            }
            return blnL;
        }

        // 曲线共线

        /// <summary>
        /// 判断两个线是否是共线的，只是共线，不一定是重叠
        /// </summary>
        public static bool IsOnLine(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            // IsOnCurve requires a parallel pair sharing a carrier line or circle. IsIntersection
            // then requires GetIntersections to find a point, which for parallel curves means one
            // of curve2's end points lies on curve1.
            return curve1.IsOnCurve(curve2, tolerance) && curve1.IsIntersection(curve2, tolerance);
        }

        /// <summary>
        /// 判断两个曲线是否在同一弧线轨迹中
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsOnCurve(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            // Only a parallel pair is tested further. The unbound clone of curve1 stands for its
            // whole carrier line or circle, so if curve2's start is on it, both curves lie on the
            // same carrier.
            if (curve1.IsParallel(curve2, tolerance))
            {
                //如果两个曲线是线平行的，并且一条线的起点在另外一个曲线的轨迹中
                Curve curveU = curve1.Clone();
                curveU.MakeUnbound();
                return curveU.IsOnCurve(curve2.StartPoint(), tolerance);
            }
            return false;
        }

        /// <summary>
        /// 判断两个曲线是否重叠
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsOverlap(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            // True exactly when Overlap produces a curve rather than null.
            return curve1.Overlap(curve2, tolerance) != null;
        }

        /// <summary>
        /// 判断两个曲线是否重叠，如果重叠返回重叠的曲线，如果不重叠返回空
        /// 1、需要两曲线是直线
        /// 2、两曲线是平行的
        /// 3、两曲线的端点异侧
        /// </summary>
        public static Curve Overlap(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            if (curve1 is Line && curve2 is Line)
            {
                // Dispatches to CombineLine/CombineArc with the flag false and returns their
                // result; mixed or other curve types give null.
                return ((Line)curve1).CombineLine(curve2 as Line, false, tolerance);
            }
            else if (curve1 is Arc && curve2 is Arc)
            {
                return (curve1 as Arc).CombineArc(curve2 as Arc, false, tolerance);
            }
            return null;
        }

        /// <summary>
        /// 判断两个曲线是否相交
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsIntersection(this Curve line1, Curve line2, double tolerance = 0)
        {
            // Any intersection point counts; the point itself is discarded.
            XYZ pt = null;
            return GetIntersection(line1, line2, out pt, tolerance);
        }

        /// <summary>
        /// 计算两个曲线由一个交点时的点
        /// </summary>
        public static XYZ GetIntersection(this Curve line1, Curve line2, double tolerance = 0)
        {
            // Returns the first intersection point, or null when none is found.
            XYZ pt = null;
            GetIntersection(line1, line2, out pt, tolerance);
            return pt;
        }

        /// <summary>
        /// 计算两个曲线由一个交点时的点
        /// </summary>
        public static bool GetIntersection(this Curve line1, Curve line2, out XYZ pt, double tolerance = 0)
        {
            XYZ p2 = null;
            // The second point is dropped; the bool reports whether at least one point was found.
            return GetIntersection(line1, line2, out pt, out p2, tolerance);
        }

        /// <summary>
        /// 计算两个直线的交叉的点
        /// </summary>
        /// <param name="line1">第一条直线</param>
        /// <param name="line2">第二条直线</param>
        /// <param name="p1">第一个点</param>
        /// <param name="p2">第二个点</param>
        /// <returns>是否有交点</returns>
        public static bool GetIntersection(this Curve line1, Curve line2, out XYZ p1, out XYZ p2, double tolerance = 0)
        {
            // The out values are cleared first so they are null on the false path. With two or
            // more points, only the first two are reported, in the order GetIntersections returned
            // them.
            p1 = null;
            p2 = null;
            List<XYZ> list = line1.GetIntersections(line2, tolerance);
            if (null != list && list.Count > 0)
            {
                p1 = list[0];
                if (list.Count > 1)
                {
                    p2 = list[1];
                }
                return true;
            }
            return false;
        }

        public static bool IsParallel(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            if (curve1 is Line && curve2 is Line)
            {
                // Lines use the Line extension's IsParallel with zero tolerance, and arcs count as
                // parallel when their centers coincide via IsEqual2 at zero tolerance. Any other
                // pairing is not parallel.
                return ((Line)curve1).IsParallel((Line)curve2, 0, false);
            }
            else if (curve1 is Arc && curve2 is Arc)
            {
                return ((Arc)curve1).Center.IsEqual2(((Arc)curve2).Center, 0);
            }
            else
                return false;
        }

        /// <summary>
        /// 得到曲线与曲线的几个交点
        /// </summary>
        /// <param name="curve1">曲线1</param>
        /// <param name="curve2">曲线2</param>
        /// <returns>交点</returns>
        public static List<XYZ> GetIntersections(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            // Null stays the result only when either curve is null; otherwise a list, possibly
            // empty, is returned.
            List<XYZ> lst = null;
            if (curve1 != null && curve2 != null)
            {
                IntersectionResultArray resultArray = null;
                try
                {
                    //判断当前的两条线是否平行，注意平行的不能使用函数直接获取相交点
                    if (!curve1.IsParallel(curve2))
                    {
                        // Parallel pairs skip Intersect, which leaves resultArray null and sends
                        // them to the end point fallback below. An exception from Intersect is
                        // written to the console and takes the same path.
                        curve1.Intersect(curve2, out resultArray);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

                // resultArray is still null when the curves are parallel, when Intersect threw, or
                // when Intersect set no results; each of these takes the fallback.
                if (resultArray != null)
                {
                    lst = new List<XYZ>();
                    foreach (IntersectionResult ir in resultArray)
                    {
                        lst.Add(ir.XYZPoint);
                    }
                }
                else
                {
                    lst = new List<XYZ>();

                    // Fallback for bound curves: at most one point is added, curve2's start taking
                    // precedence over its end, when it lies on curve1 within tolerance. Unbound
                    // curves get an empty list here.
                    if (curve1.IsBound && curve2.IsBound)
                    {
                        //判断当前的一个点是否在当前的线上
                        if (curve1.IsOnCurve(curve2.StartPoint(), tolerance))
                        {
                            lst.Add(curve2.StartPoint());
                        }
                        else if (curve1.IsOnCurve(curve2.EndPoint(), tolerance))
                        {
                            lst.Add(curve2.EndPoint());
                        }
                    }
                }
            }
            return lst;
        }

        //等分曲线查找点
        public static XYZ[] GetDividePoints(this Curve curve, int count)
        {
            // A non-positive count or an unbound curve returns null.
            if (count <= 0 || (!curve.IsBound)) return null;

            List<XYZ> lstPts = new List<XYZ>();

            double dPs = curve.GetEndParameterEx(0);
            double dPe = curve.GetEndParameterEx(1);
            // count intervals give count + 1 points including both ends. Example: raw parameters 0
            // to 8 with count 4 give a step of 2 and points at 0, 2, 4, 6 and 8.
            double dPc = (dPe - dPs) / count;
            for (int i = 0; i < count + 1; i++)
            {
                lstPts.Add(curve.Evaluate(dPs + i * dPc, false));
            }
            return lstPts.ToArray();
        }

        public static XYZ[] GetDividePoints(this Curve curve, double space)
        {
            // The sign of space is dropped; a zero space or an unbound curve returns null.
            space = Math.Abs(space);
            if (space.IsEqual(0, 0) || !curve.IsBound)
                return null;

            List<XYZ> lstPts = new List<XYZ>();

            double dPs = curve.GetEndParameterEx(0);
            double dPe = curve.GetEndParameterEx(1);
            double dPc = dPs;
            // space is a step in raw parameter units, so for an arc it is an angle. Points are
            // taken while the parameter is below the end, then the true end point is appended.
            // Parameters 0 to 5 with space 2 give 0, 2, 4 and the end; 0 to 4 with space 2 give 0,
            // 2 and the end, with no duplicate.
            while (dPc < dPe)
            {
                lstPts.Add(curve.Evaluate(dPc, false));
                dPc += space;
            }
            lstPts.Add(curve.EndPoint());

            return lstPts.ToArray();
        }

        public static XYZ[] SortPoints(this Curve curve, params XYZ[] pts)
        {
            List<XYZ> lst = new List<XYZ>(pts);
            // Lines sort with XyzComparer(false), and any other curve sorts with a
            // CurveXyzComparer built from the curve as an arc. The points are copied into a new
            // list first, so the pts array keeps its order.
            if (IsLine(curve))
            {
                lst.Sort(new XyzComparer(false));
            }
            else
            {
                lst.Sort(new CurveXyzComparer(curve.GetArc(), true));
            }

            return lst.ToArray();
        }

        // 计算当前曲线到一个点的垂直距离
        public static double VerticalDistance2D(this Curve curve, XYZ pt)
        {
            // Both the curve and the point are flattened to Z = 0 before measuring, which gives
            // the horizontal distance.
            return curve.NewZ().VerticalDistance(pt.NewZ());
        }

        public static double VerticalDistance(this Curve curve, XYZ pt)
        {
            XYZ r = curve.VerticalPoint(pt);
            // -1 marks a failed projection, since a real distance is never negative.
            if (r == null) return -1;
            return r.DistanceTo(pt);
        }

        /// <summary>
        /// 计算指定两平行直线的距离，平行线的距离计算类同于二维平面距离，所有的点均以3D坐标系
        /// </summary>
        /// <param name="curve1">第一条直线</param>
        /// <param name="curve2">第二条直线</param>
        /// <returns>距离</returns>
        public static double Distance2D(this Curve curve1, Curve curve2)
        {
            // Measures from curve2's middle point to curve1's unbounded projection. For parallel
            // lines every point of curve2 is equally far, so the middle point stands for all of
            // them; Distance below does the same without flattening.
            return curve1.VerticalDistance2D(curve2.MiddlePoint());
        }

        /// <summary>
        /// 计算指定两平行直线的距离，平行线的距离计算类同于二维平面距离，所有的点均以3D坐标系
        /// </summary>
        /// <param name="curve1">第一条直线</param>
        /// <param name="curve2">第二条直线</param>
        /// <returns>距离</returns>
        public static double Distance(this Curve curve1, Curve curve2)
        {
            return curve1.VerticalDistance(curve2.MiddlePoint());
        }

        /// <summary>
        /// 计算线的单位方向
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static XYZ UnitVector(this Curve curve)
        {
            // This is the normalised chord from start to end; for an arc it is not the tangent at
            // either end.
            return curve.EndPoint().Subtract(curve.StartPoint()).Normalize();
        }

        /// <summary>
        /// 计算一个坐标在直线的垂直方向上，当前的方向是直线的垂直方向
        /// 当点在线的左侧时为负，当点在线的右侧时为正；
        /// 当点投影到线上时为零方向
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static XYZ OffsetDirection(this Curve curve, XYZ pt)
        {
            //如果一个点与直线垂直，则无齐偏方向
            XYZ ptV = curve.VerticalPoint(pt);
            // Unit vector from the perpendicular foot on the unbounded curve to the point.
            return pt.Subtract(ptV).Normalize();
        }

        /// <summary>
        /// 判断一个点是否在曲线上，含线的延伸，只不过需要投影到曲线上
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="pt"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsOnCurve(this Curve curve, XYZ pt, double tolerance = 0)
        {
            if (curve.IsArc())
            {
                Arc arc = curve as Arc;
                // As in IsContain, the arc center is refused outright. The point must then be at
                // zero distance, within tolerance, from the curve as Revit measures it.
                if (arc.Center.IsEqual(pt, tolerance)) return false;
            }
            return curve.Distance(pt).IsEqual(0, tolerance);
        }

        /// <summary>
        /// 判断一个点是否在曲线上，但要将坐标投影到曲线的平面上
        /// </summary>
        public static bool IsOnCurve(this Curve curve, XYZ pt, XyzOptions whereToZero)
        {
            // The point is first reduced to 2D by To2DPoint with the given option, then tested at
            // zero tolerance.
            XYZ ptV = pt.To2DPoint(whereToZero);
            return curve.IsOnCurve(ptV, 0.0);
        }

        /// <summary>
        /// 合并曲线：前提需要两个曲线是线性链接的，并且不能只相交一个点
        /// 但是可以两个曲线重合的那一部份
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static Curve Combine(this Curve curve1, Curve curve2, double tolerance = 0)
        {
            if (curve1 is Line && curve2 is Line)
            {
                // Same type dispatch as Overlap, but it calls the CombineLine/CombineArc overloads
                // that take only a tolerance; mixed or other types give null.
                return ((Line)curve1).CombineLine(curve2 as Line, tolerance);
            }
            else if (curve1 is Arc && curve2 is Arc)
            {
                return (curve1 as Arc).CombineArc(curve2 as Arc, tolerance);
            }
            return null;
        }

        /// <summary>
        /// 有方向的连接两个曲线
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="isUnite"></param>
        public static Curve CombinDisjiont(this Curve curve1, Curve curve2, bool isUnite)
        {
            // Dispatch looks at curve1's type only; curve2 is cast with as, and the line path
            // passes zero tolerance.
            if (curve1 is Line)
            {
                return ((Line)curve1).CombinDisjiont(curve2 as Line, isUnite, 0);
            }
            else if (curve1 is Arc)
            {
                return (curve1 as Arc).CombinDisjiont(curve2 as Arc, isUnite);
            }
            return null;
        }

        /// <summary>
        /// 计算当前的起点到指定点的最短距离
        /// </summary>
        public static double LengthToStartPoint(this Curve curve, XYZ p)
        {
            double dLen = 0;
            XYZ pS = curve.StartPoint();
            // For a line the result is the straight distance from the start to p. For an arc it is
            // the radius times AngleOnPlaneTo about the arc normal, an angle in [0, 2π) from the
            // start direction; radius 2 and a quarter turn give 2 × π/2 = π.
            if (curve is Line)
            {
                dLen = pS.DistanceTo(p);
            }
            else if (curve is Arc)
            {
                Arc arc = (curve as Arc);
                double dAngle = (pS - arc.Center).AngleOnPlaneTo(p - arc.Center, arc.Normal);
                dLen = arc.Radius * dAngle;
            }
            return dLen;
        }

        /// <summary>
        /// 比较两线的方向是否相同
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static bool SameDirection(this Curve curve1, Curve curve2)
        {
            if (curve1 is Line && curve2 is Line)
            {
                // Lines compare their unit Direction and arcs compare their Normal, both at zero
                // tolerance. The normal separates a clockwise arc from a counterclockwise one in
                // the same plane.
                XYZ v1 = (curve1 as Line).Direction;
                XYZ v2 = (curve2 as Line).Direction;
                return v1.IsEqual(v2, 0);
            }
            else if (curve1 is Arc && curve2 is Arc)
            {
                XYZ v1 = (curve1 as Arc).Normal;
                XYZ v2 = (curve2 as Arc).Normal;
                return v1.IsEqual(v2, 0);
            }
            else
                return false;
        }

        /// <summary>
        /// 从选择的曲线中创建模板Model曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="sp"></param>
        /// <returns></returns>
        public static ModelCurve NewModelCurve(this Curve curve, SketchPlane sp = null)
        {
            // Only lines and arcs are drawn, through their own overloads with the same sketch
            // plane; other curve types give null.
            if (IsLine(curve))
            {
                return curve.GetLine().NewModelCurve(sp);
            }
            else if (IsArc(curve))
            {
                return curve.GetArc().NewModelCurve(sp);
            }
            else
                return null;
        }

        //查找过当前曲线的平面
        public static Plane Plane(this Curve curve1, Curve curve2, Document doc)
        {
            Plane plane = null;
            // Delegates to the Line or Arc Plane overload by curve1's type; other types give null.
            if (curve1 is Line)
            {
                plane = (curve1 as Line).Plane(curve2, doc);
            }
            else if (curve1 is Arc)
            {
                plane = (curve1 as Arc).Plane(curve2, doc);
            }
            return plane;
        }

        /// <summary>
        /// 计算当前的曲线或者剖面线是否与指定的闭合线相交
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <param name="curveList">闭合线</param>
        /// <returns></returns>
        public static bool IsIntersectPoly(this Curve curve, List<Curve> curveList)
        {
            // Returns true at the first edge of the outline that IsIntersection finds meeting the
            // curve; an empty list gives false.
            foreach (Curve rCurve in curveList)
            {
                if (rCurve.IsIntersection(curve)) return true;
            }
            return false;
        }

        /// <summary>
        /// 判断两个闭合线是否相交
        /// </summary>
        /// <param name="closed1"></param>
        /// <param name="closed2"></param>
        /// <returns></returns>
        public static bool ClosedIntersect(List<Curve> closed1, List<Curve> closed2)
        {
            // Edge crossings are tested first. If there are none, containment is checked both ways
            // by start points, so an outline lying wholly inside the other still counts. Example:
            // a small square inside a large one has no crossing edges, but its first start point
            // is inside, so the result is true.
            foreach (Curve curve in closed1)
            {
                if (curve.IsIntersectPoly(closed2))
                {
                    return true;
                }
            }
            foreach (Curve curve in closed1)
            {
                if (XyzExtend.PointInPolygon(curve.StartPoint(), closed2)) { return true; }
            }
            return closed2.Any((Curve curve) => XyzExtend.PointInPolygon(curve.StartPoint(), closed1));
        }

        /// <summary>
        /// 判断一个点是否是当前线的一个端点
        /// </summary>
        public static bool IsEndPoint(this Curve curve, XYZ pt, double dTol = 0)
        {
            // Either end point within dTol makes pt an end point.
            return pt.IsEqual(curve.StartPoint(), dTol) || pt.IsEqual(curve.EndPoint(), dTol);
        }

        /// <summary>
        /// 绕着Z轴旋转一个角度
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Curve RotateByPoint(this Curve curve, double angle, XYZ pt)
        {
            // The rotation axis is vertical through pt and the angle is in radians, so the curve
            // turns in plan around that point.
            Transform tf = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, pt);
            return curve.CreateTransformed(tf);
        }

        public static DetailCurve NewDetailCurve(this Curve cu, View view = null)
        {
            if (view == null)
            {
                // Without a view, the active view of the document held by
                // ExternalDataWrapper.Current is used.
                view = ExternalDataWrapper.Current.Doc.ActiveView;
            }

            DetailCurve curve = null;
            CurveArray cvArr = new CurveArray();
            cvArr.Append(cu);
            // The curve is wrapped in a one-item CurveArray for DrawDetailLines. The first created
            // detail curve is returned, or null if none was made.
            List<DetailCurve> lst = CurveArrayExtend.DrawDetailLines(cvArr, view);
            if (lst.Count > 0) curve = lst[0];

            return curve;
        }

        /// <summary>
        /// 延长Curve曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="dLen"></param>
        /// <returns></returns>
        public static Curve ExtendStart(this Curve curve, double dLen)
        {
            // Moves only the start by dLen; ExtendEnd and the one-argument ExtendLength below do
            // the same for the end and for both ends.
            return curve.ExtendLength(dLen, true, false);
        }

        public static Curve ExtendEnd(this Curve curve, double dLen)
        {
            return curve.ExtendLength(dLen, false, true);
        }

        public static Curve ExtendLength(this Curve curve, double dLen)
        {
            return curve.ExtendLength(dLen, true, true);
        }

        /// <summary>
        /// 延长一个线的长度，注如果是弧线，则距离要转化为弧度
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="dLen"></param>
        /// <param name="blnStart"></param>
        /// <param name="blnEnd"></param>
        /// <returns></returns>
        public static Curve ExtendLength(this Curve curve, double dLen, bool blnStart, bool blnEnd)
        {
            // An unbound curve has no ends to move and is returned unchanged.
            if (!curve.IsBound) { return curve; }

            double dPs = curve.GetEndParameter(0);
            double dPe = curve.GetEndParameter(1);
            Curve newCurve = null;
            if (curve is Arc)
            {
                // Arc parameters are angles, so the length becomes radians by dividing by the
                // radius: radius 10 and dLen 5 give 0.5 rad at each extended end. Line parameters
                // are used as lengths directly.
                dLen = dLen / (curve as Arc).Radius;
            }
            // The start parameter moves back and the end parameter moves forward, so a negative
            // dLen shortens the curve instead.
            dPs = blnStart ? dPs - dLen : dPs;
            dPe = blnEnd ? dPe + dLen : dPe;
            XYZ ps = curve.Evaluate(dPs, false);
            XYZ pe = curve.Evaluate(dPe, false);
            if (curve is Line)
            {
                // A line is rebuilt from the moved ends, and an arc through those ends and the
                // arc's MiddlePoint(ps, pe). Any other bound curve type yields null.
                return LineExtend.CreateBoundExt(ps, pe);
            }
            else if (curve is Arc)
            {
                newCurve = Arc.Create(ps, pe, (curve as Arc).MiddlePoint(ps, pe));
            }

            return newCurve;
        }

        /// <summary>
        /// 重构曲线的起点
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="startPoint"></param>
        /// <returns></returns>
        public static Curve NewStartPoint(this Curve curve, XYZ startPoint)
        {
            // Keeps the current end and rebuilds through NewStartAndEnd; NewEndPoint below keeps
            // the start in the same way.
            return curve.NewStartAndEnd(startPoint, curve.EndPoint());
        }

        /// <summary>
        /// 重构曲线的终点
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static Curve NewEndPoint(this Curve curve, XYZ endPoint)
        {
            return curve.NewStartAndEnd(curve.StartPoint(), endPoint);
        }

        /// <summary>
        /// 通过判断照成曲线特征的点和曲线的自身特征来重构一条曲线
        /// </summary>
        public static Curve NewStartAndEnd(this Curve curve, XYZ startPoint, XYZ endPoint)
        {
            // A null point keeps the curve's current one.
            if (startPoint == null) { startPoint = curve.StartPoint(); }
            if (endPoint == null) { endPoint = curve.EndPoint(); }
            if (curve is Line)
            {
                // Coinciding ends at zero tolerance would give a zero-length line, so the original
                // line is returned instead.
                if (!startPoint.IsEqual(endPoint, 0))
                {
                    return LineExtend.CreateBoundExt(startPoint, endPoint);
                }
                else
                    return curve;
            }
            else if (curve is Arc)
            {
                Arc arc = (curve as Arc);
                //如果起点、终点的两点距离、中心点距离的点到曲线，以及起也点和终点都不相等，则认定曲线可重构
                if (startPoint.FindDistance(arc.Center).IsEqual(arc.Radius, 0) &&
                    endPoint.FindDistance(arc.Center).IsEqual(arc.Radius, 0) &&
                    !startPoint.IsEqual(endPoint, 0)
                    )
                {
                    // Both new points must lie exactly on the arc's circle, at zero tolerance, and
                    // must differ. Otherwise the original arc comes back unchanged, as does any
                    // curve that is neither a line nor an arc.
                    return Arc.Create(startPoint, endPoint, (arc).MiddlePoint(startPoint, endPoint));
                }
            }

            return curve;
        }

        /// <summary>
        /// Get all polygon vertices of the curve.
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static List<XYZ> GetPoints(this Curve curve)
        {
            List<XYZ> points = new List<XYZ>();
            // A null curve yields an empty list rather than null.
            if (curve == null)
                return points;

            Line line = curve as Line;
            if (line != null)
            {
                points.Add(line.StartPoint());
                points.Add(line.EndPoint());
            }
            else
            {
                // Non-line curves are sampled with Revit's Tessellate, which approximates the
                // curve by a polyline of points.
                IList<XYZ> pl = curve.Tessellate();
                if (pl != null)
                {
                    points.AddRange(pl);
                }
            }
            return points;
        }

        /// <summary>
        /// Judge if two lines are not joined.
        /// </summary>
        /// <param name="baseLine"></param>
        /// <param name="refLine"></param>
        /// <returns></returns>
        public static bool IsNoJoin(this Line baseLine, Line refLine)
        {
            XYZ bsPoint = baseLine.StartPoint();
            double lenBaseMin = 0;
            double lenBaseMax = baseLine.Length;
            // Both ends of refLine are projected onto baseLine's direction as distances from
            // baseLine's start, so baseLine covers 0 to Length on that axis.
            double lenRefMin = refLine.StartPoint().Subtract(bsPoint).DotProduct(baseLine.Direction);
            double lenRefMax = refLine.EndPoint().Subtract(bsPoint).DotProduct(baseLine.Direction);
            // Not joined when refLine's projected range lies wholly past either end of that span.
            // Example: base length 10 with ref projections 12 and 15 gives a minimum of 12, above
            // 10, so true; projections 8 and 15 overlap the base range and give false.
            if (System.Math.Min(lenRefMin, lenRefMax) > lenBaseMax || System.Math.Max(lenRefMin, lenRefMax) < lenBaseMin)
                return true;

            return false;
        }
    }
}
