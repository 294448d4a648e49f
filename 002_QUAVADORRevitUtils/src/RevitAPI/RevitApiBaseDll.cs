using Autodesk.Revit.DB;

namespace QUAVADOR.RevitAPI
{
    /// <summary>
    /// Creation calls whose form differs between host versions, kept in one place.
    /// </summary>
    public static class RevitApiBaseDll
    {
        /// <summary>
        /// Plane through the origin with the given normal.
        /// </summary>
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// Plane through the origin spanned by the two axes.
        /// </summary>
        public static Plane NewPlane(XYZ vx, XYZ vy, XYZ origin)
        {
            return Plane.CreateByOriginAndBasis(origin, vx, vy);
        }
    }
}
