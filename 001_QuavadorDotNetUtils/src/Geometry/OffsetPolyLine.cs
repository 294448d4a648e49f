/*
 * Offsets a closed polygon by a fixed distance: each edge is shifted along a unit normal, and each
 * vertex becomes the intersection of the two shifted edges meeting at it. The public entry packs
 * the points into an n×2 array, the private Offset overwrites that array in place, and the result
 * is unpacked, or null when Offset fails. The side comes from nRotType or from mathGetRotType,
 * which places a point just beside one edge and classifies it with the even-odd test in
 * mathIsInsidePoint2D, built on the segment and orientation helpers below.
 */
using System;
using System.Collections.Generic;
using Geometry2D;

namespace QUAVADOR.DotNetUtils.Geometry
{
    public static class OffsetPolyLine
    {
        /// <summary>
        /// Base tolerance: used directly for zero-length vectors and the join test in Offset,
        /// ×10000 (1e-9) for point-on-segment and ×100000 (1e-8) for the parallel-line test.
        /// </summary>
        private static readonly double m_NormalZero = 1.0e-13;

        /// <summary>
        /// Returns as many points as it receives, result i being the shifted vertex i, or null when
        /// there are fewer than three points or two adjacent shifted edges cannot be intersected.
        /// </summary>
        public static PointD[] Offset(PointD[] ps, double dOffset, int nRotType)
        {
            int nData = ps.Length;
            double[,] polyLine = new double[nData, 2];
            for(int p = 0;p<ps.Length;p++)
            {
                polyLine[p, 0] = ps[p].X;
                polyLine[p, 1] = ps[p].Y;
            }

            bool ret = Offset(dOffset, nData, polyLine, nRotType);
            if (ret == false) return null;

            List<PointD> res = new List<PointD>();
            for (int i = 0; i < polyLine.GetLength(0); i++)
            {
                PointD tmp = new PointD();
                tmp.X = polyLine[i, 0];
                tmp.Y = polyLine[i, 1];
                res.Add(tmp);
            }
            return res.ToArray();
        }

