// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A room or space, bounded by loops of segments the host sets.</summary>
    public class SpatialElement : Element
    {
        private List<List<BoundarySegment>> _boundary = new List<List<BoundarySegment>>();

        internal SpatialElement()
        {
            Builtin(BuiltInParameter.ROOM_LEVEL_ID, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.ROOM_UPPER_LEVEL, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.ROOM_UPPER_OFFSET, 0.0);
            Builtin(BuiltInParameter.ROOM_LOWER_OFFSET, 0.0);
        }

        internal override BuiltInParameter LevelParameter { get { return BuiltInParameter.ROOM_LEVEL_ID; } }

        /// <summary>Host hook: the boundary loops (the first is the outer one).</summary>
        public void SetBoundary(IList<IList<BoundarySegment>> loops)
        {
            _boundary = loops.Select(l => l.ToList()).ToList();
        }

        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            return _boundary.Select(l => (IList<BoundarySegment>)l.ToList()).ToList();
        }

        /// <summary>The length of all boundary segments.</summary>
        public double Perimeter { get { return _boundary.SelectMany(l => l).Sum(s => s.GetCurve().Length); } }

        internal override void ComputeBox(out XYZ min, out XYZ max)
        {
            min = max = null;
            var pts = _boundary.SelectMany(l => l).SelectMany(s => s.GetCurve().Tessellate()).ToList();
            if (pts.Count == 0) return;
            double height = get_Parameter(BuiltInParameter.ROOM_UPPER_OFFSET).AsDouble();
            min = new XYZ(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z));
            max = new XYZ(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z) + height);
        }
    }

    /// <summary>One segment of a room or space boundary: a curve and the element that makes it.</summary>
    public class BoundarySegment
    {
        /// <summary>Host hook: a boundary segment along the curve, made by the element.</summary>
        public BoundarySegment(Curve curve, ElementId elementId)
        {
            _curve = curve;
            ElementId = elementId ?? ElementId.InvalidElementId;
        }

        private readonly Curve _curve;
        public ElementId ElementId { get; private set; }
        public Curve GetCurve() { return _curve; }
    }

    /// <summary>How boundaries are computed (the stand-in has one way).</summary>
    public class SpatialElementBoundaryOptions
    {
        public SpatialElementBoundaryOptions() { }
    }
}
