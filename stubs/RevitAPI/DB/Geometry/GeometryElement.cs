// Stand-in for the host's API: the geometry of an element, its instances, and the options it is read with; written from the callers in 002.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        /// <summary>Geometry holding the given objects (solids, curves, instances...).</summary>
        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = new List<GeometryObject>(objects);
        }

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GeometryInstance : GeometryObject
    {
        /// <summary>The symbol's geometry in its own coordinates.</summary>
        public GeometryElement SymbolGeometry { get; }
    }

    public class Options
    {
        public Options() { }

        public bool ComputeReferences { get; set; }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
    }

    public enum ViewDetailLevel
    {
        Coarse,
        Medium,
        Fine,
    }
}