        /*
            ** Purpose :polyline offsetting
            ** Input   :dOffset - offset distance
            ** nData -  number of polyLine data
            ** polyLine - known polygon points(must be three or more), replaced by the offset points
            ** nRotType - 1 or 2 for the offset side, 0 or less to detect it from the polygon
            * */
        static bool Offset(double dOffset, int nData, double[,] polyLine, int nRotType)
        {
            // 记录各点的偏移量
            var dOffsetMap = new List<double>(nData);
            // Every entry equals dOffset; each edge is shifted by the entry of its start vertex.
            for (int k = 0; k < nData; k++)
                dOffsetMap.Add(dOffset);

            if (nData < 3) return false;

            // Unshifted copy: polyLine is overwritten vertex by vertex in the loop, so edges must
            // be read from here or later edges would start from already shifted points.
            double[,] polyLineOrg = new double[nData, 2];

            double[] crossPoint = new double[2];
            double dLength1 = 0, dLength2 = 0;
            var tmpPoint2 = new double[2];
            var tmpPoint3 = new double[2];
            var tmpVector = new double[2];
            var lineA = new double[2, 2];
            var lineB = new double[2, 2];
            int i1 = 0, i2 = 0;

            int i;
            for (i = 0; i < nData; i++)
            {
                for (int j = 0; j < 2; j++)
                    polyLineOrg[i, j] = polyLine[i, j];
            }

            // Zero or negative asks for detection: counter-clockwise order (true) selects 1,
            // clockwise selects 2.
            if (nRotType <= 0)
            {
                if (mathGetRotType(nData, polyLine)) nRotType = 1;
                else nRotType = 2;
            }

            // 计算首尾直线的偏移
            i1 = nData - 1; i2 = 0;
            // Seeds lineA with the shifted closing edge, last vertex to first, so vertex 0 has a
            // previous edge to meet.
            tmpPoint2[0] = polyLineOrg[i2, 0] - polyLineOrg[i1, 0];
            tmpPoint2[1] = polyLineOrg[i2, 1] - polyLineOrg[i1, 1];

            mathNormalize(tmpPoint2[0], tmpPoint2[1], ref tmpPoint2[0], ref tmpPoint2[1]);
            // Type 1 uses (dy, −dx), the right-hand normal of the travel direction; type 2 the
            // left. For a counter-clockwise polygon right is outside, so a positive offset grows
            // it: square (0,0),(1,0),(1,1),(0,1) with offset 1 becomes
            // (−1,−1),(2,−1),(2,2),(−1,2).
            if (nRotType == 1)
            {
                tmpVector[0] = tmpPoint2[1];
                tmpVector[1] = -1 * tmpPoint2[0];
            }
            else
            {
                tmpVector[0] = -1 * tmpPoint2[1];
                tmpVector[1] = tmpPoint2[0];
            }

            lineA[0, 0] = polyLineOrg[i1, 0] + dOffsetMap[i1] * tmpVector[0];
            lineA[0, 1] = polyLineOrg[i1, 1] + dOffsetMap[i1] * tmpVector[1];
            lineA[1, 0] = polyLineOrg[i2, 0] + dOffsetMap[i1] * tmpVector[0];
            lineA[1, 1] = polyLineOrg[i2, 1] + dOffsetMap[i1] * tmpVector[1];

            dLength1 = mathLength(lineA[0, 0], lineA[0, 1], lineA[1, 0], lineA[1, 1]);
            // Each pass shifts edge i→i+1 (the last wraps to vertex 0) into lineB and sets vertex
            // i to where lineA, the shifted previous edge, meets it.
            for (i = 0; i < nData; i++)
            {
                if (i < nData - 1)
                {
                    i1 = i; i2 = i + 1;
                }
                else
                {
                    i1 = i; i2 = 0;
                }
                tmpPoint2[0] = polyLineOrg[i2, 0] - polyLineOrg[i1, 0];
                tmpPoint2[1] = polyLineOrg[i2, 1] - polyLineOrg[i1, 1];

                mathNormalize(tmpPoint2[0], tmpPoint2[1], ref tmpPoint2[0], ref tmpPoint2[1]);
                if (nRotType == 1)
                {
                    tmpVector[0] = tmpPoint2[1];
                    tmpVector[1] = -1 * tmpPoint2[0];
                }
                else
                {
                    tmpVector[0] = -1 * tmpPoint2[1];
                    tmpVector[1] = tmpPoint2[0];
                }

                lineB[0, 0] = polyLineOrg[i1, 0] + dOffsetMap[i1] * tmpVector[0];
                lineB[0, 1] = polyLineOrg[i1, 1] + dOffsetMap[i1] * tmpVector[1];
                lineB[1, 0] = polyLineOrg[i2, 0] + dOffsetMap[i1] * tmpVector[0];
                lineB[1, 1] = polyLineOrg[i2, 1] + dOffsetMap[i1] * tmpVector[1];

                dLength2 = mathLength(lineB[0, 0], lineB[0, 1], lineB[1, 0], lineB[1, 1]);
                // When the previous shifted edge already ends at this one's start, within 1e-13 of
                // their summed lengths, as for collinear edges running the same way, that point is
                // used directly, since the intersection below would see parallel lines and fail.
                if (mathLength(lineA[1, 0], lineA[1, 1], lineB[0, 0], lineB[0, 1]) <= m_NormalZero * (dLength1 + dLength2))
                {
                    polyLine[i1, 0] = lineB[0, 0];
                    polyLine[i1, 1] = lineB[0, 1];
                }
                else
                {
                    // Parallel or degenerate lines abort the whole offset with polyLine partly
                    // rewritten; with a nonzero offset this happens for a repeated consecutive
                    // vertex (zero normal, zero-length lineB) and for an edge that turns straight
                    // back.
                    if (mathLineLineCross2D(lineA, lineB, crossPoint) == 0.0)
                    {
                        return false;
                    }
                    polyLine[i1, 0] = crossPoint[0];
                    polyLine[i1, 1] = crossPoint[1];
                }

                // The current shifted edge becomes the previous one for the next vertex, and its
                // length feeds the next join tolerance.
                lineA[0, 0] = lineB[0, 0];
                lineA[0, 1] = lineB[0, 1];
                lineA[1, 0] = lineB[1, 0];
                lineA[1, 1] = lineB[1, 1];

                dLength1 = dLength2;
            }

            return true;
        }



