// Stand-in for the host's API: triangle meshes and polylines, written from the callers in 002.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        private readonly List<XYZ> _vertices;

        internal Mesh(IEnumerable<XYZ> vertices)
        {
            _vertices = new List<XYZ>(vertices);
        }

        /// <summary>The mesh's vertices (a List underneath, which callers cast to).</summary>
        public IList<XYZ> Vertices => _vertices;
    }

    public class PolyLine : GeometryObject
    {
        private readonly List<XYZ> _coordinates;

        internal PolyLine(IEnumerable<XYZ> coordinates)
        {
            _coordinates = new List<XYZ>(coordinates);
        }

        public static PolyLine Create(IList<XYZ> coordinates) => new PolyLine(coordinates);

        public IList<XYZ> GetCoordinates() => new List<XYZ>(_coordinates);
    }
}
