// Stand-in for the host's API: a B-rep solid (faces and edges), written from the callers in 002.
namespace Autodesk.Revit.DB
{
    /// <summary>Made by SolidFactory (boxes, extrusions) and GeometryCreationUtilities (revolutions).</summary>
    public class Solid : GeometryObject
    {
        internal Solid(FaceArray faces, EdgeArray edges, double volume)
        {
            Faces = faces; Edges = edges; Volume = volume;
        }

        public FaceArray Faces { get; }
        public EdgeArray Edges { get; }
        public double Volume { get; }
    }
}