        /*
         * what:寻找闭合多边形的分布方向，解决顺时针逆时针的问题
         * input : polyLine---polyLine
         * nData - the number of polyLine
         * return : false - clock-wise true - counter clock-wise
        */
        static bool mathGetRotType(int nData, double[,] polyLine)
        {
            // Takes the leftmost vertex, places a test point just left of the edge leaving it, and
            // reports counter-clockwise (true) when that point is inside, since interior to the
            // left of travel means counter-clockwise order.
            int nRet = 1;
            int i1 = 0, i = 0;
            double dX = 0, dY = 0;
            double[] normalVector = new double[2], outVector = new double[2];
            double[] testPoint = new double[2];
            double dLength = 0;

            // Ties within m_NormalZero go to the later index; in the square above vertex 3 wins
            // over vertex 0, and its edge wraps to vertex 0.
            for (i = 0; i < nData; i++)
            {
                if (polyLine[i, 0] < polyLine[i1, 0] + m_NormalZero)
                {
                    i1 = i;
                }
            }

            dX = polyLine[i1, 0];
            dY = polyLine[i1, 1];

            double dPointX = polyLine[0, 0], dPointY = polyLine[0, 1];
            if (i1 < nData - 1)
            {
                dPointX = polyLine[i1 + 1, 0];
                dPointY = polyLine[i1 + 1, 1];
            }

            normalVector[0] = dPointX - dX;
            normalVector[1] = dPointY - dY;
            mathNormalize(normalVector[0], normalVector[1], ref normalVector[0], ref normalVector[1]);
            outVector[0] = -1 * normalVector[1];
            outVector[1] = normalVector[0];

            // The sideways step is 1e-5 of the edge length, so the test point stays near the edge
            // at any scale.
            dLength = 0.00001 * mathLength(dPointX - dX, dPointY - dY, 0);
            testPoint[0] = (dPointX + dX) / 2 + dLength * outVector[0];
            testPoint[1] = (dPointY + dY) / 2 + dLength * outVector[1];
            bool test = mathIsInsidePoint2D(testPoint, nData, polyLine);
            if (test) nRet = 1;
            else nRet = 2;

            return (nRet == 1) ? true : false;
        }

        /// <summary>
        /// Counts crossings of a horizontal segment from p1 with the polygon's edges; an odd count
        /// means inside, and a point on an edge returns bIncludeOutLine at once.
        /// </summary>
        public static bool mathIsInsidePoint2D(double[] p1, int nData, double[,] polyLine, bool bIncludeOutLine = true)
        {
            int CrossTime = 0;
            int ret = 0;
            double[] RayPoint = new double[2];
            RayPoint[0] = p1[1] + 1.0e+11;
            RayPoint[1] = p1[1];
            // RayPoint[0] only grows here, so the far end ends up not left of any vertex.
            for (int i = 0; i < nData; i++)
            {
                if (RayPoint[0] < polyLine[i, 0])
                    RayPoint[0] = polyLine[i, 0] + 100;
            }
            double[] lineA = new double[2], lineB = new double[2];

            for (int i = 0; i < nData - 1; i++)
            {
                lineA[0] = polyLine[i, 0]; lineA[1] = polyLine[i, 1];
                lineB[0] = polyLine[i + 1, 0]; lineB[1] = polyLine[i + 1, 1];

                ret = mathIntersect_ccw2D(p1, RayPoint, lineA, lineB);
                if (ret > 0) CrossTime++;
                else if (ret == 0)
                {
                    if (mathIsPointOfLine2D(lineA, lineB, p1, true)) return bIncludeOutLine;
                    else
                    {
                        // Touching without p1 on the edge counts only at the lower end of a
                        // non-horizontal edge, so a vertex between an edge below and one above
                        // counts once, a local minimum twice and a maximum not at all, keeping
                        // parity right.
                        if ((p1[1] == Math.Min(polyLine[i, 1], polyLine[i + 1, 1])) && (polyLine[i, 1] != polyLine[i + 1, 1]))
                            CrossTime++;
                    }
                }
            }

            lineA[0] = polyLine[nData - 1, 0]; lineA[1] = polyLine[nData - 1, 1];
            lineB[0] = polyLine[0, 0]; lineB[1] = polyLine[0, 1];
            ret = mathIntersect_ccw2D(p1, RayPoint, lineA, lineB);
            if (ret > 0) CrossTime++;
            else if (ret == 0)
            {
                if (mathIsPointOfLine2D(lineA, lineB, p1, true)) return bIncludeOutLine;
                else
                {
                    if ((p1[1] == Math.Min(polyLine[nData - 1, 1], polyLine[0, 1])) && (polyLine[nData - 1, 1] != polyLine[0, 1]))
                        CrossTime++;
                }
            }


            return ((CrossTime % 2) == 1) ? true : false;
        }

