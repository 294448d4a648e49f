/*
 * Places other in one of four quadrants around fix, once for screen coordinates where Y grows
 * downward and once for CAD coordinates where Y grows upward. Ties on X count as right.
 */
using System.Drawing;

namespace QUAVADOR.DotNetUtils.Geometry
{
    public class TwoPointRelation
    {
        private PointF fix;
        private PointF other;

        public TwoPointRelation(PointF fix, PointF other)
        {
            this.fix = fix;
            this.other = other;
        }

        /// <summary>
        /// With fix at (0,0), other at (3,4) gives RightDown; an equal Y counts as down.
        /// </summary>
        public RelationOptions RelationGraphics
        {
            get
            {
                if (other.X >= fix.X)
                {
                    if (other.Y >= fix.Y)
                        return RelationOptions.RightDown;
                    else
                        return RelationOptions.RightUp;
                }
                else
                {
                    if (other.Y >= fix.Y)
                        return RelationOptions.LeftDown;
                    else
                        return RelationOptions.LeftUp;
                }

            }
        }

        /// <summary>
        /// Same tests with the vertical labels swapped: (3,4) from the origin gives RightUp, and an
        /// equal Y counts as up.
        /// </summary>
        public RelationOptions RelationCAD
        {
            get
            {
                if (other.X >= fix.X)
                {
                    if (other.Y >= fix.Y)
                        return RelationOptions.RightUp;
                    else
                        return RelationOptions.RightDown;
                }
                else
                {
                    if (other.Y >= fix.Y)
                        return RelationOptions.LeftUp;
                    else
                        return RelationOptions.LeftDown;
                }

            }
        }
    }
}
