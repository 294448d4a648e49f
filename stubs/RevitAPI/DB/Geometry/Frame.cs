// Stand-in for the host's API: a coordinate frame (origin and three axes), written from the callers in 002.
namespace Autodesk.Revit.DB
{
    public class Frame
    {
        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin; BasisZ = basisZ;
        }

        public XYZ Origin { get; }
        public XYZ BasisZ { get; }
    }
}
