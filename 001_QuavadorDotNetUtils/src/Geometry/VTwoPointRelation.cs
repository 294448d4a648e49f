/*
 * Relates two points on the vertical axis: whether other is above or below fix in screen and CAD
 * conventions, the point at fix's X and other's height, and the straight-line and vertical
 * distances.
 */
using QUAVADOR.DotNetUtils.Extend;
using System;
using System.Drawing;

namespace QUAVADOR.DotNetUtils.Geometry
{
    public class VTwoPointRelation
    {
        private PointF fix;

        public PointF Fix
        {
            get { return fix; }
        }

        private PointF other;

        public PointF Other
        {
            get { return other; }
        }

        public double Distance
        {
            get
            {
                return Geometry2D.Dist(fix.ToPointD(), other.ToPointD());
            }
        }

        public VTwoPointRelation(PointF fix, PointF other)
        {
            this.fix = fix;
            this.other = other;
        }

        public RelationOptions RelationGraphics
        {
            get
            {
                // PointF equality is exact on X and Y, so only identical points give Override; an
                // equal Y with a different X falls to Up here and to Down in RelationCAD.
                if (fix == other)
                    return RelationOptions.Override;
                else if (other.Y > fix.Y)
                {
                    return RelationOptions.Down;
                }
                else
                {
                    return RelationOptions.Up;
                }

            }
        }

        public RelationOptions RelationCAD
        {
            get
            {
                if (fix == other)
                    return RelationOptions.Override;
                else if (other.Y > fix.Y)
                {
                    return RelationOptions.Up;
                }
                else
                {
                    return RelationOptions.Down;
                }

            }
        }

        public PointF VOther
        {
            get
            {
                // Keeps fix's X with other's Y, so the segment from fix to this point is vertical
                // and VDistance long.
                return new PointF(fix.X, other.Y);
            }
        }

        public double VDistance
        {
            get
            {
                var dis = Math.Abs(other.Y - fix.Y);
                // Gaps under 1e-6 count as 0 to absorb float noise: a Y gap of 1e-7 gives 0.
                if (dis < 1e-6)
                    return 0;
                return dis;
            }
        }
    }
}
