using System.Collections.Generic;
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.Infrastructure
{
    /// <summary>
    /// Orders points in plan along a DirectionEnum: the first named direction decides, the second
    /// breaks ties, and with compareZ set the height breaks the ties left. Diagonal directions
    /// order by position along the diagonal. Values equal within the XyzExtend tolerance tie.
    /// </summary>
    public class XyzComparer : IComparer<XYZ>
    {
        private readonly DirectionEnum _direction;
        private readonly bool _compareZ;

        /// <summary>
        /// Left to right, then bottom to top, then by height: the order runs along any line.
        /// </summary>
        public XyzComparer()
            : this(DirectionEnum.LeftRightBottomTop, true)
        {
        }

        public XyzComparer(bool compareZ)
            : this(DirectionEnum.LeftRightBottomTop, compareZ)
        {
        }

        public XyzComparer(DirectionEnum direction, bool compareZ)
        {
            _direction = direction;
            _compareZ = compareZ;
        }

        public int Compare(XYZ pt1, XYZ pt2)
        {
            int result;
            switch (_direction)
            {
                case DirectionEnum.LeftRight: result = X(pt1, pt2); break;
                case DirectionEnum.LeftRightBottomTop: result = Then(X(pt1, pt2), Y(pt1, pt2)); break;
                case DirectionEnum.LeftRightTopBottom: result = Then(X(pt1, pt2), -Y(pt1, pt2)); break;
                case DirectionEnum.RightLeft: result = -X(pt1, pt2); break;
                case DirectionEnum.RightLeftBottomTop: result = Then(-X(pt1, pt2), Y(pt1, pt2)); break;
                case DirectionEnum.RightLeftTopBottom: result = Then(-X(pt1, pt2), -Y(pt1, pt2)); break;
                case DirectionEnum.BottomTop: result = Y(pt1, pt2); break;
                case DirectionEnum.BottomTopLeftRight: result = Then(Y(pt1, pt2), X(pt1, pt2)); break;
                case DirectionEnum.BottomTopRightLeft: result = Then(Y(pt1, pt2), -X(pt1, pt2)); break;
                case DirectionEnum.TopBottom: result = -Y(pt1, pt2); break;
                case DirectionEnum.TopBottomLeftRight: result = Then(-Y(pt1, pt2), X(pt1, pt2)); break;
                case DirectionEnum.TopBottomRightLeft: result = Then(-Y(pt1, pt2), -X(pt1, pt2)); break;
                case DirectionEnum.LeftBottomRightTop: result = XyzExtend.CompareValue(pt1.X + pt1.Y, pt2.X + pt2.Y); break;
                case DirectionEnum.LeftTopRightBottom: result = XyzExtend.CompareValue(pt1.X - pt1.Y, pt2.X - pt2.Y); break;
                case DirectionEnum.RightBottomLeftTop: result = XyzExtend.CompareValue(pt1.Y - pt1.X, pt2.Y - pt2.X); break;
                case DirectionEnum.RightTopLeftBottom: result = XyzExtend.CompareValue(-pt1.X - pt1.Y, -pt2.X - pt2.Y); break;
                default: result = 0; break;
            }
            if (result == 0 && _compareZ)
                result = pt1.CompareTo(pt2, XyzOptions.Z);
            return result;
        }

        static int X(XYZ pt1, XYZ pt2)
        {
            return pt1.CompareTo(pt2, XyzOptions.X);
        }

        static int Y(XYZ pt1, XYZ pt2)
        {
            return pt1.CompareTo(pt2, XyzOptions.Y);
        }

        static int Then(int first, int second)
        {
            return first != 0 ? first : second;
        }
    }
}
