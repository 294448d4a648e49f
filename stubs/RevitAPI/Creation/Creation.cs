// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    /// <summary>Makes application-level objects: category sets, bindings, geometry options.</summary>
    public class Application
    {
        internal Application() { }

        public CategorySet NewCategorySet() { return new CategorySet(); }
        public Options NewGeometryOptions() { return new Options(); }
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) { return new InstanceBinding(categorySet); }
        public TypeBinding NewTypeBinding(CategorySet categorySet) { return new TypeBinding(categorySet); }
    }

    /// <summary>Makes elements in a document.</summary>
    public abstract class ItemFactoryBase
    {
        internal readonly Autodesk.Revit.DB.Document Doc;
        internal ItemFactoryBase(Autodesk.Revit.DB.Document doc) { Doc = doc; }

        /// <summary>A line drawn in a view, with the default line style.</summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (geometryCurve == null) throw new ArgumentNullException("geometryCurve");
            if (view is View3D) throw new ArgumentException("Detail curves cannot be drawn in a 3D view.");
            var curve = new DetailCurve(geometryCurve) { OwnerViewId = view.Id };
            return Doc.AddElement(curve);
        }

        /// <summary>A model line on a sketch plane; the curve must lie in the plane.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            if (geometryCurve == null) throw new ArgumentNullException("geometryCurve");
            if (sketchPlane == null) throw new ArgumentNullException("sketchPlane");
            var plane = sketchPlane.GetPlane();
            var points = geometryCurve.IsBound ? geometryCurve.Tessellate() : new List<XYZ> { geometryCurve.GetEndPoint(0) };
            if (points.Any(p => Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) > 1e-6))
                throw new ArgumentException("The curve does not lie in the sketch plane.");
            var curve = new ModelCurve(geometryCurve) { SketchPlane = sketchPlane };
            return Doc.AddElement(curve);
        }

        /// <summary>A linear dimension along the line between two or more references.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references)
        {
            if (view == null || line == null || references == null) throw new ArgumentNullException();
            if (references.Size < 2) throw new ArgumentException("A dimension needs at least two references.");
            var dim = new Dimension(line, references) { OwnerViewId = view.Id };
            var type = Doc.Elements.OfType<DimensionType>().FirstOrDefault(t => t.StyleType == DimensionStyleType.Linear);
            if (type != null) dim.ChangeTypeId(type.Id);
            return Doc.AddElement(dim);
        }
    }

    /// <summary>Makes elements in a project document.</summary>
    public class Document : ItemFactoryBase
    {
        internal Document(Autodesk.Revit.DB.Document doc) : base(doc) { }

        /// <summary>A family instance at a point, in a host element (or on a level when the host is a level).</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
        {
            if (location == null || symbol == null) throw new ArgumentNullException();
            if (!symbol.IsActive) throw new InvalidOperationException("The symbol is not active.");
            var instance = new FamilyInstance(structuralType) { Location = new LocationPoint(location) };
            instance.ChangeTypeId(symbol.Id);
            if (host is Level) instance.LevelId = host.Id;
            else if (host != null)
            {
                instance.Host = host;
                instance.LevelId = host.LevelId;
            }
            return Doc.AddElement(instance);
        }

        /// <summary>An opening cut through a host by a profile.</summary>
        public Opening NewOpening(Element hostElement, CurveArray profile, bool pPerpendicularFace)
        {
            if (hostElement == null || profile == null) throw new ArgumentNullException();
            if (profile.Size == 0) throw new ArgumentException("The profile is empty.");
            var opening = new Opening(hostElement, profile);
            return Doc.AddElement(opening);
        }

        /// <summary>A rectangular opening in a wall between two corner points.</summary>
        public Opening NewOpening(Wall wall, XYZ pntStart, XYZ pntEnd)
        {
            if (wall == null || pntStart == null || pntEnd == null) throw new ArgumentNullException();
            var opening = new Opening(wall, pntStart, pntEnd);
            return Doc.AddElement(opening);
        }
    }
}
