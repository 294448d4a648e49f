// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Collects elements of a document (or of a view, or of a set of ids) that pass every filter
    /// applied to it. Each Where/Of method narrows this collector and returns it. Reading a
    /// collector with no filter applied throws, as in the host.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _doc;
        private readonly Func<Element, bool> _scope;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();
        private readonly List<FilteredElementCollector> _unions = new List<FilteredElementCollector>();

        public FilteredElementCollector(Document document)
        {
            if (document == null) throw new ArgumentNullException("document");
            _doc = document;
            _scope = e => true;
        }

        /// <summary>The elements visible in a view: model elements not hidden there, and the view's own elements.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            var view = document.GetElement(viewId) as View;
            if (view == null) throw new ArgumentException("The id is not a view.");
            _scope = e => !(e is ElementType) && !(e is View)
                && (e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == viewId)
                && !e.IsHidden(view)
                && (e.Category == null || !view.HiddenCategories.Contains(e.Category.Id));
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
        {
            if (elementIds == null || elementIds.Count == 0) throw new ArgumentException("The id collection is empty.");
            var ids = new HashSet<ElementId>(elementIds);
            _scope = e => ids.Contains(e.Id);
        }

        private FilteredElementCollector Add(Func<Element, bool> filter)
        {
            _filters.Add(filter);
            return this;
        }

        public FilteredElementCollector OfClass(Type type)
        {
            return Add(new ElementClassFilter(type).Passes);
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            return Add(new ElementCategoryFilter(category).Passes);
        }

        public FilteredElementCollector WhereElementIsElementType() { return Add(e => e is ElementType); }

        public FilteredElementCollector WhereElementIsNotElementType() { return Add(e => !(e is ElementType)); }

        public FilteredElementCollector OwnedByView(ElementId viewId) { return Add(e => e.OwnerViewId == viewId); }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            return Add(filter.Passes);
        }

        /// <summary>Adds the elements of another collector to this one.</summary>
        public FilteredElementCollector UnionWith(FilteredElementCollector other)
        {
            if (other == null || other._doc != _doc) throw new ArgumentException("The collectors are not of the same document.");
            _unions.Add(other);
            return this;
        }

        private IEnumerable<Element> Collect()
        {
            if (_filters.Count == 0 && _unions.Count == 0) throw new InvalidOperationException("The collector does not have a filter applied.");
            var own = _filters.Count == 0 ? Enumerable.Empty<Element>()
                : _doc.Elements.Where(e => _scope(e) && _filters.All(f => f(e)));
            var all = own.ToList();
            foreach (var u in _unions) all.AddRange(u.Collect());
            return all.Distinct().OrderBy(e => e.Id.IntegerValue).ToList();
        }

        public IList<Element> ToElements() { return Collect().ToList(); }

        public ICollection<ElementId> ToElementIds() { return Collect().Select(e => e.Id).ToList(); }

        public Element FirstElement() { return Collect().FirstOrDefault(); }

        public IEnumerator<Element> GetEnumerator() { return Collect().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A test elements pass or fail.</summary>
    public abstract class ElementFilter
    {
        internal ElementFilter(bool inverted) { Inverted = inverted; }

        internal bool Inverted { get; private set; }

        internal bool Passes(Element element) { return Test(element) != Inverted; }

        internal abstract bool Test(Element element);

        internal static bool Box(Element e, out XYZ min, out XYZ max) { return e.TryGetBox(out min, out max); }

        /// <summary>True when p lies in the box lo..hi widened by t on every side.</summary>
        internal static bool Within(XYZ p, XYZ lo, XYZ hi, double t)
        {
            return p.X >= lo.X - t && p.Y >= lo.Y - t && p.Z >= lo.Z - t
                && p.X <= hi.X + t && p.Y <= hi.Y + t && p.Z <= hi.Z + t;
        }
    }

    /// <summary>Elements of a class or of a class derived from it.</summary>
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type _type;
        public ElementClassFilter(Type type) : base(false)
        {
            if (type == null || !typeof(Element).IsAssignableFrom(type)) throw new ArgumentException("The type is not an element class.");
            _type = type;
        }
        internal override bool Test(Element element) { return _type.IsInstanceOfType(element); }
    }

    /// <summary>Elements of a built-in category.</summary>
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly int _category;
        public ElementCategoryFilter(BuiltInCategory category) : this(category, false) { }
        public ElementCategoryFilter(BuiltInCategory category, bool inverted) : base(inverted) { _category = (int)category; }
        internal override bool Test(Element element) { return element.Category != null && element.Category.Id.IntegerValue == _category; }
    }

    /// <summary>Elements located along a curve.</summary>
    public class ElementIsCurveDrivenFilter : ElementFilter
    {
        public ElementIsCurveDrivenFilter(bool inverted) : base(inverted) { }
        internal override bool Test(Element element) { return element.Location is LocationCurve; }
    }

    /// <summary>Family instances of a structural type.</summary>
    public class ElementStructuralTypeFilter : ElementFilter
    {
        private readonly StructuralType _type;
        public ElementStructuralTypeFilter(StructuralType structuralType) : base(false) { _type = structuralType; }
        internal override bool Test(Element element)
        {
            var fi = element as FamilyInstance;
            return fi != null ? fi.StructuralType == _type : _type == StructuralType.NonStructural;
        }
    }

    /// <summary>Elements whose extent overlaps the outline (with a tolerance).</summary>
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;
        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0, false) { }
        public BoundingBoxIntersectsFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }
        private BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }
        internal override bool Test(Element element)
        {
            XYZ min, max;
            return Box(element, out min, out max) && new Outline(min, max).Intersects(_outline, _tolerance);
        }
    }

    /// <summary>Elements whose extent lies inside the outline.</summary>
    public class BoundingBoxIsInsideFilter : ElementFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;
        public BoundingBoxIsInsideFilter(Outline outline) : this(outline, 0, false) { }
        public BoundingBoxIsInsideFilter(Outline outline, bool inverted) : this(outline, 0, inverted) { }
        private BoundingBoxIsInsideFilter(Outline outline, double tolerance, bool inverted) : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }
        internal override bool Test(Element element)
        {
            XYZ min, max;
            if (!Box(element, out min, out max)) return false;
            return Within(min, _outline.MinimumPoint, _outline.MaximumPoint, _tolerance)
                && Within(max, _outline.MinimumPoint, _outline.MaximumPoint, _tolerance);
        }
    }

    /// <summary>Elements whose extent contains the point.</summary>
    public class BoundingBoxContainsPointFilter : ElementFilter
    {
        private readonly XYZ _point;
        private readonly double _tolerance;
        public BoundingBoxContainsPointFilter(XYZ point) : this(point, 0, false) { }
        public BoundingBoxContainsPointFilter(XYZ point, double tolerance) : this(point, tolerance, false) { }
        private BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted) : base(inverted)
        {
            _point = point;
            _tolerance = tolerance;
        }
        internal override bool Test(Element element)
        {
            XYZ min, max;
            return Box(element, out min, out max) && Within(_point, min, max, _tolerance);
        }
    }

    /// <summary>Elements whose solid overlaps the given element's solid (both taken as their extents).</summary>
    public class ElementIntersectsElementFilter : ElementFilter
    {
        private readonly Element _element;
        public ElementIntersectsElementFilter(Element element) : base(false) { _element = element; }
        internal override bool Test(Element element)
        {
            XYZ a0, a1, b0, b1;
            if (element == _element || !Box(element, out a0, out a1) || !Box(_element, out b0, out b1)) return false;
            const double eps = 1e-9;
            return a0.X < b1.X - eps && b0.X < a1.X - eps && a0.Y < b1.Y - eps && b0.Y < a1.Y - eps && a0.Z < b1.Z - eps && b0.Z < a1.Z - eps;
        }
    }

    /// <summary>Elements passing all of the filters.</summary>
    public class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
        public LogicalAndFilter(IList<ElementFilter> filters) : base(false)
        {
            if (filters == null || filters.Count == 0 || filters.Any(f => f == null)) throw new ArgumentException("The filters are empty.");
            _filters = filters.ToList();
        }
        internal override bool Test(Element element) { return _filters.All(f => f.Passes(element)); }
    }

    /// <summary>Elements passing any of the filters.</summary>
    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
        public LogicalOrFilter(IList<ElementFilter> filters) : base(false)
        {
            if (filters == null || filters.Count == 0 || filters.Any(f => f == null)) throw new ArgumentException("The filters are empty.");
            _filters = filters.ToList();
        }
        internal override bool Test(Element element) { return _filters.Any(f => f.Passes(element)); }
    }
}
