/*
 * Geometry kinds point, curve and face. Zero means NotSupport, so a default value counts as
 * unsupported.
 */
namespace QUAVADOR.RevitUtils.Extends
{
    public enum DrivenTypes
    {
        NotSupport = 0,
        Point = 1,
        Curve = 2,
        Face = 3,
    }
}
