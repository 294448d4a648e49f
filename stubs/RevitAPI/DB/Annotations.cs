// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A linear dimension: the distances along its line between its references.</summary>
    public class Dimension : Element
    {
        private readonly Line _line;
        private readonly ReferenceArray _references;
        private DimensionSegmentArray _segments;

        internal Dimension(Line line, ReferenceArray references)
        {
            _line = line;
            _references = references;
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Dimensions; } }

        public ReferenceArray References { get { return _references; } }

        public DimensionType DimensionType
        {
            get { return Doc != null ? Doc.GetElement(GetTypeId()) as DimensionType : null; }
            set { ChangeTypeId(value == null ? ElementId.InvalidElementId : value.Id); }
        }

        /// <summary>0 for a dimension with one segment, as in the host.</summary>
        public int NumberOfSegments { get { return _references.Size > 2 ? _references.Size - 1 : 0; } }

        public DimensionSegmentArray Segments
        {
            get
            {
                if (_segments == null)
                {
                    _segments = new DimensionSegmentArray();
                    if (NumberOfSegments > 0)
                    {
                        var t = Positions();
                        for (int i = 0; i + 1 < t.Count; i++) _segments.Add(new DimensionSegment(Point(t[i], t[i + 1]), t[i + 1] - t[i]));
                    }
                }
                return _segments;
            }
        }

        private XYZ Point(double a, double b)
        {
            var d = _line.Direction.Normalize();
            return _line.Origin + d * ((a + b) / 2);
        }

        /// <summary>The references' positions along the line, sorted.</summary>
        private List<double> Positions()
        {
            var d = _line.Direction.Normalize();
            var list = new List<double>();
            foreach (Reference r in _references)
            {
                var p = PositionOf(r);
                if (p != null) list.Add((p - _line.Origin).DotProduct(d));
            }
            list.Sort();
            return list;
        }

        private XYZ PositionOf(Reference r)
        {
            if (r.GlobalPoint != null) return r.GlobalPoint;
            var e = Doc != null ? Doc.GetElement(r.ElementId) : null;
            if (e == null) return null;
            var lp = e.Location as LocationPoint;
            if (lp != null) return lp.Point;
            var lc = e.Location as LocationCurve;
            if (lc != null && lc.Curve.IsBound) return lc.Curve.Evaluate(0.5, true);
            return null;
        }
    }

    /// <summary>One segment of a dimension with several segments.</summary>
    public class DimensionSegment
    {
        internal DimensionSegment(XYZ origin, double value)
        {
            Origin = origin;
            Value = value;
        }

        public XYZ Origin { get; private set; }
        public double? Value { get; private set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
    }

    /// <summary>The segments of a dimension.</summary>
    public class DimensionSegmentArray : System.Collections.IEnumerable
    {
        private readonly List<DimensionSegment> _items = new List<DimensionSegment>();
        internal DimensionSegmentArray() { }
        internal void Add(DimensionSegment segment) { _items.Add(segment); }
        public DimensionSegment this[int index] { get { return _items[index]; } }
        public System.Collections.IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>A dimension type.</summary>
    public class DimensionType : ElementType
    {
        public DimensionType() : this(DimensionStyleType.Linear) { }

        /// <summary>Host hook: a dimension type of the given style.</summary>
        public DimensionType(DimensionStyleType styleType)
        {
            StyleType = styleType;
            Builtin(BuiltInParameter.TEXT_SIZE, 0.0);
            Builtin(BuiltInParameter.TEXT_FONT, "Arial");
            Builtin(BuiltInParameter.DIM_STYLE_TICK_MARK, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.DIM_STYLE_DECIMALS, 0);
            Builtin(BuiltInParameter.DIM_STYLE_UNITS, 0);
            Builtin(BuiltInParameter.DIM_WITNS_LINE_GAP_TO_ELT, 0.0);
            Builtin(BuiltInParameter.DIM_LINE_EXTENSION, 0.0);
            Builtin(BuiltInParameter.DIM_TICK_MARK_SIZE, 0.0);
            Builtin(BuiltInParameter.TEXT_DIST_TO_LINE, 0.0);
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Dimensions; } }

        public DimensionStyleType StyleType { get; private set; }

        internal override void CopyTo(ElementType copy)
        {
            base.CopyTo(copy);
            ((DimensionType)copy).StyleType = StyleType;
        }
    }

    /// <summary>A text note in a view.</summary>
    public class TextNote : Element
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_TextNotes; } }
    }

    /// <summary>A text note type, with its font and size parameters.</summary>
    public class TextNoteType : ElementType
    {
        public TextNoteType()
        {
            Builtin(BuiltInParameter.TEXT_SIZE, 0.0);
            Builtin(BuiltInParameter.TEXT_FONT, "Arial");
            Builtin(BuiltInParameter.TEXT_WIDTH_SCALE, 1.0);
            Builtin(BuiltInParameter.TEXT_BACKGROUND, 0);
            Builtin(BuiltInParameter.LEADER_ARROWHEAD, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.LEADER_OFFSET_SHEET, 0.0);
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_TextNotes; } }
    }

    /// <summary>A tag on an element in a view.</summary>
    public class IndependentTag : Element
    {
        private readonly Element _tagged;

        /// <summary>Host hook: a tag on the element.</summary>
        public IndependentTag(Element taggedElement) { _tagged = taggedElement; }

        public Element GetTaggedLocalElement() { return _tagged != null && _tagged.Document != null ? _tagged : null; }

        internal override bool DependsOn(Element other) { return other == _tagged || base.DependsOn(other); }
    }

    /// <summary>A line element: model or detail curve, with a line style.</summary>
    public class CurveElement : Element
    {
        private Element _lineStyle;

        internal CurveElement(Curve curve) { Location = new LocationCurve(curve); }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Lines; } }

        public Curve GeometryCurve { get { return ((LocationCurve)Location).Curve; } }

        public SketchPlane SketchPlane { get; set; }

        /// <summary>The line style: a graphics style of a subcategory of Lines (by default "Lines").</summary>
        public Element LineStyle
        {
            get
            {
                if (_lineStyle != null && _lineStyle.Document != null) return _lineStyle;
                var lines = Doc != null ? Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines) : null;
                var sub = lines != null ? lines.SubCategories.FirstOrDefault(c => c.Id.IntegerValue == -2000078) : null;
                return sub != null ? sub.GetGraphicsStyle(GraphicsStyleType.Projection) : null;
            }
            set
            {
                var style = value as GraphicsStyle;
                if (style == null || !GetLineStyleIds().Contains(style.Id)) throw new ArgumentException("The element is not a line style valid for this curve.");
                var old = _lineStyle;
                Modify(() => _lineStyle = old);
                _lineStyle = value;
            }
        }

        /// <summary>The projection styles of the Lines subcategories.</summary>
        public ICollection<ElementId> GetLineStyleIds()
        {
            var lines = Doc != null ? Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines) : null;
            if (lines == null) return new List<ElementId>();
            return lines.SubCategories.Select(c => c.GetGraphicsStyle(GraphicsStyleType.Projection).Id).ToList();
        }
    }

    /// <summary>A line in the model, on a sketch plane.</summary>
    public class ModelCurve : CurveElement
    {
        internal ModelCurve(Curve curve) : base(curve) { }
    }

    /// <summary>A line drawn in one view.</summary>
    public class DetailCurve : CurveElement
    {
        internal DetailCurve(Curve curve) : base(curve) { }
    }

    /// <summary>A filled region in a view.</summary>
    public class FilledRegion : Element
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_DetailComponents; } }
    }
}
