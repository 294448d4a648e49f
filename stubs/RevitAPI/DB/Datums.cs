// Stand-in for the host's API, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The common base of levels and grids.</summary>
    public class DatumPlane : Element { }

    /// <summary>A level at an elevation.</summary>
    public class Level : DatumPlane
    {
        private double _elevation;

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Levels; } }

        public double Elevation
        {
            get { return _elevation; }
            set { var old = _elevation; Modify(() => _elevation = old); _elevation = value; }
        }
    }

    /// <summary>A level type.</summary>
    public class LevelType : ElementType
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Levels; } }
    }

    /// <summary>A grid line.</summary>
    public class Grid : DatumPlane
    {
        private Curve _curve;

        /// <summary>Host hook: a grid along the curve.</summary>
        public Grid(Curve curve) { _curve = curve; }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Grids; } }

        public Curve Curve { get { return _curve; } }
    }

    /// <summary>A reference plane.</summary>
    public class ReferencePlane : Element
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_CLines; } }
    }

    /// <summary>A work plane in the model.</summary>
    public class SketchPlane : Element
    {
        private Plane _plane;

        private SketchPlane(Plane plane) { _plane = plane; }

        public static SketchPlane Create(Document document, Plane plane)
        {
            if (document == null || plane == null) throw new ArgumentNullException();
            return document.AddElement(new SketchPlane(plane));
        }

        public Plane GetPlane() { return _plane; }
    }

    /// <summary>A material.</summary>
    public class Material : Element
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Materials; } }
    }

    /// <summary>The projection or cut style of a category or subcategory.</summary>
    public class GraphicsStyle : Element
    {
        internal GraphicsStyle(Category category)
        {
            GraphicsStyleCategory = category;
            Name = category.Name;
        }

        public Category GraphicsStyleCategory { get; private set; }
    }
}
