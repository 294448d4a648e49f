/*
 * Picks the higher or lower end of an MEP curve's location line by comparing the Z values of its
 * two endpoints.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class PipeExtend
    {
        public static XYZ GetVerticalTopPoint(this MEPCurve pipe)
        {
            var line = pipe.Location.GetLine();
            // When both Z values compare equal neither test passes, so a level pipe yields its
            // start point here and in the bottom method as well.
            if (line.StartPoint().Z.IsLess(line.EndPoint().Z, 0))
                return line.EndPoint();
            else
                return line.StartPoint();
        }

        public static XYZ GetVerticalBottomPoint(this MEPCurve pipe)
        {
            var line = pipe.Location.GetLine();
            if (line.StartPoint().Z.IsThan(line.EndPoint().Z, 0))
                return line.EndPoint();
            else
                return line.StartPoint();
        }
    }
}
