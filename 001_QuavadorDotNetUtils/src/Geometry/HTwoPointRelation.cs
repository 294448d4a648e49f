/*
 * Describes where one point lies horizontally relative to a fixed point: straight-line distance,
 * left or right side, the other point projected onto the fixed point's horizontal line, and the
 * horizontal gap. RelationGraphics and RelationCAD run the same test.
 */
using Geometry2D;
using System.Drawing;


namespace QUAVADOR.DotNetUtils.Geometry
{
    public class HTwoPointRelation
    {
        PointF fix;
        PointF other;

        public HTwoPointRelation(PointF fix, PointF other)
        {
            this.fix = fix;
            this.other = other;
        }

        public PointF Fix { get { return fix; } }
        public PointF Other { get { return other; } }
        public double Distance { get { return fix.ToPointD().Dist(other.ToPointD()); } }
        public RelationOptions RelationGraphics
        {
            get
            {
                // Equal points give Override; a point with the same X but a different Y falls to
                // Left, because only a strictly larger X counts as Right.
                if (fix == other) return RelationOptions.Override;

                if (other.X > fix.X)  return RelationOptions.Right;
                else                  return RelationOptions.Left;
            }
        }

        public RelationOptions RelationCAD
        {
            get
            {
                if (fix == other) return RelationOptions.Override;

                if (other.X > fix.X)  return RelationOptions.Right;
                else return RelationOptions.Left;
            }
        }

        public PointF HOther { get { return new PointF(other.X,fix.Y); } }
        public double HDistance { get 
        {
            var tempHDistance = System.Math.Abs(other.X - fix.X);
            // Gaps under 1e-6 are reported as exactly 0, so tiny float differences read as the
            // same X.
            if (tempHDistance < 0.000001) return 0;
            else return tempHDistance;
        } }
    }
}
