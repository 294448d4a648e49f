/*
 * Extension methods on Revit Arc objects for moving arcs to a new height, changing their radius,
 * splitting, joining, comparing and measuring them. Several rebuilding methods go through angle
 * pairs: GetArcAngle or GetArcAngle2D turn an arc into a start and end angle with the end kept
 * above the start, and Arc.Create with a center, radius and two basis vectors turns such a pair
 * back into an arc. GetArcTransform supplies the in-plane frame for those angles. The three-point
 * form of Arc.Create is used where the endpoints and a through-point are already known. Several
 * methods return null rather than an arc when the inputs cannot be combined.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using QUAVADOR.RevitUtils.Geometry;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitAPI;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class ArcExtend
    {
        /// <summary>
        /// 将弧的Z坐标设为指定值
        /// 当起点和终点重合的时候，返回 null
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="dZ"></param>
        /// <returns></returns>
        public static Arc NewZ(this Arc arc, double dZ)
        {
            // Start, end and the MiddlePoint through-point are each moved to height dZ and passed
            // to the three-point Arc.Create, so the result keeps the arc's plan shape. When the
            // moved endpoints coincide there is no three-point arc to build, so null is returned.
            XYZ pntStart = arc.StartPoint().NewZ(dZ);
            XYZ pntEnd = arc.EndPoint().NewZ(dZ);
            if (pntStart.IsEqual(pntEnd))
                return null;
            XYZ pntCenter = arc.MiddlePoint().NewZ(dZ);
            return Arc.Create(pntStart, pntEnd, pntCenter);
        }

        public static Arc AddZ(this Arc arc, double dZ)
        {
            // The shift is measured from the center's height, so for an arc in a horizontal plane
            // it is a plain vertical move: a center at Z 3 with dZ 2 gives NewZ(5).
            double cz = arc.Center.Z;
            double nZ = cz + dZ;
            return arc.NewZ(nZ);
        }

        /// <summary>
        /// 判断圆弧是否相交 
        /// </summary>
        /// <param name="arc0"></param>
        /// <param name="arc1"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static bool IsArcOverLap(this Autodesk.Revit.DB.Arc arc0, Arc arc1, ref Arc arc)
        {
            // IsOverlapOfTwoArc fills these two points with the ends of the shared part; they are
            // only read when the arcs are not reported separate.
            XYZ startPointIntersection = XYZ.Zero;
            XYZ endPointIntersection = XYZ.Zero;
            XYZ centerCircle = arc0.Center;
            Geometry.Geometry.OverlapType overlapType = Geometry.Geometry.IsOverlapOfTwoArc(arc0.StartPoint(), arc0.EndPoint(), centerCircle, arc0.Normal, arc1.StartPoint(), arc1.EndPoint(), arc1.Center, arc1.Normal, ref startPointIntersection, ref endPointIntersection);
            if (overlapType != Geometry.Geometry.OverlapType.Separate)
            {
                double actualRadius = arc0.Radius;
                // The overlap is rebuilt on arc0's center and radius from the angles of its two
                // end points. When IsThan reports the start angle as larger, the end is pushed one
                // turn on, so 5.5 and 0.5 rad become 5.5 and about 6.78, keeping the sweep
                // positive.
                double startAngle = Geometry.Geometry.GetAngle(centerCircle, startPointIntersection);
                double endAngle = Geometry.Geometry.GetAngle(centerCircle, endPointIntersection);
                if (startAngle.IsThan(endAngle))
                    endAngle = endAngle + 2 * Math.PI;
                // BasisX and BasisY place the result in a plane parallel to XY through the center,
                // whatever plane the input arcs lie in.
                arc = Arc.Create(centerCircle, actualRadius, startAngle, endAngle, XYZ.BasisX, XYZ.BasisY);
                return true;
            }
            return false;
        }


        /// <summary>
        /// 更改半径
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="newRadius"></param>
        /// <returns></returns>
        public static Arc NewRadius(this Arc arc, double newRadius)
        {
            XYZ startPoint = arc.StartPoint();
            XYZ endPoint = arc.EndPoint();
            XYZ centerPoint = arc.Center;
            XYZ normal = arc.Normal;
            // Arcs whose normal is not +Z have their endpoints swapped, so both angles can be
            // counted counterclockwise about +Z from global X, matching the XY basis passed to
            // Arc.Create below. Only the radius changes; the center and end angles are reused.
            if (!normal.Normalize().IsEqual(XYZ.BasisZ))
            {
                XYZ temp = startPoint;
                startPoint = endPoint;
                endPoint = temp;
            }
            double startAngle = Geometry.Geometry.GetAngle(centerPoint, startPoint);
            double endAngle = Geometry.Geometry.GetAngle(centerPoint, endPoint);
            // An end angle below the start gains 2π, as in IsArcOverLap.
            if (startAngle.IsThan(endAngle))
                endAngle = endAngle + 2 * Math.PI;
            return Arc.Create(centerPoint, newRadius, startAngle, endAngle, XYZ.BasisX, XYZ.BasisY);
        }

        /// <summary>
        /// 按照点对圆弧进行打断
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static List<Arc> BreakArcByPoint(this Arc arc, XYZ pt)
        {
            List<Arc> arcList = new List<Arc>();
            XYZ startPoint = arc.StartPoint();
            XYZ endPoint = arc.EndPoint();
            // A point on either end leaves nothing to split, so the original arc comes back alone
            // in the list.
            if (pt.IsEqual(startPoint) || pt.IsEqual(endPoint))
            {
                arcList.Add(arc);
                return arcList;
            }
            // pt is taken to lie on the arc. Only its direction from the center is used, so its
            // distance from the center does not matter.
            double pnAng = pt.Subtract(arc.Center).QuadrantAngle();
            double startAngle, endAngle;
            arc.GetArcAngle(out startAngle, out endAngle);
            // GetArcAngle returns an end at or above the start, possibly beyond 2π. A point angle
            // below the start is moved one turn on so it falls between them: with start 5.5 and
            // end 6.78, a point at 0.2 rad becomes 6.48.
            if (startAngle > pnAng)
            {
                pnAng += 2 * Math.PI;
            }
            // The two pieces share pnAng, so they meet at pt and together cover the original span,
            // rebuilt in the XY basis.
            Arc newArc1 = Arc.Create(arc.Center, arc.Radius, startAngle, pnAng, XYZ.BasisX, XYZ.BasisY);
            Arc newArc2 = Arc.Create(arc.Center, arc.Radius, pnAng, endAngle, XYZ.BasisX, XYZ.BasisY);
            arcList.Add(newArc1);
            arcList.Add(newArc2);

            return arcList;
        }

        /// <summary>
        /// 圆心角
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static double CenterAngle(this Arc arc)
        {
            XYZ StartPoint = arc.StartPoint();
            XYZ endPoint = arc.EndPoint();
            // AngleOnPlaneTo measures counterclockwise about the normal, from 0 up to 2π, so the
            // result is the sweep from start to end; coinciding endpoints give 0.
            return (StartPoint - arc.Center).AngleOnPlaneTo(endPoint - arc.Center, arc.Normal);
        }

        /// <summary>
        /// 检查弧线处理如果是整圆的拆解为半圆
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static List<Curve> CircleToArcs(this Arc arc)
        {
            List<Curve> pieces = new List<Curve>();
            //如果弧线是绑定的 那么直接返回（弧线本身不是一个封闭的曲线）
            if (arc.IsBound)
            {
                pieces.Add(arc);
                return pieces;
            }

            // An unbound arc is a full circle. It is cut into two halves, 0 to π and π to 2π, on a
            // plane through the center with the arc's normal, so each piece is bound.
            Plane plain = RevitApiBaseDll.NewPlane(arc.Normal, arc.Center);//弧线的平面 方位和弧线保持一致
            pieces.Add(Arc.Create(plain, arc.Radius, 0, Math.PI));
            pieces.Add(Arc.Create(plain, arc.Radius, Math.PI, 2 * Math.PI));
            return pieces;
        }

        /// <summary>
        /// 合并支持不相交曲线。
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static Curve CombinDisjiont(this Arc curve1, Arc curve2, bool IsUnite)
        {
            // Null comes back when curve2 is missing, when either arc is unbound, or when
            // IsOnCurve rejects the pair.
            if ((null == curve2 || !curve1.IsBound) || (!curve2.IsBound || !curve1.IsOnCurve(curve2)))
                return null;

            Autodesk.Revit.DB.Curve curve;
            // curve2 is reversed where needed, so both run the same way and curve2's start is the
            // first point past the gap after curve1's end.
            if (curve1.SameDirection(curve2))
                curve = curve2;
            else
                curve = curve2.Reverse();//反向找到相同方向的点。

            if (curve1.IsContain(curve.StartPoint()))
                return null;//如果相交了表明不是分离的曲线。

            Curve unionCurve = null;
            XYZ startCurve1 = curve1.StartPoint();
            XYZ endCurve1 = curve1.EndPoint();
            XYZ startCurve2 = curve.StartPoint();
            XYZ endCurve2 = curve.EndPoint();
            if (IsUnite)
            {
                // When curve1 also holds curve2's end, the two arcs close the circle, so an
                // unbound copy of curve1 is returned. Otherwise a three-point arc runs from
                // curve1's start to curve2's end through curve1's end, bridging the gap.
                if (curve1.IsContain(endCurve2))
                {
                    unionCurve = curve1.Clone();
                    unionCurve.MakeUnbound();
                    return unionCurve;
                }
                else
                {
                    return Arc.Create(startCurve1, endCurve2, endCurve1);
                }
            }
            else
            {
                // With IsUnite false only the gap comes back: the arc from curve1's end to
                // curve2's start, through the point the MiddlePoint overload in this class finds
                // between them.
                return Arc.Create(endCurve1, startCurve2, curve1.MiddlePoint(endCurve1, startCurve2));
            }
        }

        #region 弧

        /// <summary>
        /// 圆弧结合（弧1和弧2不一定能相交 弧和弧1与弧2大小无要求） ，传入参数已经满足完全结合的条件
        /// </summary>
        /// <param name="arc1"></param>
        /// <param name="arc2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static Arc CombineArc(this Arc arc1, Arc arc2, double tolerance = 0.0)
        {
            // Defaults to a union of the two arcs.
            return arc1.CombineArc(arc2, true, tolerance);
        }

        public static Arc CombineArc(this Arc arc1, Arc arc2, bool isUnite, double tolerance = 0.0)
        {
            // IsOnLine must accept the pair, otherwise null.
            if (!arc1.IsOnLine(arc2, tolerance))
                return null;

            // Arcs with a downward normal are reversed first, so both run about an upward normal
            // and GetArcAngle2D measures them the same way.
            if (arc1.Normal.Z < 0)
                arc1 = arc1.Reverse().GetArc();
            if (arc2.Normal.Z < 0)
                arc2 = arc2.Reverse().GetArc();


            double startAngle = 0, endAngle = 0;
            double startAngleRef = 0, endAngleRef = 0;

            // GetArcAngle2D gives angles from global X about +Z with the start at or below the
            // end; the start may be negative.
            arc1.GetArcAngle2D(ref startAngleRef, ref endAngleRef);
            double startAngleRef2 = 0, endAngleRef2 = 0;
            arc2.GetArcAngle2D(ref startAngleRef2, ref endAngleRef2);

            if (isUnite)
            {
                // A union takes the smaller start and the larger end, so 0..π/2 with π/4..π gives
                // 0..π. Equal start and end mean the arcs close the circle together, which is
                // built as 0 to 2π − 0.001, a span just short of a full turn.
                startAngle = startAngleRef < startAngleRef2 ? startAngleRef : startAngleRef2;
                endAngle = endAngleRef < endAngleRef2 ? endAngleRef2 : endAngleRef;


                if (startAngle.IsEqual(endAngle))
                {
                    startAngle = 0;
                    endAngle = 2 * Math.PI - 0.001;//将角度设为整圆
                }
            }
            else
            {
                // Without union only nesting is accepted. If one arc holds both ends of the other,
                // the inner arc's angles are taken; any other arrangement returns null.
                if (arc1.IsContain(arc2.StartPoint(), tolerance))//包含起点
                {
                    if (!arc1.IsContain(arc2.EndPoint(), tolerance))
                        return null;
                    startAngle = startAngleRef2;
                    endAngle = endAngleRef2;
                }
                else if (arc2.IsContain(arc1.StartPoint(), tolerance))
                {
                    if (!arc2.IsContain(arc1.EndPoint(), tolerance))
                        return null;
                    startAngle = startAngleRef;
                    endAngle = endAngleRef;
                }
                else
                    return null;
            }
            // C# % keeps the sign, so a negative start stays negative. A start at or above the end
            // then moves back one turn, and a span over 2π loses a turn from the end: 6.0 and 6.78
            // become 6.0 and 0.50, then −0.28 and 0.50.
            startAngle = startAngle % (2 * Math.PI);
            endAngle = endAngle % (2 * Math.PI);
            if (startAngle.IsThanEq(endAngle))
            {
                startAngle -= 2 * Math.PI;
            }
            if (endAngle - startAngle > 2 * Math.PI)
            {
                endAngle -= 2 * Math.PI;
            }
            // A span within 0.001 of a whole number of turns is treated as a full circle.
            double diff = Math.Abs(endAngle - startAngle) % (2 * Math.PI);
            if (diff.IsZero(0.001))
            {
                startAngle = 0;
                endAngle = 2 * Math.PI - 0.001;
            }


            // For a +Z normal, GetArcTransform gives global X and Y as its basis, the same frame
            // the angles were measured in.
            Autodesk.Revit.DB.Transform transform = arc1.GetArcTransform();
            return Arc.Create(arc1.Center, arc1.Radius, startAngle, endAngle, transform.BasisX, transform.BasisY);
        }


        public static Arc CombineArc2(this Arc arc1, Arc arc2, double tolerance = 0.0)
        {
            // Defaults to a union.
            return arc1.CombineArc2(arc2, true, tolerance);
        }

        public static Arc CombineArc2(this Arc arc1, Arc arc2, bool isUnite, double tolerance = 0.0)
        {
            if (!arc1.IsOnLine(arc2, tolerance))
                return null;

            if (arc1.Normal.Z < 0)
                arc1 = arc1.Reverse().GetArc();
            if (arc2.Normal.Z < 0)
                arc2 = arc2.Reverse().GetArc();

            double startAngle = 0, endAngle = 0;
            double startAngle_Arc1 = 0, endAngle_Arc1 = 0;
            // GetArcAngle is used here instead of GetArcAngle2D, so the end angle stays at or
            // above the start and may pass 2π.
            arc1.GetArcAngle(out startAngle_Arc1, out endAngle_Arc1);
            double startAngle_Arc2 = 0, endAngle_Arc2 = 0;
            arc2.GetArcAngle(out startAngle_Arc2, out endAngle_Arc2);

            if (isUnite)
            {
                startAngle = startAngle_Arc1 < startAngle_Arc2 ? startAngle_Arc1 : startAngle_Arc2;
                endAngle = endAngle_Arc1 < endAngle_Arc2 ? endAngle_Arc1 : endAngle_Arc2;
                
                arc1.SortPoints(arc1.StartPoint(), arc1.EndPoint(), arc2.StartPoint(), arc2.EndPoint());
                // Default union ends: the start of the arc with the smaller start angle, and the
                // end of the arc with the larger end angle. The checks below replace these where
                // they can.
                XYZ startPoint = startAngle_Arc1 < startAngle_Arc2 ? arc1.StartPoint() : arc2.StartPoint();
                XYZ endPoint = endAngle_Arc1 > endAngle_Arc2 ? arc1.EndPoint() : arc2.EndPoint();
                // If the arcs match, or one holds the other's ends and middle, the larger arc is
                // the union and is returned as is.
                if (arc1.IsEqual(arc2, tolerance))
                    return arc1;
                if (arc1.IsContain(arc2.StartPoint(), tolerance) && arc1.IsContain(arc2.EndPoint(), tolerance) && arc1.IsContain(arc2.MiddlePoint(), tolerance))
                    return arc1;
                if (arc2.IsContain(arc1.StartPoint(), tolerance) && arc2.IsContain(arc1.EndPoint(), tolerance) && arc2.IsContain(arc1.MiddlePoint(), tolerance))
                    return arc2;
                // When each arc holds both ends of the other, together they wrap the whole circle.
                // Start and end are set to the same point so the full-circle branch below is
                // taken.
                if (arc2.IsContain(arc1.StartPoint(), tolerance) && arc2.IsContain(arc1.EndPoint(), tolerance) && arc1.IsContain(arc2.StartPoint(), tolerance) && arc1.IsContain(arc2.EndPoint(), tolerance))
                {
                    startPoint = arc1.StartPoint();
                    endPoint = arc1.StartPoint();
                }
                else
                {
                    // Endpoints lying on the other arc are the joints of the overlap. Dropping
                    // them leaves the two outer ends: arcs 0°..90° and 60°..150° lose 90° and 60°
                    // and keep 0° and 150°. If not exactly two remain, the defaults above stay.
                    var leftPts = new List<XYZ>() { arc1.StartPoint(), arc1.EndPoint(), arc2.StartPoint(), arc2.EndPoint() };
                    //将交点从点组中移出
                    leftPts.RemoveAll(p =>
                    {
                        if (arc1.IsEndPoint(p, tolerance) && arc2.IsContain(p, tolerance)) return true;
                        if (arc2.IsEndPoint(p, tolerance) && arc1.IsContain(p, tolerance)) return true;
                        return false;
                    });
                    if (leftPts.Count == 2)
                    {
                        startPoint = leftPts[0];
                        endPoint = leftPts[1];
                    }
                }
                // arc1's middle lies on the union because arc1 is part of it, so it serves as the
                // through-point for the three-point arc.
                var mp = arc1.MiddlePoint();
                if (startPoint.IsEqual(endPoint))
                {
                    startAngle = 0;
                    endAngle = 2 * Math.PI - 0.001;//将角度设为整圆
                }
                else
                {
                    return Arc.Create(startPoint, endPoint, mp);
                }
            }
            else
            {
                // Same nesting rule as in CombineArc.
                if (arc1.IsContain(arc2.StartPoint(), tolerance))//包含起点
                {
                    if (!arc1.IsContain(arc2.EndPoint(), tolerance))
                        return null;
                    startAngle = startAngle_Arc2;
                    endAngle = endAngle_Arc2;
                }
                else if (arc2.IsContain(arc1.StartPoint(), tolerance))
                {
                    if (!arc2.IsContain(arc1.EndPoint(), tolerance))
                        return null;
                    startAngle = startAngle_Arc1;
                    endAngle = endAngle_Arc1;
                }
                else
                    return null;
            }
            // Unlike CombineArc, a start at or above the end pushes the end one turn on rather
            // than the start back. A span within 0.001 of a whole turn again becomes the near-full
            // circle.
            startAngle = startAngle % (2 * Math.PI);
            endAngle = endAngle % (2 * Math.PI);
            if (startAngle.IsThanEq(endAngle))
            {
                endAngle += 2 * Math.PI;//带方向的角度
            }
            double diff = (endAngle - startAngle) % (2 * Math.PI);
            if (diff.IsZero(0.001))
            {
                startAngle = 0;
                endAngle = 2 * Math.PI - 0.001;
            }
            Autodesk.Revit.DB.Transform transform = arc1.GetArcTransform();
            //这里直接使用Arc.Create方法，而不使用 Arc.CreateBound方法。
            //有时候起点终点相同的闭合合曲线，是作为&开放&曲线来构造的。导致IsClosed判断不对。
            return Arc.Create(arc1.Center, arc1.Radius, startAngle, endAngle, transform.BasisX, transform.BasisY);
        }

        #endregion

        /// <summary>
        /// 获得弧的角度。起始角度，与终止角度。
        /// 由于弧的方向可能与自身的Normal法向量方向相反，造成起始角度较大。
        /// 故计算后缀起始角度，直到start小于end
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="dStartAngle"></param>
        /// <param name="dEndAngle"></param>
        public static void GetArcAngle(this Arc arc, out double dStartAngle, out double dEndAngle)
        {
            // Start and end are taken as unit directions from the center.
            XYZ pntStart = arc.StartPoint().Subtract(arc.Center).Normalize();//起点方位
            XYZ pntEnd = arc.EndPoint().Subtract(arc.Center).Normalize();//终点方位
            //如果方向冲下，反向取方向向量。
            XYZ pntMid = arc.MiddlePoint().Subtract(arc.Center);
            // The directions are swapped when the normal is −Z, or when, measured about the
            // normal, the end comes before the middle.
            if (arc.Normal.IsEqual(-XYZ.BasisZ) || pntStart.AngleOnPlaneTo(pntEnd, arc.Normal).IsLess(pntStart.AngleOnPlaneTo(pntMid, arc.Normal)))
            {
                pntStart = arc.EndPoint().Subtract(arc.Center).Normalize();//重置起点坐标
                pntEnd = arc.StartPoint().Subtract(arc.Center).Normalize();
            }

            // A frame built from a −Z normal is replaced by the identity, so angles are then
            // measured from global X about +Z, consistent with the swap above.
            Transform transform = arc.GetArcTransform();
            if (transform.BasisZ.IsEqual(-XYZ.BasisZ))
            {
                transform = Transform.Identity;
            }
            dStartAngle = pntStart.QuadrantAngle(transform.BasisX, transform.BasisZ);
            dEndAngle = pntEnd.QuadrantAngle(transform.BasisX, transform.BasisZ);

            // An end below the start gains 2π, so 5.5 and 0.5 give 5.5 and about 6.78, and callers
            // can rely on start ≤ end.
            if (dStartAngle > dEndAngle)
            {
                dEndAngle = dEndAngle + 2 * Math.PI;
            }
        }

        public static void GetArcAngle2D(this Arc arc, ref double startAngle, ref double endAngle)
        {
            XYZ StartPoint = arc.StartPoint();
            XYZ endPoint = arc.EndPoint();
            XYZ center = arc.Center;
            // Both angles are measured counterclockwise about +Z from global X, each from 0 up to
            // 2π, on the arc's projection onto the XY plane.
            startAngle = XYZ.BasisX.AngleOnPlaneTo(StartPoint - center, XYZ.BasisZ);
            endAngle = XYZ.BasisX.AngleOnPlaneTo(endPoint - center, XYZ.BasisZ);
            // For a normal of −Z (within IsEqual) the arc runs clockwise seen from above, so its
            // end is the counterclockwise start and the two are swapped.
            if (arc.Normal.Z.IsEqual(-1))//如果圆方向往下 则角度方向变换，故需要重新计算
            {
                endAngle = XYZ.BasisX.AngleOnPlaneTo(StartPoint - center, XYZ.BasisZ);
                startAngle = XYZ.BasisX.AngleOnPlaneTo(endPoint - center, XYZ.BasisZ);
            }
            // Here the start, not the end, moves back a turn: 3π/2 and π/4 become −π/2 and π/4.
            if (startAngle > endAngle)
            {
                startAngle = startAngle - 2 * Math.PI;
            }
        }


        /// <summary>
        /// 计算bulge，点由此点及其以后的顶点组成。从该顶点到下一个顶点定义凸度。直线可用零表示，顺时针半圆可用-1表示，逆时针半圆可用1表示。
        /// 技巧来源：https://forums.autodesk.com/t5/revit-api-forum/is-arc-s-bulge-attribute-negative-or-positive/td-p/8568137
        /// 另见：https://www.revitapidocs.com/2021.1/42d1b217-beac-a57d-6dc7-3a44fec817a6.htm
        /// </summary>
        /// <returns></returns>
        public static double GetArcBulge(this Arc arc)
        {
            XYZ StartPoint = arc.StartPoint();
            XYZ endPoint = arc.EndPoint();
            XYZ centerPoint = arc.Center;
            // Coinciding endpoints give a bulge of 0.
            if (endPoint.IsEqual(StartPoint))
                return 0;
            XYZ startVector = StartPoint - centerPoint;
            XYZ endVector = endPoint - centerPoint;

            // Arcs in a horizontal plane are measured about +Z whatever the sign of their normal,
            // so the bulge sign shows the direction seen from above. Tilted arcs use their own
            // normal.
            XYZ direction = XYZ.BasisZ;
            if (!arc.Normal.IsParallel(XYZ.BasisZ))
                direction = arc.Normal;
            double angle = startVector.AngleOnPlaneTo(endVector, direction);
            // The angle is brought into (−π, π] and quartered. A counterclockwise quarter turn
            // gives tan(π/8) ≈ 0.414, a clockwise one tan(−π/8) ≈ −0.414.
            if (angle.IsThan(Math.PI))
                angle -= 2 * Math.PI;
            double bulge = Math.Tan(angle / 4);
            // A half circle measures π either way round, so it always gives 1. A downward normal
            // marks it clockwise and turns it into −1.
            if (bulge.IsEqual(1) && arc.Normal.Z < 0)
                bulge = -bulge;
            return bulge;
        }

        /// <summary>
        /// 根据起点和终点坐标 返回弧线长度
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static double GetArcLen(this Arc arc, XYZ startPoint, XYZ endPoint)
        {
            // The angle runs counterclockwise about the normal from startPoint to endPoint, so
            // order matters: with radius 2, a quarter turn gives π, while swapping the points
            // gives 3π.
            double dAngle = (startPoint - arc.Center).AngleOnPlaneTo(endPoint - arc.Center, arc.Normal);
            return (dAngle * arc.Radius);
        }

        /// <summary>
        /// 按照指定长度拆分弧线
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="dSectLen"></param>
        /// <returns></returns>
        public static List<Curve> GetArcLines(this Arc arc, double dSectLen)
        {
            List<Curve> curverList = new List<Curve>();
            // A zero section length falls back to 1000 before ToApi converts it. The piece count
            // is the length over the section, rounded down, so 10 over 3 gives 3. An arc shorter
            // than one section is still split into two.
            if (dSectLen == 0) dSectLen = 1000;
            dSectLen = dSectLen.ToApi();//转换为API内部单位制
            int nPieceCount = (int)(arc.Length / dSectLen);//拆分的段数
            if (nPieceCount == 0) nPieceCount = 2;
            XYZ[] pntArray = arc.GetDividePoints(nPieceCount);
            // Consecutive points from GetDividePoints are joined by straight lines, so the arc is
            // approximated by chords.
            for (int i = 0; i < pntArray.Length - 1; i++)
            {
                curverList.Add(pntArray[i].NewLine(pntArray[i + 1]));
            }
            return curverList;
        }

        /// <summary>
        /// 获得以当前Arc法向量作为变换坐标的变换
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static Transform GetArcTransform(this Arc arc)
        {
            Transform transform = Transform.Identity;
            // The frame's Z is the normal. Global X seeds the X axis unless the normal lies along
            // ±X, where Y is used, since a seed parallel to Z gives a zero cross product. Y = Z ×
            // seed and then X = Y × Z make the axes perpendicular; a +Z normal returns global X
            // and Y.
            transform.BasisZ = arc.Normal;//通过圆的法向量定坐标系。
            transform.BasisX = transform.BasisZ.IsEqual(XYZ.BasisX) || transform.BasisZ.IsEqual(-XYZ.BasisX) ? XYZ.BasisY : XYZ.BasisX;
            transform.BasisY = transform.BasisZ.CrossProduct(transform.BasisX).Normalize();
            transform.BasisX = transform.BasisY.CrossProduct(transform.BasisZ).Normalize();
            return transform;
        }

        public static double GetStartAngle(this Arc arc, XYZ pt)
        {
            // Counterclockwise angle about the normal from the start direction to pt's direction,
            // from 0 up to 2π.
            XYZ startUnit = arc.StartUnitVector();
            XYZ ptUnit = arc.UnitVector(pt);
            return startUnit.AngleOnPlaneTo(ptUnit, arc.Normal);
        }

        /// <summary>
        /// 比较弧线，若方向共线 或共长 则认为相同
        /// </summary>
        /// <param name="arc1"></param>
        /// <param name="arc2"></param>
        /// <param name="useDirection"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsEqual(this Arc arc1, Arc arc2, bool useDirection = false, double tolerance = 0.0)
        {
            // Endpoints are compared only when both arcs are bound. If either is unbound, as a
            // full circle is, only center and radius count.
            if (arc1.IsBound && arc2.IsBound)
            {
                // useDirection demands matching start, end and normal. Without it, equal or
                // swapped endpoints are not enough: two arcs of one circle share endpoints, and so
                // can arcs of different radii, so the middle points decide.
                if (useDirection)
                {
                    return arc1.StartPoint().IsEqual(arc2.StartPoint(), tolerance) && arc1.EndPoint().IsEqual(arc2.EndPoint(), tolerance) && arc1.Normal.IsEqual(arc2.Normal);
                }
                // 先采用起始点来比较，快速排除大部分(不使用方向的比较)
                if (!arc1.StartPoint().IsEqual(arc2.StartPoint(), tolerance) || !arc1.EndPoint().IsEqual(arc2.EndPoint(), tolerance))
                {
                    // 反方向比较不使用同向比较
                    if (!arc1.StartPoint().IsEqual(arc2.EndPoint(), tolerance) || !arc1.EndPoint().IsEqual(arc2.StartPoint(), tolerance))
                        return false;
                }
                // 再比较中点以确定精确性
                return arc1.MiddlePoint().IsEqual(arc2.MiddlePoint(), tolerance);
            }
            // 若为不封闭的整圆，比较中心和半径
            return arc1.Center.IsEqual(arc2.Center, tolerance) && arc1.Radius.IsEqual(arc2.Radius, tolerance);
        }
        public static bool IsEqual2(this Arc arc1, Arc arc2, bool useDirection = false, double tolerance = 0.0)
        {
            // Both arcs are flattened to Z = 0 by NewZ before an IsEqual overload compares them,
            // so arcs differing only in height match.
            return arc1.NewZ(0).IsEqual(arc2.NewZ(0), tolerance);
        }
        /// <summary>
        /// 判断弧线是否是平行弧线(一般是等距离偏移弧线)
        /// </summary>
        /// <param name="arc1"></param>
        /// <param name="arc2"></param>
        /// <returns></returns>
        public static bool IsParallelArc(this Arc arc1, Arc arc2, bool hasDirection, double tolerance = 0.0)
        {
            // Arcs about one center in one plane count as parallel, whatever their radii, as offset
            // arcs are; otherwise the centers must lie along the normal, as for arcs stacked at
            // different heights.
            if (!arc1.IsSameCirque(arc2, hasDirection, tolerance))
            {
                // The unit direction between the centers must lie along arc1's normal, either way
                // round. With hasDirection the normals must also be equal; without it they are not
                // compared.
                XYZ centerDirection = (arc1.Center - arc2.Center).Normalize();
                if (hasDirection)
                {
                    if (!arc1.Normal.IsEqual(arc2.Normal)) return false;
                    if (!centerDirection.IsEqual(arc1.Normal))
                        return centerDirection.IsEqual(-arc1.Normal);
                    else
                        return true;
                }
                else
                {
                    if (!centerDirection.IsEqual(arc1.Normal))
                        return centerDirection.IsEqual(-arc1.Normal);
                }
            }
            // Reached when IsSameCirque accepts the pair, or in the undirected case when the
            // centers lie along +normal.
            return true;
        }
        /// <summary>
        /// 判断是否同一圆弧
        /// </summary>
        /// <param name="arc1"></param>
        /// <param name="arc2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsSameCircle(this Arc arc1, Arc arc2, bool hasDirection, double tolerance)
        {
            //1. 方向一致性问题
            if (!arc1.IsSameCirque(arc2,hasDirection))
                return false;
            //3. 半径一致性问题
            return arc1.Radius.IsEqual(arc2.Radius);
        }
        /// <summary>
        /// 判断是否是同一个圆
        /// </summary>
        /// <param name="arc1"></param>
        /// <param name="arc2"></param>
        /// <returns></returns>
        public static bool IsSameCirque(this Arc arc1, Arc arc2, bool hasDirection, double tolerance = 0.0)
        {
            //3.1 中心点一致性
            if (!arc1.Center.IsEqual(arc2.Center, tolerance * 5)) return false;

            //2. 如果两个圆弧都是有方向的 或则都是无方向的 则可以直接比较Normal
            if (hasDirection)
            {
                // With hasDirection the normals must be equal; otherwise opposite normals, as of a
                // reversed arc, also pass. The center check above uses five times the tolerance,
                // so 0.01 allows 0.05.
                return arc1.Normal.IsEqual(arc2.Normal, tolerance);
            }
            else
            {
                if (!arc1.Normal.IsEqual(arc2.Normal, tolerance))
                    return arc1.Normal.IsEqual(-arc2.Normal, tolerance);
                else
                    return true;
            }
        }

        /// <summary>
        /// 判断是否是同一个圆弧，半径不同得到的也是同一个圆弧
        /// </summary>
        /// <param name="arc1"></param>
        /// <param name="arc2"></param>
        /// <returns></returns>
        public static bool IsSameCirque2(this Arc arc1, Arc arc2, bool hasDirection, double tolerance = 0.0)
        {
            //3.1 中心点一致性
            if (!arc1.Center.IsEqual2(arc2.Center, tolerance * 5))
                return false;

            //2. 如果两个圆弧都是有方向的 或则都是无方向的 则可以直接比较Normal
            if (hasDirection)
            {
                // Same rules as IsSameCirque, except that the centers go through IsEqual2.
                return arc1.Normal.IsEqual(arc2.Normal, tolerance);
            }
            else
            {
                if (!arc1.Normal.IsEqual(arc2.Normal, tolerance))
                    return arc1.Normal.IsEqual(-arc2.Normal, tolerance);
                else
                    return true;
            }
        }

        /// <summary>
        /// 某个弧的中间点 针对当前弧线
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static XYZ MiddlePoint(this Arc arc, XYZ startPoint, XYZ endPoint)
        {
            // startPoint is rotated by half the counterclockwise angle about an axis through the
            // center along the normal. Start 0° and end 90° give 45°, while start 90° and end 0°
            // give 225°, on the far side.
            double dAngle = (startPoint - arc.Center).AngleOnPlaneTo(endPoint - arc.Center, arc.Normal);
            Transform transform = Transform.CreateRotationAtPoint(arc.Normal, dAngle / 2, arc.Center);
            return transform.OfPoint(startPoint);
        }

        /// <summary>
        /// 根据草图平面创建模型线
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="sp"></param>
        /// <returns></returns>
        public static ModelCurve NewModelCurveExt(this Arc arc, SketchPlane sp = null)
        {
            // Without a sketch plane, one is created through the arc's start point with its
            // normal. Like the model curve itself, this changes the document, so it needs an open
            // transaction.
            if (null == sp)
            {
                var plane = RevitApiBaseDll.NewPlane(arc.Normal, arc.StartPoint());
                sp = SketchPlane.Create(ExternalDataWrapper.Current.Doc, plane);
            }
            return ExternalDataWrapper.Current.DocCreater.NewModelCurve(arc, sp);
        }

        /// <summary>
        /// 在圆弧平面内偏移圆弧
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static Arc Offset(this Arc arc, double dValue)
        {
            // `as Arc` yields null if the offset curve is not an Arc.
            XYZ normal = arc.Normal;
            // The normal is only the reference vector: the copy stays in the arc's plane and its
            // radius grows by dValue (shrinks if negative).
            return arc.CreateOffset(dValue, normal) as Arc;
        }

        /// <summary>
        /// 根据指定线的类型 确定相关的平面
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="curve"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Plane Plane(this Arc arc, Curve curve, Document doc)
        {
            // Only a Line gives a plane, through its own Plane extension with the arc; any other
            // curve type returns null.
            if (curve is Line)
                return (curve as Line).Plane(arc, doc);
            return null;
        }

        /// <summary>
        /// 获取起始点的单位向量 此处相对于圆心
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static XYZ StartUnitVector(this Arc arc)
        {
            // Unit direction from the center to the arc's start.
            return arc.StartPoint().Subtract(arc.Center).Normalize();
        }

        /// <summary>
        /// 返回点正交向量
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static XYZ TangentVector(this Arc arc, XYZ p)
        {
            // The normal crossed with the radial unit vector is perpendicular to both and points
            // counterclockwise about the normal: with normal +Z and pt on the +X side, it is +Y.
            return arc.Normal.CrossProduct(arc.UnitVector(p));
        }

        /// <summary>
        /// 返回点单位向量：点相对于中心
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static XYZ UnitVector(this Arc arc, XYZ pt)
        {
            // pt is not projected onto the arc's plane, so an off-plane point tilts the result.
            return pt.Subtract(arc.Center).Normalize();
        }
    }
}
