/*
 * Adds a UV extension that returns the point halfway between two UVs, e.g. (0,0) and (4,2) give
 * (2,1).
 */
using Autodesk.Revit.DB;


namespace QUAVADOR.RevitUtils.Extends
{
    public static class UvExtend
    {
        public static UV MiddlePoint(this UV first, UV second)
        {
            var x = (first.U + second.U) / 2;
            var y = (first.V + second.V) / 2;
            return new UV(x, y);
        }
    }
}
