/*
 * Pairs two points with a lazily cached distance and picks the closest or farthest pair from a
 * point set. FromPoints builds every unordered pair, the array Min and Max fold the two-item
 * comparisons over those pairs, and CreateLongLine turns the farthest pair into a line.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    public class PointDistanceInfo
    {
        /// <summary>
        /// -1 marks the distance as not yet measured; a real distance is never negative, so it is
        /// measured at most once.
        /// </summary>
        double _mDistance = -1;

        public PointDistanceInfo(XYZ p1, XYZ p2)
        {
            P1 = p1;
            P2 = p2;
        }

        /// <summary>
        /// Set only by the constructor, which keeps the cached distance matching the points.
        /// </summary>
        public XYZ P1 { get; private set; }
        public XYZ P2 { get; private set; }

        public double Distance
        {
            get
            {
                if (_mDistance < 0)
                {
                    _mDistance = P1.DistanceTo(P2);
                }
                return _mDistance;
            }
        }

        public static Line CreateLongLine(XYZ[] points)
        {
            var farthest = Max(points);
            // Returns null when even the farthest pair is under 0.1 apart; fewer than two points
            // throw inside Max.
            if (farthest.P1.DistanceTo(farthest.P2).IsLess(0.1)) return null;
            return XyzExtend.NewLine(farthest.P1, farthest.P2);
        }

        public static PointDistanceInfo Min(PointDistanceInfo a, PointDistanceInfo b)
        {
            // Ties keep the first argument, so folding an array returns the earliest of equally
            // distant pairs.
            if (a.Distance == b.Distance)
            {
                return a;
            }
            if (a.Distance > b.Distance)
            {
                return b;
            }
            return a;
        }

        public static PointDistanceInfo Max(PointDistanceInfo a, PointDistanceInfo b)
        {
            if (a.Distance == b.Distance)
            {
                return a;
            }
            if (a.Distance > b.Distance)
            {
                return a;
            }
            return b;
        }

        public static PointDistanceInfo Max(PointDistanceInfo[] items)
        {
            // An empty array raises ArgumentNullException just as a null one does.
            if (items == null || items.Length == 0) throw new ArgumentNullException("items");
            PointDistanceInfo i = items[0];
            for (int index = 1; index < items.Length; index++)
            {
                i = Max(i, items[index]);
            }
            return i;
        }

        public static PointDistanceInfo Min(PointDistanceInfo[] items)
        {
            if (items == null || items.Length == 0) throw new ArgumentNullException("items");
            PointDistanceInfo i = items[0];
            for (int index = 1; index < items.Length; index++)
            {
                i = Min(i, items[index]);
            }
            return i;
        }

        public static PointDistanceInfo Max(XYZ[] ps)
        {
            // Two points are the least that can form one pair.
            if (ps == null || ps.Length < 2)
            {
                throw new ArgumentException("ps");
            }
            PointDistanceInfo[] pairs = FromPoints(ps);
            if (pairs.Length == 0) throw new ArgumentException("ps");
            return Max(pairs);
        }

        public static PointDistanceInfo Min(XYZ[] ps)
        {
            if (ps == null || ps.Length < 2)
            {
                throw new ArgumentException("ps");
            }
            PointDistanceInfo[] pairs = FromPoints(ps);
            if (pairs.Length == 0) throw new ArgumentException("ps");
            return Min(pairs);
        }

        public static PointDistanceInfo[] FromPoints(XYZ[] points)
        {
            var result = new List<PointDistanceInfo>();
            for (int i = 0; i < points.Length; i++)
            {
                // Starting j at i + 1 skips self-pairs and reversed duplicates: 4 points give 6
                // pairs, ordered (0,1),(0,2),(0,3),(1,2),(1,3),(2,3).
                for (int j = i + 1; j < points.Length; j++)
                {
                    result.Add(new PointDistanceInfo(points[i], points[j]));
                }
            }
            return result.ToArray();
        }
    }
}
