/*
 * Extension methods on Revit locations read a point, a rotation or a curve, depending on whether
 * the location is a LocationPoint or a LocationCurve, and return null or 0 for the other kind.
 * MoveLength moves a curve location by a given distance, with the direction worked out from a Line
 * or an Arc.
 */
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class LocationExtend
    {
        /// <summary>
        /// Returns null when the location is not a LocationPoint, for example on curve-driven
        /// elements.
        /// </summary>
        public static XYZ GetPoint(this Location loc)
        {
            var point = default(XYZ);
            {
                var withBlock = loc as LocationPoint;
                if (withBlock != null)
                    point = withBlock.Point;
            }
            return point;
        }

        public static double GetRotation(this Location loc)
        {
            double rotation = 0;
            // Any exception while reading Rotation is swallowed, so the result falls back to 0,
            // the same value returned for non-point locations.
            try
            {
                if (loc is LocationPoint lp)
                {
                    rotation = lp.Rotation;
                }
            }
            catch { }
            return rotation;
        }

        public static Curve GetCurve(this Location loc)
        {
            if (!(loc is LocationCurve))
                return null;
            var lc = (LocationCurve) loc;
            return lc.Curve;
        }

        /// <summary>
        /// A location that is not a curve gives null from GetCurve, so this call returns null for
        /// point-based elements.
        /// </summary>
        public static Line GetLine(this Location loc)
        {
            return GetCurve(loc).GetLine();
        }

        /// <summary>
        /// Returns the result of Location.Move, or false without moving when the curve is neither a
        /// Line nor an Arc.
        /// </summary>
        public static bool MoveLength(this LocationCurve location, double length, bool isOuter)
        {
            Curve spaceCurve = location.Curve;

            if (spaceCurve is Line)
            {
                var line = spaceCurve as Line;
                XYZ vector = line.Direction;
                // The line's direction is rotated a quarter turn about the start point, with the
                // sign chosen by isOuter, then scaled by length.
                vector = vector.VectorRotate(isOuter ? -System.Math.PI / 2 : System.Math.PI / 2, line.StartPoint()) * length;
                return location.Move(vector);
            }

            if (spaceCurve is Arc)
            {
                var arc = spaceCurve as Arc;
                XYZ centerPt = arc.Center;
                XYZ midPt = arc.MiddlePoint();
                // For an arc, the direction runs from the arc's middle point toward its center;
                // isOuter rotates it by minus pi before scaling.
                var connLine = Line.CreateBound(midPt, centerPt);
                XYZ vector = connLine.Direction;
                if (isOuter)
                    vector = vector.VectorRotate(-System.Math.PI, connLine.StartPoint()) * length;
                else
                    vector = vector * length;
                return location.Move(vector);
            }
            return false;
        }
    }
}
