/*
 * Comparers for sorting and de-duplicating Revit points, curves, elements, walls, grids,
 * references, columns, beams and categories, by position, length, id or name. Most of them pass
 * their work to extension methods from the Extends namespace (CompareTo, IsEqual, IsEqual2,
 * IsParallel), so the ordering and tolerance rules live there. Every equality comparer except
 * CompareReference returns a constant hash code of 0. Hash-based operations such as Distinct or
 * HashSet therefore put all items in one bucket and call Equals pairwise. That keeps
 * tolerance-based equality consistent with hashing, at the cost of comparing every pair.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// 位置比较
    /// </summary>
    public class XyzComparerOption : IComparer<XYZ>
    {
        /// <summary>
        /// The axis choice is fixed at construction and passed unchanged to XYZ.CompareTo on each
        /// comparison.
        /// </summary>
        private XyzOptions _whereToCompare;
        public XyzComparerOption(XyzOptions whereToCompare)
        {
            this._whereToCompare = whereToCompare;
        }
        
        public int Compare(XYZ pt1, XYZ pt2)
        {
            return pt1.CompareTo(pt2, _whereToCompare);
        }
    }

    /// <summary>
    /// These three fixed-axis variants equal XyzComparerOption built with XyzOptions.X, Y or Z.
    /// </summary>
    public class XyzComparerX : IComparer<XYZ>
    {
        public int Compare(XYZ pt1, XYZ pt2)
        {
            return pt1.CompareTo(pt2, XyzOptions.X);
        }
    }

    public class XyzComparerY : IComparer<XYZ>
    {
        
        public int Compare(XYZ pt1, XYZ pt2)
        {
            return pt1.CompareTo(pt2, XyzOptions.Y);
        }
    }

    public class XyzComparerZ : IComparer<XYZ>
    {
        public int Compare(XYZ pt1, XYZ pt2)
        {
            return pt1.CompareTo(pt2, XyzOptions.Z);
        }
    }

    /// <summary>
    /// 可以用于MEPCurve在Solid方向上的Compare 
    /// 根据指定Curve对于的终极
    /// </summary>
    public class CurveXyzComparer : IComparer<XYZ>
    {
        private bool _start;
        /// <summary>
        /// The curve and the start flag are passed unchanged to the XYZ.CompareTo(curve, start)
        /// extension, which defines the ordering.
        /// </summary>
        private Curve _curve;
        public CurveXyzComparer(Curve curve, bool blnStart = true)
        {
            this._curve = curve;
            this._start = blnStart;
        }

        /// <summary>
        /// This is an explicit interface implementation, so Compare can be called only through an
        /// IComparer&lt;XYZ&gt; reference, for example when the comparer is passed to List.Sort.
        /// </summary>
        int IComparer<XYZ>.Compare(XYZ first, XYZ second)
        {
            return first.CompareTo(second,_curve,_start);
        }
    }
    /// <summary>
    /// 坐标比较
    /// </summary>
    public class XyzEqualComparer : IEqualityComparer<XYZ>
    {
        /// <summary>
        /// The default tolerance of 0 is passed to the IsEqual extension as is.
        /// </summary>
        private double _tolerance = 0;

        public XyzEqualComparer(double tolerance = 0)
        {
            this._tolerance = tolerance;
        }
       

        public bool Equals(XYZ x, XYZ y)
        {
            return x.IsEqual(y, _tolerance);
        }

        /// <summary>
        /// The constant hash sends every point to the same bucket, so Equals alone decides matches.
        /// </summary>
        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
    /// <summary>
    /// 图元曲线比较
    /// </summary>
    public class CurveEqualComparer : IEqualityComparer<Curve>
    {
        private readonly double _tolerance = 0;

        public CurveEqualComparer(double tolerance = 0)
        {
            this._tolerance = tolerance;
        }
       
        bool IEqualityComparer<Curve>.Equals(Curve x, Curve y)
        {
            return x.IsEqual(y, _tolerance);
        }

        int IEqualityComparer<Curve>.GetHashCode(Curve obj)
        {
            return 0;
        }
    }

    /// <summary>
    /// 图元曲线比较——不限制曲线方向
    /// </summary>
    public class CurveEqualComparer2 : IEqualityComparer<Curve>
    {
        private double _tolerance = 0;

        public CurveEqualComparer2(double tolerance = 0)
        {
            this._tolerance = tolerance;
        }

        bool IEqualityComparer<Curve>.Equals(Curve x, Curve y)
        {
            // This uses IsEqual2 instead of IsEqual, so it follows that extension's rule, which
            // the summary says ignores curve direction.
            return x.IsEqual2(y, _tolerance);
        }

        int IEqualityComparer<Curve>.GetHashCode(Curve obj)
        {
            return 0;
        }
    }

    public class CurveParallelEqualComparer : IEqualityComparer<Curve>
    {
        private double _tolerance = 0;

        public CurveParallelEqualComparer(double tolerance = 0)
        {
            this._tolerance = tolerance;
        }

        bool IEqualityComparer<Curve>.Equals(Curve x, Curve y)
        {
            // Here "equal" means IsParallel returns true, so Distinct keeps the first curve of
            // each group that tests parallel to it.
            return x.IsParallel(y, _tolerance);
        }

        int IEqualityComparer<Curve>.GetHashCode(Curve obj)
        {
            return 0;
        }
    }
    /// <summary>
    /// 图元比较
    /// </summary>
    public class ElementEqualComparer : IEqualityComparer<Element>
    {
        bool IEqualityComparer<Element>.Equals(Element el1, Element el2)
        {
            // Two Element objects with the same id value are equal, even if they are separate
            // wrapper instances.
            return el1.Id.IntegerValue == el2.Id.IntegerValue;
        }

        int IEqualityComparer<Element>.GetHashCode(Element element)
        {
            return 0;
        }
    }

    public class WallEqualComparer : IEqualityComparer<Wall>
    {
        bool IEqualityComparer<Wall>.Equals(Wall x, Wall y)
        {
            return x.IsEqual(y);
        }

        int IEqualityComparer<Wall>.GetHashCode(Wall obj)
        {
            return 0;
        }
    }

    /// <summary>
    /// 轴网比较  
    /// </summary>
    public class ComparerGrid : IComparer<Grid>
    {
        public int Compare(Grid x, Grid y)
        {
            int compareResult = 0;
            // A grid with start and end Y exactly equal (no tolerance) counts as horizontal and is
            // ordered by Y. Every other grid is ordered by start X. Grids of different direction
            // are ordered with non-horizontal grids first.
            bool xHorizontal = x.Curve.StartPoint().Y == x.Curve.EndPoint().Y;
            bool yHorizontal = y.Curve.StartPoint().Y == y.Curve.EndPoint().Y;
            // Example: a grid from (0,5) to (10,5) against one from (3,0) to (3,10) gives 1,
            // because the first is horizontal and sorts after. Two horizontal grids with the same
            // start Y give 0.
            if (xHorizontal != yHorizontal)
            {
                return xHorizontal ? 1 : -1;
            }
            if (xHorizontal)
            {
                if (x.Curve.StartPoint().Y > y.Curve.StartPoint().Y)
                {
                    compareResult = 1;
                }
                else if (x.Curve.StartPoint().Y < y.Curve.StartPoint().Y)
                {
                    compareResult = -1;
                }
            }
            else
            {
                if (x.Curve.StartPoint().X > y.Curve.StartPoint().X)
                {
                    compareResult = 1;
                }
                else if (x.Curve.StartPoint().X < y.Curve.StartPoint().X)
                {
                    compareResult = -1;
                }
            }
            return compareResult;
        }
    }

    #region 计算
    public class CompareReference : IEqualityComparer<Reference>
    {
        public bool Equals(Reference x, Reference y)
        {
            // References to different geometry of the same element count as equal, because only
            // ElementId is compared.
            if (x.ElementId.IntegerValue.Equals(y.ElementId.IntegerValue))
                return true;
            else
                return false;
        }

        public int GetHashCode(Reference obj)
        {
            return obj.ElementId.GetHashCode();
        }
    }
    public class ColumnLocationCompare : IComparer<FamilyInstance>
    {
        /// <summary>
        /// The parameterless constructor orders columns along X.
        /// </summary>
        private XyzOptions _xyzOption = XyzOptions.X;
        public ColumnLocationCompare()
        {
        }

        public ColumnLocationCompare(XyzOptions xyzOption)
        {
            _xyzOption = xyzOption;
        }

        /// <summary>
        /// 柱 比较
        /// </summary>
        /// <param name="instance1"></param>
        /// <param name="instance2"></param>
        /// <returns></returns>
        public int Compare(FamilyInstance instance1, FamilyInstance instance2)
        {
            // Both instances must be placed by a LocationPoint. Otherwise lp1 or lp2 is null and
            // dereferencing Point throws.
            LocationPoint lp1 = instance1.Location as LocationPoint;
            LocationPoint lp2 = instance2.Location as LocationPoint;
            return lp1.Point.CompareTo(lp2.Point, _xyzOption);
        }
    }

    public class CompareBeamZ : IComparer<FamilyInstance>
    {

        public int Compare(FamilyInstance instance1, FamilyInstance instance2)
        {
            // Both beams must have a LocationCurve, and only the Z of the start point is compared,
            // so a sloped beam sorts by whichever end is its start.
            LocationCurve lc1 = instance1.Location as LocationCurve;
            LocationCurve lc2 = instance2.Location as LocationCurve;
            return lc1.Curve.StartPoint().Z.CompareTo(lc2.Curve.StartPoint().Z);
        }
    }

    public class CurveCompare : IComparer<Curve>
    {
        public int Compare(Curve x, Curve y)
        {
            // The exact comparison gives the same result as x.Length.CompareTo(y.Length) for
            // ordinary lengths.
            if (x.Length > y.Length)
                return 1;
            else if (x.Length < y.Length)
                return -1;
            else
                return 0;
        }
    }
    #endregion

    #region BimHelper

    public class CategoryCompare : IComparer<Category>
    {
        public int Compare(Category cat1, Category cat2)
        {
            // string.CompareTo is culture-sensitive, so the order of names follows the current
            // culture.
            return cat1.Name.CompareTo(cat2.Name);
        }
    }

    public class ElementCompare : IComparer<Element>
    {
        public int Compare(Element ele1, Element ele2)
        {
            return ele1.Name.CompareTo(ele2.Name);
        }
    }

    #endregion
}