        static bool mathIsPointOfLine2D(double[] bound1, double[] bound2, double[] targetPt, bool isOnLine = true)
        {
            double dUserTol = m_NormalZero * 10000;
            return mathIsPointOfLine2D(bound1, bound2, targetPt, isOnLine, dUserTol);
        }
        static bool mathIsPointOfLine2D(double[] bound1, double[] bound2, double[] targetPt, bool isOnLine, double dUserTol)
        {
            double dTol = dUserTol;
            // Tolerances scale with segment length, floored at m_NormalZero so a zero-length
            // segment still has one.
            double dDist = Math.Max(mathLength(bound1[0] - bound2[0], bound1[1] - bound2[1], 0), m_NormalZero);
            if (Math.Abs(targetPt[0] - bound1[0]) < dTol * dDist && Math.Abs(targetPt[1] - bound1[1]) < dTol * dDist)
                return isOnLine;
            else if (Math.Abs(targetPt[0] - bound2[0]) < dTol * dDist && Math.Abs(targetPt[1] - bound2[1]) < dTol * dDist)
                return isOnLine;
            else
            {
                // Unit vectors from the target to both ends are collinear and opposite only
                // between the ends: for (0,0)–(2,0), target (1,0) gives (−1,0),(1,0), on; target
                // (3,0) gives (−1,0) twice, off.
                double[] vector1 = new double[2]; vector1[0] = bound1[0] - targetPt[0]; vector1[1] = bound1[1] - targetPt[1];
                mathNormalize2D(vector1, vector1);
                double[] vector2 = new double[2]; vector2[0] = bound2[0] - targetPt[0]; vector2[1] = bound2[1] - targetPt[1];
                mathNormalize2D(vector2, vector2);
                if (Math.Abs(mathCross2D(vector1, vector2)) < dTol * dDist && (!(Math.Abs(vector1[0] - vector2[0]) < dTol * dDist && Math.Abs(vector1[1] - vector2[1]) < dTol * dDist)))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns 1 when each segment's ends lie strictly on opposite sides of the other, 0 for
        /// touching or collinear overlap, −1 otherwise; works on copies so the swaps leave the
        /// caller's arrays unchanged.
        /// </summary>
        static int mathIntersect_ccw2D(double[] p1Org, double[] p2Org, double[] p3Org, double[] p4Org)
        {
            double[] p1 = new double[2], p2 = new double[2], p3 = new double[2], p4 = new double[2];
            for (int i = 0; i < 2; i++)
            {
                p1[i] = p1Org[i]; p2[i] = p2Org[i]; p3[i] = p3Org[i]; p4[i] = p4Org[i];
            }

            // Orders each segment by X, then by Y when vertical, so the range checks below can
            // take the first end as not to the right.
            if (p1[0] > p2[0])
            {
                mathSwap2D(p1, p2);
            }
            if (p3[0] > p4[0])
            {
                mathSwap2D(p3, p4);
            }
            if (p1[0] == p2[0] && p1[1] > p2[1])
            {
                mathSwap2D(p1, p2);
            }
            if (p3[0] == p4[0] && p3[1] > p4[1])
            {
                mathSwap2D(p3, p4);
            }

            int ret12_3, ret12_4, ret34_1, ret34_2;
            ret12_3 = math_ccw(p1[0], p1[1], p2[0], p2[1], p3[0], p3[1]);
            ret12_4 = math_ccw(p1[0], p1[1], p2[0], p2[1], p4[0], p4[1]);
            ret34_1 = math_ccw(p3[0], p3[1], p4[0], p4[1], p1[0], p1[1]);
            ret34_2 = math_ccw(p3[0], p3[1], p4[0], p4[1], p2[0], p2[1]);
            if (ret12_3 * ret12_4 < 0 && ret34_1 * ret34_2 < 0)
                return 1;
            else if (ret12_3 == 0 && ret12_4 == 0)
            {
                // Both ends of 3–4 lie on the line through 1–2, so overlap of the X and Y ranges
                // decides between 0 and −1.
                if (p3[0] > p2[0] || p1[0] > p4[0] || Math.Min(p3[1], p4[1]) > Math.Max(p1[1], p2[1]) || Math.Min(p1[1], p2[1]) > Math.Max(p3[1], p4[1]))
                    return -1;
                else
                    return 0;
            }
            else if (ret12_3 == 0)
            {
                // Only p3 lies on that line: it touches when inside the segment's box; the next
                // branches test p4, p1 and p2 alike.
                if (p1[0] <= p3[0] && p3[0] <= p2[0] && Math.Min(p1[1], p2[1]) <= p3[1] && p3[1] <= Math.Max(p1[1], p2[1]))
                    return 0;
                else
                    return -1;
            }
            else if (ret12_4 == 0)
            {
                if (p1[0] <= p4[0] && p4[0] <= p2[0] && Math.Min(p1[1], p2[1]) <= p4[1] && p4[1] <= Math.Max(p1[1], p2[1]))
                    return 0;
                else
                    return -1;
            }
            else if (ret34_1 == 0)
            {
                if (p3[0] <= p1[0] && p1[0] <= p4[0] && Math.Min(p3[1], p4[1]) <= p1[1] && p1[1] <= Math.Max(p3[1], p4[1]))
                    return 0;
                else
                    return -1;
            }
            else if (ret34_2 == 0)
            {
                if (p3[0] <= p2[0] && p2[0] <= p4[0] && Math.Min(p3[1], p4[1]) <= p2[1] && p2[1] <= Math.Max(p3[1], p4[1]))
                    return 0;
                else
                    return -1;
            }
            else
                return -1;
        }

        static void mathSwap2D(double[] p1, double[] p2)
        {
            double tmp1, tmp2;
            tmp1 = p1[0]; tmp2 = p1[1];
            p1[0] = p2[0]; p1[1] = p2[1];
            p2[0] = tmp1; p2[1] = tmp2;
        }

        static int math_ccw(double ax, double ay, double bx, double by, double cx, double cy)
        {
            // Expanded (b−a)×(c−a): +1 when c is left of a→b, −1 right, 0 within an absolute
            // 1e-10; a=(0,0), b=(1,0), c=(0,1) gives 1.
            double a = bx * cy - ay * bx - ax * cy - by * cx + ax * by + ay * cx;
            if (Math.Abs(a) < 0.0000000001) return 0;
            else
            {
                if (a > 0.0) return 1;
                else return -1;
            }
        }

        static double mathLength(double dx, double dy, double dz = 0)
        {
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
        static double mathLength(double dxi, double dyi, double dxj, double dyj)
        {
            double dTemp = (dxi - dxj) * (dxi - dxj) + (dyi - dyj) * (dyi - dyj);
            if (dTemp < 0.0) dTemp = 0.0;
            return Math.Sqrt(dTemp);
        }

        static double mathLineLineCross2D(double[,] line1, double[,] line2, double[] cross)
        {
            // Intersects the infinite lines through each point pair: returns 0 with cross (0,0)
            // when the sine between them is below 1e-8, else 1.
            double[] dir1 = new double[2];
            dir1[0] = line1[0, 0] - line1[1, 0];
            dir1[1] = line1[0, 1] - line1[1, 1];
            mathNormalize2D(dir1, dir1);

            double[] dir2 = new double[2];
            dir2[0] = line2[0, 0] - line2[1, 0];
            dir2[1] = line2[0, 1] - line2[1, 1];
            mathNormalize2D(dir2, dir2);

            double cross_ret = mathCross2D(dir1, dir2);
            if (Math.Abs(cross_ret) < m_NormalZero * 100000)
            {
                cross[0] = 0;
                cross[1] = 0;
                return 0;
            }
            else
            {
                double[] temp = new double[2];
                temp[0] = line1[0, 0] - line2[0, 0];
                temp[1] = line1[0, 1] - line2[0, 1];
                double temp_cross = mathCross2D(dir2, temp);
                cross[0] = line1[0, 0] + dir1[0] * (temp_cross / cross_ret);
                cross[1] = line1[0, 1] + dir1[1] * (temp_cross / cross_ret);
            }

            return 1.0;
        }

        static double mathCross2D(double[] vector1, double[] vector2)
        {
            // For unit vectors this is the sine of the angle from vector1 to vector2.
            return vector1[0] * vector2[1] - vector1[1] * vector2[0];
        }

        static bool mathNormalize2D(double[] vector, double[] vectorn)
        {
            return mathNormalize(vector[0], vector[1], ref vectorn[0], ref vectorn[1]);
        }
        static bool mathNormalize(double dx, double dy, ref double dxn, ref double dyn)
        {
            // Outputs are cleared first, so a vector shorter than 1e-13 returns false as (0,0); dx
            // and dy are copies, so the same variables can be passed as input and ref output.
            dxn = 0.0;
            dyn = 0.0;
            double temp = mathLength(dx, dy, 0);
            if (temp < m_NormalZero) return false;

            dxn = dx / temp;
            dyn = dy / temp;

            return true;
        }
    }
}
