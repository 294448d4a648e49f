/*
 * Extension methods on Revit CurveArray and curve lists that draw boundary curves as detail or
 * model elements, reshape them, chain them into connected loops, and query their geometry.
 * Reshaping covers shifting in Z, splitting arcs, merging collinear pieces, trimming corners,
 * offsetting, and building a thick outline. Queries cover extents, nearest or farthest curve,
 * containment, equality and shape tests. Most methods convert to a List<Curve> with ToList, work
 * on the list, and convert back with ToCurveArray, so they return new arrays rather than editing
 * the input. The drawing methods take the document creator from ExternalDataWrapper.Current, so a
 * current document context must exist before they are called. IsRectangular and ReorderCurveLoop
 * rely on CombinCurve and the recursive GetCurveLoop walker.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Infrastructure;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class CurveArrayExtend
    {
        public static List<DetailCurve> DrawDetailLines(this CurveArray ca, View activeView)
        {
            // The creator comes from the shared ExternalDataWrapper.Current, so this only works
            // once that wrapper has been set up for the running document.
            ExternalDataWrapper data = ExternalDataWrapper.Current;
            List<DetailCurve> dcs = new List<DetailCurve>();
            // One detail curve is created per input curve, in array order, so the returned list
            // lines up index by index with the array.
            foreach (Curve c in ca)
            {
                DetailCurve dc = data.DocCreater.NewDetailCurve(activeView, c);
                dc.SetLineStyle(SysLineStyles.CurvesThinLines);
                dcs.Add(dc);
            }

            return dcs;
        }

        /// <summary>
        /// 给CurveArray增加Z值
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="dZ"></param>
        /// <returns></returns>
        public static CurveArray AddZ(this CurveArray ca, double dZ)
        {
            // Each curve is shifted through the Curve.AddZ extension into a fresh array, so the
            // input array and its curves are left as they were.
            CurveArray result = new CurveArray();
            foreach (Curve c in ca)
            {
                result.Append(c.AddZ(dZ));
            }
            return result;
        }

        /// <summary>
        /// 边界规整：1、把源Arc替换为多段Arc
        /// </summary>
        /// <remarks>把源Arc拆分为多段，这样避免计算关联错误</remarks>
        public static CurveArray Bound(this CurveArray ca)
        {
            CurveArray result = new CurveArray();
            foreach (Curve c in ca)
            {
                // Arcs are replaced in place by the pieces CircleToArcs returns, and all other
                // curves pass through unchanged, so the overall order of the boundary is kept.
                if (c is Arc)
                {
                    Arc arc = c as Arc;
                    List<Curve> CurveList = arc.CircleToArcs();
                    foreach (Curve a in CurveList)
                        result.Append(a);
                }
                else
                    result.Append(c);
            }
            return result;
        }
        /// <summary>
        /// 合并共线的曲线
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static CurveArray CombinCurve(this CurveArray ca, double tolerance = 0)
        {
            // Every curve not yet absorbed into a merge is handed to the recursive overload.
            // listDeal is shared across iterations, so a curve merged once is skipped later.
            // Example: A and B mergeable, C not: i=0 gives AB and marks A and B; i=1 skips B; i=2
            // finds no partner and returns C unchanged, giving [AB, C].
            List<Curve> listCurve = ca.ToList();
            List<Curve> listResult = new List<Curve>();
            List<Curve> listDeal = new List<Curve>();
            for (int i = 0; i < listCurve.Count; i++)
            {
                Curve curve = listCurve[i];
                if (!listDeal.Contains(curve))
                {
                    List<Curve> copyCurve = new List<Curve>();
                    // The candidate copy excludes the current curve so it is never tested against
                    // itself.
                    copyCurve.AddRange(listCurve);
                    copyCurve.Remove(curve);
                    Curve curveResult = CombinCurve(curve, copyCurve, listDeal, tolerance);
                    if (curveResult != null)
                        listResult.Add(curveResult);

                }

            }
            return listResult.ToCurveArray();
        }

        /// <summary>
        /// 递归合并共线的曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="listCurve"></param>
        /// <param name="listDeal"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static Curve CombinCurve(Curve curve, List<Curve> listCurve, List<Curve> listDeal, double tolerance = 0)
        {
            // Scans for the first unconsumed curve that IsOnLine accepts, combines the two, drops
            // that partner from the candidates and recurses with the merged curve. Recursion stops
            // when no partner is left. The last merged curve is returned, or the input curve if
            // nothing merged, so the result is never null here.
            Curve resultCurve = curve;
            Curve tempcurve = curve;
            foreach (Curve c in listCurve)
            {
                if (!listDeal.Contains(c))
                {

                    if (tempcurve.IsOnLine(c, tolerance))
                    {
                        Curve newCurve = tempcurve.Combine(c, tolerance);
                        List<Curve> newCurveList = new List<Curve>();
                        newCurveList.AddRange(listCurve);
                        newCurveList.Remove(c);
                        // Both pieces are recorded as consumed so neither the outer loop nor
                        // deeper recursion starts a merge from them again.
                        listDeal.Add(tempcurve);
                        listDeal.Add(c);
                        return CombinCurve(newCurve, newCurveList, listDeal, tolerance);

                    }

                }
            }
            return resultCurve;

        }
        /// <summary>
        /// 修正关联曲线
        /// </summary>
        ///<param name="ca"></param>
        ///<param name="dTolerance"></param>
        /// <remarks>这个其实只适合墙</remarks>
        public static CurveArray Correct(this CurveArray ca, double dTolerance = 0)
        {
            // Walks consecutive pairs, wrapping the last curve onto the first. Where one curve
            // ends within dTolerance of the next curve's start, both are lengthened by dTolerance
            // and then cut at their crossing point, closing small gaps and overshoots at corners.
            // Updated curves are written back, so later pairs see the corrected neighbours.
            List<Curve> curveList = new List<Curve>();
            curveList.AddRange(ca.ToList());
            for (int i = 0; i < curveList.Count; i++)
            {
                int next = i + 1;
                // The last curve is paired with index 0, which was already updated at i=0, so at
                // that step its start moves and its end keeps the earlier correction.
                if (i == curveList.Count - 1)
                    next = 0;
                Curve c1 = curveList[i];
                Curve c2 = curveList[next];
                if (c1.EndPoint().IsEqual(c2.StartPoint(), dTolerance))
                {
                    XYZ ptIntersect = 
                        c1.ExtendLength(dTolerance).GetIntersection(c2.ExtendLength(dTolerance));
                    // When the lengthened curves do not cross, the pair is left untouched.
                    if (ptIntersect != null)
                    {
                        Curve c1Result = c1.NewEndPoint(ptIntersect);
                        // A null from NewEndPoint or NewStartPoint leaves that curve as it was.
                        if (c1Result != null) curveList[i] = c1Result;
                        c1Result = c2.NewStartPoint(ptIntersect);
                        if (c1Result != null) curveList[next] = c1Result;
                    }
                }
            }
            return curveList.ToCurveArray();
        }

        /// <summary>
        /// curvearray里面最后一段curve的endpoint
        /// </summary>
        /// <param name="curveArray"></param>
        public static XYZ CurveArrayEndPoint(this CurveArray curveArray)
        {
            // Uses free end points, meaning ends touched by no other curve. If there are none, it
            // falls back to the free start points. When both lists are empty, as for a closed
            // chain, LastOrDefault yields null.
            var endPoints = curveArray.CurveArrayEndPoints();
            if (endPoints.IsNullOrEmptyExt())
                return curveArray.CurveArrayStartPoints().LastOrDefault();
            else
                return endPoints.LastOrDefault();
        }

        /// <summary>
        /// curveArray里面所有的endpoint集合
        /// </summary>
        private static List<XYZ> CurveArrayEndPoints(this CurveArray curveArray)
        {
            List<Curve> listCurve = curveArray.ToList();
            List<XYZ> endPoints = new List<XYZ>();
            foreach (Curve c in listCurve)
            {
                // An end is treated as connected when another curve starts or ends there. The
                // curve itself is excluded through a zero-tolerance IsEqual, which also excludes
                // any exact duplicate of it.
                if (listCurve.Find(p =>
                 {
                     if (p.IsEqual(c, 0)) return false;
                     if (p.StartPoint().IsEqual(c.EndPoint()))
                         return true;
                     return p.EndPoint().IsEqual(c.EndPoint());
                 }) == null)
                {
                    endPoints.Add(c.EndPoint());
                }
            }
            if (!endPoints.IsNullOrEmptyExt())
                endPoints.Sort(new XyzComparer(DirectionEnum.LeftRightTopBottom, false));
            return endPoints;
        }

        /// <summary>
        /// curvearray里面第一段curve的startpoint
        /// </summary>
        public static XYZ CurveArrayStartPoint(this CurveArray curveArray)
        {
            // Mirror of CurveArrayEndPoint: it takes the first free start point and falls back to
            // the first free end point, giving null when both lists are empty.
            var startPoints = curveArray.CurveArrayStartPoints();
            if (startPoints.IsNullOrEmptyExt())
                return curveArray.CurveArrayEndPoints().FirstOrDefault();
            else
                return startPoints.FirstOrDefault();
        }

        /// <summary>
        /// curveArray里面所有的startpoint集合
        /// </summary>

        private static List<XYZ> CurveArrayStartPoints(this CurveArray curveArray)
        {
            List<Curve> listCurve = curveArray.ToList();
            List<XYZ> resultArray = new List<XYZ>();
            foreach (Curve c in listCurve)
            {
                // A start counts as connected when another curve ends or starts at the same point;
                // self-matching is excluded as in CurveArrayEndPoints.
                if (listCurve.Find(p =>
                {
                    if (p.IsEqual(c, 0)) return false;
                    if (p.EndPoint().IsEqual(c.StartPoint()))
                        return true;
                    return p.StartPoint().IsEqual(c.StartPoint());
                }) == null)
                {
                    resultArray.Add(c.StartPoint());
                }
            }
            if (!resultArray.IsNullOrEmptyExt())
                resultArray.Sort(new XyzComparer(DirectionEnum.LeftRightTopBottom, false));
            return resultArray;
        }

        /// <summary>
        /// 求楼板的视线方向
        /// </summary>
        /// <param name="ca"></param>
        /// <returns></returns>
        public static XYZ FindFloorViewDirection(this CurveArray ca)
        {
            // Only the first curve is used, and its start-to-end direction stands for the whole
            // boundary, so the array needs at least one curve.
            Curve curve = ca[0];
            XYZ pt1 = curve.StartPoint();
            XYZ pt2 = curve.EndPoint();
            return pt1.FindDirection(pt2);
        }

        /// <summary>
        /// Recursively chains curves that share end points, starting at ptFirst. A curve that ends
        /// at the current point is reversed before being added, so every added curve runs forward
        /// along the chain. The walk stops when no unused curve touches the current point. The same
        /// listTempCurve object is mutated and returned. Example: A (0,0)→(1,0) and B (1,1)→(1,0)
        /// from (0,0): A is added, then B is reversed to (1,0)→(1,1) and the walk continues from
        /// (1,1).
        /// </summary>
        public static List<Curve> GetCurveLoop(List<Curve> listCurve, XYZ ptFirst, List<Curve> listTempCurve)
        {

            var work = listCurve.FindAll(p =>
            {
                if (p.StartPoint().IsEqual(ptFirst)) return true;
                if (p.EndPoint().IsEqual(ptFirst)) return true;
                return false;

            });
            if (work.Count > 0)
            {
                Curve curve = null;
                // On the first step nothing is used yet, so the first touching curve in list order
                // is taken. Later steps skip curves already in the chain, compared with IsEqual.
                if (listTempCurve.Count == 0)
                    curve = work[0];
                else
                    curve = work.Find(p => !(listTempCurve.Exists(q => q.IsEqual(p))));

                if (curve != null)
                {
                    XYZ ptStart = curve.StartPoint();
                    XYZ ptEnd = curve.EndPoint();
                    if (ptStart.IsEqual(ptFirst))
                    {
                        listTempCurve.Add(curve);
                        GetCurveLoop(listCurve, ptEnd, listTempCurve);
                    }
                    else
                    {
                        curve = curve.Reverse();
                        listTempCurve.Add(curve);
                        GetCurveLoop(listCurve, ptStart, listTempCurve);
                    }
                }
            }
            return listTempCurve;
        }
        /// <summary>
        /// Builds loops one at a time from the start of the first remaining curve. It removes that
        /// loop's curves from the working list and repeats until the number of curves collected
        /// equals ca.Size. The input must hold at least one curve, since listCurve[0] is read on
        /// entry.
        /// </summary>
        public static List<CurveArray> GetCurveLoopes(this CurveArray ca)
        {
            List<CurveArray> cas = new List<CurveArray>();

            List<Curve> listCurve = ca.ToList();
            List<Curve> listTempCurve2 = new List<Curve>();
            do
            {
                XYZ ptFirst = listCurve[0].StartPoint();
                List<Curve> listTemp = GetCurveLoop(listCurve, ptFirst, new List<Curve>());
                listTempCurve2.AddRange(listTemp);
                cas.Add(listTemp.ToCurveArray());

                // Removing the curves already used makes the next pass start from a curve outside
                // every loop found so far.
                listCurve.RemoveAll(p => p.ExsitsInlist(listTemp));
            }
            while (listTempCurve2.Count != ca.Size);

            return cas;

        }

        /// <summary>
        /// 为了解决倒角导致的
        /// </summary>
        /// <param name="listCurve"></param>
        /// <param name="ptFirst"></param>
        /// <param name="listTempCurve"></param>
        /// <returns></returns>

        public static List<Curve> GetCurveLoopNew(List<Curve> listCurve, XYZ ptFirst, List<Curve> listTempCurve)
        {

            // The first step matches GetCurveLoop, except that an arc being reversed goes through
            // the Arc-typed Reverse. Every later step calls GetCurveLoop, so only this first curve
            // gets that handling.
            var work = listCurve.FindAll(p =>
            {
                if (p.StartPoint().IsEqual(ptFirst)) return true;
                if (p.EndPoint().IsEqual(ptFirst)) return true;
                return false;

            });
            if (work.Count > 0)
            {
                Curve curve = null;
                if (listTempCurve.Count == 0)
                    curve = work[0];
                else
                    curve = work.Find(p => !(listTempCurve.Exists(q => q.IsEqual(p))));

                if (curve != null)
                {
                    XYZ ptStart = curve.StartPoint();
                    XYZ ptEnd = curve.EndPoint();
                    if (ptStart.IsEqual(ptFirst))
                    {
                        listTempCurve.Add(curve);
                        GetCurveLoop(listCurve, ptEnd, listTempCurve);
                    }
                    else
                    {
                        Arc arc = curve as Arc;
                        if (arc != null)
                            curve = arc.Reverse();
                        else
                            curve = curve.Reverse();

                        listTempCurve.Add(curve);
                        GetCurveLoop(listCurve, ptStart, listTempCurve);
                    }
                }
            }
            return listTempCurve;
        }

        /// <summary>
        /// 通过2点生成正交边框(矩形)线框
        /// </summary>
        /// <param name="ptMin"></param>
        /// <param name="ptMax"></param>
        /// <param name="dZ">默认Z为0</param>
        /// <returns></returns>
        public static CurveArray GetCurves(this XYZ ptMin, XYZ ptMax, double dZ = 0)
        {
            // Both corners are projected to height dZ and their own Z is ignored. Example: ptMin
            // (0,0) and ptMax (2,1) give (2,1)→(0,1)→(0,0)→(2,0)→(2,1), a closed loop that runs
            // counterclockwise when ptMin has the smaller X and Y.
            CurveArray cu = new CurveArray();

            XYZ ptMaxMax = ptMax.NewZ(dZ);
            XYZ ptMinMax = new XYZ(ptMin.X, ptMax.Y, dZ);
            XYZ ptMin2 = ptMin.NewZ(dZ);
            XYZ ptMax2 = new XYZ(ptMax.X, ptMin.Y, dZ);
            cu.Append(XyzExtend.NewLine(ptMaxMax, ptMinMax));
            cu.Append(XyzExtend.NewLine(ptMinMax, ptMin2));
            cu.Append(XyzExtend.NewLine(ptMin2, ptMax2));
            cu.Append(XyzExtend.NewLine(ptMax2, ptMaxMax));

            return cu;

        }

        /// <summary>
        ///求曲线集合里面最远的那条曲线
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="pt"></param>

        public static Curve GetFarthestCurve(this CurveArray ca, XYZ pt)
        {
            // Returns null for a null point or an empty array. Because the comparison is strict,
            // ties keep the earlier curve.
            if (pt == null || ca.Size < 1)
                return null;

            Curve result = ca[0];
            double maxDistance = result.Distance(pt);
            foreach (Curve c in ca)
            {
                double dDistance = c.Distance(pt);
                if (dDistance > maxDistance)
                {
                    maxDistance = dDistance;
                    result = c;
                }
            }
            return result;

        }
        /// <summary>
        /// 通过曲线偏移来获取List
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="offset"></param>

        public static List<Curve> GetInnerOffset(this CurveArray ca, int start, int end, double offset)
        {
            // Offsets curves start..end (inclusive) and then trims neighbours to meet. Indexes
            // must lie inside the array. In general, each consecutive pair is cut at their single
            // intersection; there is no wrap-around between the last and the first curve.
            List<Curve> listCurve = new List<Curve>();
            for (int i = start; i <= end; i++)
            {
                Curve curve = ca[i];
                // Arcs are offset with the opposite sign, because a positive offset on an arc
                // grows its radius, not toward the same side as a line.
                curve = (curve is Arc) ? (curve as Arc).Offset(-offset) : curve.Offset(offset);
                listCurve.Add(curve);
            }

            if (start == end)
            {
                // Special case: the range is one arc and the whole array holds exactly two curves.
                // The offset arc is then refitted between the points where the two original curves
                // intersect.
                if (listCurve[0] is Arc && ca.Size == 2)
                {
                    Curve curve1 = ca[0];
                    Curve curve2 = ca[1];
                    // When ca[1] is an arc the pair is swapped, so GetIntersections is called on
                    // ca[0] with ca[1] as argument.
                    if (curve2 is Arc)
                    {
                        SwapValue(ref curve1, ref curve2);
                    }


                    List<XYZ> listPts = curve2.GetIntersections(curve1);
                    if (listPts.Count == 2)
                    {
                        XYZ pt1 = listPts[0];
                        XYZ pt2 = listPts[1];
                        XYZ startPoint = listCurve[0].StartPoint();
                        // The intersection nearer the offset arc's start becomes its new start.
                        // For example, with the start near (0,0) and hits at (5,0) and (1,0), they
                        // are swapped to (1,0) then (5,0).
                        if (pt1.FindDistance(startPoint) > pt2.FindDistance(startPoint))
                        {
                            SwapValue(ref pt1, ref pt2);
                        }
                        listCurve[0] = listCurve[0].NewStartAndEnd(pt1, pt2);
                    }
                    // The method returns here even when there are not exactly two intersections,
                    // leaving the plain offset arc.
                    return listCurve;
                }
            }

            for (int i = 0; i < end - start; i++)
            {
                Curve curve1 = listCurve[i];
                Curve curve2 = listCurve[i + 1];
                List<XYZ> listPt = curve1.GetIntersections(curve2);
                // Pairs with zero or several intersections are left untrimmed. Because
                // listCurve[i] may already have a new start from the previous step, that start is
                // kept while its end moves.
                if (listPt.Count == 1)
                {
                    XYZ pt = listPt[0];
                    listCurve[i] = curve1.NewEndPoint(pt);
                    listCurve[i + 1] = curve2.NewStartPoint(pt);

                }
            }


            return listCurve;
        }


        /// <summary>
        /// Generic swap used above both for curves and for points.
        /// </summary>
        public static void SwapValue<T>(ref T a, ref T b)
        {
            T temp = a;
            a = b;
            b = temp;
        }
        /// <summary>
        /// 求曲线集最近的那条曲线
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="pt"></param>

        public static Curve GetNearCurve(this CurveArray ca, XYZ pt)
        {
            // Same scan as GetFarthestCurve with the comparison reversed: null for a null point or
            // empty array, and ties keep the earlier curve.
            if (pt == null || ca.Size < 1)
                return null;
            Curve result = ca[0];
            double minDistance = result.Distance(pt);
            foreach (Curve c in ca)
            {
                double dDistance = c.Distance(pt);
                if (dDistance < minDistance)
                {
                    minDistance = dDistance;
                    result = c;
                }
            }
            return result;
        }

        /// <summary>
        /// 按照是否共线分组
        /// </summary>
        /// <param name="curveList"></param>
        public static List<List<Curve>> GetParallelGroup(this List<Curve> curveList)
        {
            // Groups by IsParallel against the first remaining curve. This empties the caller's
            // list, since each group is removed from curveList as it is formed. Every group holds
            // the curves parallel to its first member, in list order.
            List<List<Curve>> results = new List<List<Curve>>();
            while (curveList.Count > 0)
            {
                Curve curve = curveList[0];
                List<Curve> list = curveList.FindAll(p => p.IsParallel(curve));
                results.Add(list);
                curveList.RemoveAll(p => p.IsParallel(curve));
            }
            return results;

        }

        /// <summary>
        /// 硬算法。通过1件内点比较算法和中点算法，来得到边界内部一个点
        /// </summary>
        public static XYZ GetPointInPoly(this CurveArray ca)
        {

            // Starts from the centre of the vertex bounding box. If that point lies outside the
            // polygon or within 0.01 of an edge, it tries the midpoint between the midpoints of
            // each consecutive pair of curves and returns the first that is inside and off the
            // border. If none qualifies, the box centre is returned anyway.
            XYZ ptCenter = ca.MiddlePoint();

            bool bIsPointInPolygon = ptCenter.PointInPolygon(ca.ToList());
            bool bIsOnBorder = ca.IsPointOnBorder(ptCenter);
            if (!bIsPointInPolygon || bIsOnBorder)
            {
                for (int i = 0; i < ca.ToList().Count - 1; i++)
                {
                    Curve cv = ca.ToList()[i];
                    Curve cv1 = ca.ToList()[i + 1];
                    XYZ xz1 = cv.MiddlePoint();
                    XYZ xz2 = cv1.MiddlePoint();
                    XYZ xz3 = XyzExtend.MiddlePoint(xz1, xz2);
                    if (xz3.PointInPolygon(ca.ToList()) &&
                        !(ca.IsPointOnBorder(xz3)))
                    {
                        return xz3;
                    }
                }
            }

            return ptCenter;
        }

        public static List<XYZ> GetVertexPoints(this CurveArray ca)
        {
            // Collects distinct start and end points in first-seen order, deduplicated by
            // ExsitsInlist. Points inside an arc are not included, so extents built from this list
            // ignore an arc's bulge.
            List<XYZ> vertex = new List<XYZ>();
            foreach (Curve c in ca)
            {
                XYZ ptStart = c.StartPoint();
                XYZ ptEnd = c.EndPoint();
                if (!ptStart.ExsitsInlist(vertex))
                    vertex.Add(ptStart);
                if (!ptEnd.ExsitsInlist(vertex))
                    vertex.Add(ptEnd);
            }
            return vertex;
        }

        public static bool IsBorderUpon(this CurveArray ca1, CurveArray ca2)
        {
            // Compares every curve of the first array with every curve of the second and stops at
            // the first pair IsOverlap accepts.
            foreach (Curve c1 in ca1.ToList())
            {
                foreach (Curve c2 in ca2.ToList())
                {
                    if (c1.IsOverlap(c2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool IsCircle(this CurveArray ca)
        {
            // A circle here means exactly two arcs whose parameter spans add up to 2π. For
            // example, two arcs spanning π each pass, while an arc and a line fail at the null
            // check.
            if (ca.Size != 2)
                return false;
            double dTotalAngle = 0;
            for (int i = 0; i < 2; i++)
            {
                Arc arc = ca[i] as Arc;
                // The curve is not an arc, so exit
                if (null == arc)
                {
                    return false;
                }

                // The spans are added without regard to direction, and the total is compared with
                // 2π through the IsEqual extension's tolerance.
                double dStartParam = arc.GetEndParameter(0);
                double dEndParam = arc.GetEndParameter(1);
                dTotalAngle += dEndParam - dStartParam;
            }
            return dTotalAngle.IsEqual(2 * Math.PI);
        }

        /// <summary>
        /// Order-insensitive comparison: the sizes must match and every curve in curves1 must equal
        /// some curve in curves2. Matches are not one-to-one, so {A,A,B} against {A,B,C} returns
        /// true.
        /// </summary>
        public static bool IsEqual(this CurveArray curves1, CurveArray curves2, double tolerance = 0)
        {
            if (curves1.Size != curves2.Size)
                return false;
            List<Curve> cs1 = curves1.ToList();
            List<Curve> cs2 = curves2.ToList();
            foreach (Curve c1 in cs1)
            {
                bool flag = false;
                foreach (Curve c2 in cs2)
                {
                    flag = c1.IsEqual(c2, tolerance);
                    if (flag) break;
                }
                if (!flag) return false;
            }
            return true;
        }
        /// <summary>
        /// 无视Z值
        /// </summary>
        /// <param name="curves1"></param>
        /// <param name="curves2"></param>
        public static bool IsEqual2(this CurveArray curves1, CurveArray curves2, double tolerance = 0)
        {
            // Both arrays are flattened to Z=0 before comparing, so curves that differ only in
            // elevation count as equal.
            return curves1.NewZ().IsEqual(curves2.NewZ(), tolerance);
        }

        /// <summary>
        /// 判断点是否在边框上
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="pt"></param>
        /// <returns>存在0.01的可能性</returns>
        public static bool IsPointOnBorder(this CurveArray ca, XYZ pt)
        {
            // Null curves are skipped. A point counts as on the border when its distance to any
            // curve is below a fixed 0.01 in the document's internal length units.
            foreach (Curve c in ca)
            {
                if (c != null && c.Distance(pt).IsLess(0.01))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 最后那个矩形不准
        /// </summary>
        public static bool IsRectangular(this CurveArray ca)
        {
            // Collinear pieces are merged and ordered into a chain before CurveLoop's own
            // rectangle test on the loop's plane, so a side split into several segments still
            // counts as one edge.
            CurveLoop cl = ca.CombinCurve().ReorderCurveLoop().ToCurveLoop();
            if (cl.ToList().Count < 4)
                return false;
            if (cl.IsRectangular(cl.GetPlane()))
                return true;

            if (ca.Size != 4)
            {
                return false;
            }

            Line[] lines = new Line[4];
            for (int i = 0; i < 4; i++)
            {
                lines[i] = ca[i] as Line;
                // The curve is not a line, so exit
                if (null == lines[i])
                {
                    return false;
                }
            }

            Line line0 = lines[0];
            Line[] perpendicularLines = new Line[2];
            Line oppositeLine = null;
            int count = 0;
            for (int i = 1; i < 4; i++)
            {
                if (lines[0].IsVertical(lines[i]))
                {
                    perpendicularLines[count] = lines[i];
                    count++;
                }
                else
                {
                    oppositeLine = lines[i];
                }
            }
            if (count != 2)
            {
                return false;
            }
            return oppositeLine.IsVertical(perpendicularLines[0]);
        }

        public static List<Curve> ListCurve(this CurveArray ca, double dThick)
        {
            // Builds a closed outline of thickness dThick around a chain. Each curve is offset by
            // half the thickness to each side, neighbouring offsets are joined at corners, and the
            // result runs along one side, across an end cap, back along the other side reversed,
            // and across the closing cap. Example: a single line with dThick 2 is offset by ±1 and
            // yields four curves forming a rectangle.
            dThick = dThick / 2;
            List<Curve> innerCurve = new List<Curve>();
            List<Curve> outerCurve = new List<Curve>();
            List<Curve> tempInnerCurve = new List<Curve>();
            List<Curve> tempOuterCurve = new List<Curve>();
            foreach (Curve c in ca)
            {
                innerCurve.Add(c.Offset(dThick));
                outerCurve.Add(c.Offset(-dThick));
            }

            if (ca.GetCount() == 1)
            {
                tempInnerCurve.AddRange(innerCurve);
                tempOuterCurve.AddRange(outerCurve);
            }
            else
            {
                List<XYZ> innerPointList = new List<XYZ>() { null };
                // Both lists start with a null; with the trailing null added below, index i and
                // i+1 give the start and end corner of curve i.
                List<XYZ> outerPointList = new List<XYZ>() { null };
                for (int i = 0; i < innerCurve.Count - 1; i++)
                {
                    Curve innerCurve1st = innerCurve[i];
                    Curve innerCurve2nd = innerCurve[i + 1];
                    // Both neighbours are lengthened by the full thickness before intersecting, so
                    // offset ends that stop short of the corner still meet; a null corner is
                    // stored when they do not.
                    XYZ innerxyz = innerCurve1st.ExtendEnd(dThick * 2).
                    GetIntersection(innerCurve2nd.ExtendStart(dThick * 2));
                    innerPointList.Add(innerxyz);
                    Curve outerCurve1st = outerCurve[i];
                    Curve outerCurve2nd = outerCurve[i + 1];
                    XYZ outerxyz = outerCurve1st.ExtendEnd(dThick * 2).
                        GetIntersection(outerCurve2nd.ExtendStart(dThick * 2));
                    outerPointList.Add(outerxyz);
                }
                innerPointList.Add(null);
                outerPointList.Add(null);

                for (int i = 0; i < innerCurve.Count; i++)
                {
                    Curve innerCurve1st = innerCurve[i];
                    XYZ innerxyz = innerPointList[i];
                    XYZ innerxyz1 = innerPointList[i + 1];
                    tempInnerCurve.Add(innerCurve1st.NewStartAndEnd(innerxyz, innerxyz1));
                    // When no corner point was found between curve i and the next, a straight
                    // connector is added from this offset's end to the next offset's start to keep
                    // the side continuous.
                    if (innerxyz1 == null && !(i == innerCurve.Count - 1))
                    {
                        Curve innerCurve2nd = innerCurve[i + 1];
                        tempInnerCurve.Add(XyzExtend.NewLine(innerCurve1st.EndPoint(), innerCurve2nd.StartPoint()));
                    }

                    Curve outerCurve1st = outerCurve[i];
                    XYZ outerxyz = outerPointList[i];
                    XYZ outerxyz1 = outerPointList[i + 1];
                    tempOuterCurve.Add(outerCurve1st.NewStartAndEnd(outerxyz, outerxyz1));
                    if (outerxyz1 == null && !(i == outerCurve.Count - 1))
                    {
                        Curve outerCurve2nd = outerCurve[i + 1];
                        tempOuterCurve.Add(XyzExtend.NewLine(outerCurve1st.EndPoint(), outerCurve2nd.StartPoint()));
                    }
                }
            }


            List<Curve> curveReverse = new List<Curve>();
            // The second side is taken in reverse order with each curve reversed, so it runs back
            // from the far end toward the start.
            for (int i = tempOuterCurve.Count - 1; i > -1; i--)
            {
                curveReverse.Add(tempOuterCurve[i].Reverse());
            }


            List<Curve> result = new List<Curve>();
            result.AddRange(tempInnerCurve);
            // This cap joins the end of the first side to the start of the reversed side; the one
            // added after it closes the outline back to the first curve's start.
            result.Add(XyzExtend.NewLine(tempInnerCurve[tempInnerCurve.Count - 1].EndPoint(),
                curveReverse[0].StartPoint()));
            result.AddRange(curveReverse);
            result.Add(XyzExtend.NewLine(curveReverse[curveReverse.Count - 1].EndPoint(),
                tempInnerCurve[0].StartPoint()));
            return result;
        }

        /// <summary>
        /// 获取两个从小到大的点
        /// </summary>
        public static XYZPair MaxMinPoint(this CurveArray ca)
        {
            // Gives the axis-aligned box of the vertex points, with Start as the minimum and End
            // as the maximum corner. For an empty array, Start stays at double.MaxValue on every
            // axis and End at double.MinValue.
            List<XYZ> vertex = GetVertexPoints(ca);
            double xMax = double.MinValue;
            double yMax = double.MinValue;
            double zMax = double.MinValue;
            double xMin = double.MaxValue;
            double yMin = double.MaxValue;
            double zMin = double.MaxValue;
            foreach (XYZ p in vertex)
            {
                if (xMax < p.X)
                {
                    xMax = p.X;
                }

                if (xMin > p.X)
                {
                    xMin = p.X;
                }

                if (yMax < p.Y)
                {
                    yMax = p.Y;
                }

                if (yMin > p.Y)
                {
                    yMin = p.Y;
                }

                if (zMax < p.Z)
                {
                    zMax = p.Z;
                }

                if (zMin > p.Z)
                {
                    zMin = p.Z;
                }


            }
            XYZ min = new XYZ(xMin, yMin, zMin);
            XYZ max = new XYZ(xMax, yMax, zMax);
            return new XYZPair(min, max);
        }

        public static XYZ MaxPoint(this CurveArray ca)
        {
            // The maximum corner of the vertex box, so arc bulges beyond their end points are not
            // counted.
            return ca.MaxMinPoint().End;
        }
        public static XYZ MiddlePoint(this CurveArray ca)
        {
            // Centre of the vertex bounding box; GetPointInPoly uses it as its first guess for an
            // interior point.
            XYZPair pair = ca.MaxMinPoint();
            return XyzExtend.MiddlePoint(pair.Start, pair.End);
        }

        public static XYZ MinPoint(this CurveArray ca)
        {
            // The minimum corner of the vertex box.
            return ca.MaxMinPoint().Start;
        }

        /// <summary>
        /// 新建线
        /// </summary>
        /// <param name="view"></param>
        /// <param name="color"></param>
        /// <param name="intLineWeight"></param>
        /// <returns></returns>
        public static List<DetailCurve> NewDetailCurveExt(this CurveArray ca, View view = null, Color color = null, int intLineWeight = 0)
        {
            // With no view given, curves go into the document's active view. Null entries are
            // skipped, so the result can be shorter than the array.
            ExternalDataWrapper data = ExternalDataWrapper.Current;
            if (view == null)
                view = data.Doc.ActiveView;
            List<DetailCurve> listResult = new List<DetailCurve>();
            foreach (Curve c in ca)
            {
                if (c != null)
                {
                    DetailCurve curve = data.DocCreater.NewDetailCurve(view, c);

                    // Without a color, the generic line style is used; otherwise the style is set
                    // from the color and line weight.
                    if (color == null)
                        curve.SetLineStyle(SysLineStyles.GenericLines);
                    else
                        curve.SetLineStyle(color, intLineWeight, "");
                    listResult.Add(curve);
                }
            }
            return listResult;
        }

        public static List<ModelCurve> NewModelCurveExt(this CurveArray ca)
        {
            List<ModelCurve> listResult = new List<ModelCurve>();
            foreach (Curve c in ca)
            {
                // Curves whose NewModelCurve result is null are dropped, so result indexes need
                // not line up with the array.
                ModelCurve model = c.NewModelCurve();
                if (model != null)
                    listResult.Add(model);
            }
            return listResult;
        }

        /// <summary>
        /// 设置CurveArray的Z值
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="dZ"></param>
        public static CurveArray NewZ(this CurveArray ca, double dZ = 0)
        {
            // Each curve goes through Curve.NewZ into a new array. The default of 0 flattens onto
            // the XY plane, which is how IsEqual2 compares while ignoring elevation.
            CurveArray carrTemp = new CurveArray();
            foreach (Curve c in ca)
            {
                carrTemp.Append(c.NewZ(dZ));
            }
            return carrTemp;
        }

        /// <summary>
        /// 判断面域1是否处于面域2中
        /// </summary>
        /// <param name="curves1"></param>
        /// <param name="curves2"></param>
        /// <param name="dSectLen"></param>
        public static bool PolygonInPolygon(this CurveArray curves1, CurveArray curves2, double dSectLen )
        {
            // Each boundary curve of the first region is cut into lines of length dSectLen, and
            // every line's midpoint must fall inside the second region. Only those sampled
            // midpoints are tested, and an empty first array returns true.
            List<Curve> listEdge = curves2.ToList();


            foreach (Curve outerCurve in curves1)
            {
                if (outerCurve != null)
                {
                    List<Curve> lines = outerCurve.ToLines(dSectLen);
                    foreach (Curve c in lines)
                    {
                        Line line = (Line)c;
                        if (line != null)
                        {
                            if (!line.MiddlePoint().PointInPolygon(listEdge))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 截取区域
        /// </summary>
        /// <param name="ca"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static CurveArray Region(this CurveArray ca, int start, int end)
        {
            // The inclusive index range is clamped to the array. For example, with Size 4, start
            // -2 and end 10 copy indexes 0..3, and start greater than end gives an empty array.
            CurveArray cr = new CurveArray();
            int lStart = (start > 0 ? start : 0);
            int lEnd = (Math.Min(end + 1, ca.Size));
            for (int i = lStart; i < lEnd; i++)
            {
                cr.Append(ca[i]);
            }
            return cr;
        }

        public static List<CurveArray> RemoveRepeat(this List<CurveArray> list)
        {
            // Keeps the first of each set of arrays that IsEqual2 treats as equal, ignoring Z with
            // zero tolerance, and preserves the order of the input.
            List<CurveArray> resultList = new List<CurveArray>();
            for (int i = 0; i < list.Count; i++)
            {
                CurveArray ca = list[i];
                if (!(resultList.Exists(p => p.IsEqual2(ca))))
                {
                    resultList.Add(ca);
                }
            }
            return resultList;
        }

        /// <summary>
        /// 排序成连贯
        /// </summary>
        /// <param name="ca"></param>
        /// <returns></returns>
        public static CurveArray ReorderCurveLoop(this CurveArray ca)
        {
            // Chains from the first curve's start point. Curves the walk never reaches are left
            // out of the returned array, and an empty array cannot be reordered.
            XYZ ptFirst = ca[0].StartPoint();
            List<Curve> listTemp = new List<Curve>();
            return GetCurveLoop(ca.ToList(), ptFirst, listTemp).ToCurveArray();

        }

        /// <summary>
        /// 转换为按照逆时针方向排序的list
        /// </summary>
        /// <param name="ca"></param>

        public static CurveArray ToCounterclockwise(this CurveArray ca)
        {
            // An open chain comes back as the same array object. A closed one is flipped when it
            // is not counterclockwise about +Z and returned as a new array.
            CurveLoop cl = ca.ToCurveLoop();
            if (cl.IsOpen())
                return ca;
            if (!cl.IsCounterclockwise(XYZ.BasisZ))
                cl.Flip();
            return cl.ToList().ToCurveArray();
        }

        public static CurveArray ToCurveArray(this IList<Curve> listCurve)
        {
            // Curves are appended in list order into a new array.
            CurveArray carr = new CurveArray();
            foreach (Curve curve in listCurve)
            {
                carr.Append(curve);
            }
            return carr;
        }

        public static CurveLoop ToCurveLoop(this CurveArray ca)
        {
            // The loop is created from the curves in array order, so they must already be chained
            // end to start.
            return CurveLoop.Create(ca.ToList());
        }

        /// <summary>
        /// 转换为清单
        /// </summary>
        public static List<Curve> ToList(this CurveArray ca)
        {
            // Each call enumerates the array into a new list, so adding or removing list items
            // does not change the CurveArray.
            return ca.Cast<Curve>().ToList();
        }


    }
}
