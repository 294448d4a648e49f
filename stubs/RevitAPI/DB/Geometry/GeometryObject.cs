// Stand-in for the host's API: the base of all geometry objects, written from the callers in 002.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }
}
