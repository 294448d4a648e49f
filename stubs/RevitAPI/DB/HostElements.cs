// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>An element that can host others (walls, floors, roofs, MEP curves).</summary>
    public class HostObject : Element { }

    /// <summary>The type of a host object, with its layer structure.</summary>
    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _structure;

        public CompoundStructure GetCompoundStructure() { return _structure == null ? null : _structure.Copy(); }

        public void SetCompoundStructure(CompoundStructure structure)
        {
            var old = _structure;
            Modify(() => _structure = old);
            _structure = structure == null ? null : structure.Copy();
        }

        /// <summary>The total width of the layers.</summary>
        internal double LayersWidth { get { return _structure == null ? 0 : _structure.GetLayers().Sum(l => l.Width); } }

        internal override void CopyTo(ElementType copy)
        {
            base.CopyTo(copy);
            ((HostObjAttributes)copy)._structure = _structure == null ? null : _structure.Copy();
        }
    }

    /// <summary>What a layer of a compound structure does.</summary>
    public enum MaterialFunctionAssignment { Structure = 1 }

    /// <summary>One layer of a compound structure.</summary>
    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId ?? ElementId.InvalidElementId;
        }

        public double Width { get; set; }
        internal MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; }
    }

    /// <summary>The layers of a wall, floor or roof type; the core is the run of Structure layers.</summary>
    public class CompoundStructure
    {
        private readonly List<CompoundStructureLayer> _layers = new List<CompoundStructureLayer>();

        private CompoundStructure() { }

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers)
        {
            var cs = new CompoundStructure();
            foreach (var l in layers) cs._layers.Add(new CompoundStructureLayer(l.Width, l.Function, l.MaterialId));
            return cs;
        }

        internal CompoundStructure Copy() { return CreateSimpleCompoundStructure(_layers); }

        public IList<CompoundStructureLayer> GetLayers()
        {
            return _layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList();
        }

        public int GetFirstCoreLayerIndex()
        {
            int i = _layers.FindIndex(l => l.Function == MaterialFunctionAssignment.Structure);
            return i < 0 ? 0 : i;
        }

        public int GetLastCoreLayerIndex()
        {
            int i = _layers.FindLastIndex(l => l.Function == MaterialFunctionAssignment.Structure);
            return i < 0 ? Math.Max(0, _layers.Count - 1) : i;
        }

        public void SetLayer(int layerIdx, CompoundStructureLayer layer)
        {
            if (layerIdx < 0 || layerIdx >= _layers.Count) throw new ArgumentOutOfRangeException("layerIdx");
            _layers[layerIdx] = new CompoundStructureLayer(layer.Width, layer.Function, layer.MaterialId);
        }

        public void SetMaterialId(int layerIdx, ElementId materialId)
        {
            if (layerIdx < 0 || layerIdx >= _layers.Count) throw new ArgumentOutOfRangeException("layerIdx");
            _layers[layerIdx].MaterialId = materialId ?? ElementId.InvalidElementId;
        }
    }

    /// <summary>A wall along its location curve.</summary>
    public class Wall : HostObject
    {
        public Wall()
        {
            Builtin(BuiltInParameter.WALL_BASE_CONSTRAINT, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.WALL_HEIGHT_TYPE, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.WALL_BASE_OFFSET, 0.0);
            Builtin(BuiltInParameter.WALL_TOP_OFFSET, 0.0);
            Builtin(BuiltInParameter.WALL_USER_HEIGHT_PARAM, 0.0);
            Computed(BuiltInParameter.HOST_AREA_COMPUTED, ParameterType.Area, e =>
            {
                var w = (Wall)e;
                var lc = w.Location as LocationCurve;
                return lc != null && lc.Curve != null && lc.Curve.IsBound ? lc.Curve.Length * w.Height : 0.0;
            });
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Walls; } }
        internal override BuiltInParameter LevelParameter { get { return BuiltInParameter.WALL_BASE_CONSTRAINT; } }

        public WallType WallType
        {
            get { return Doc != null ? Doc.GetElement(GetTypeId()) as WallType : null; }
            set { ChangeTypeId(value == null ? ElementId.InvalidElementId : value.Id); }
        }

        public double Width { get { var t = WallType; return t != null ? t.Width : 0; } }

        /// <summary>The unconnected height, or the distance to the top level when there is one.</summary>
        internal double Height
        {
            get
            {
                var top = Doc != null ? Doc.GetElement(get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId()) as Level : null;
                var bottom = Doc != null ? Doc.GetElement(LevelId) as Level : null;
                double baseOffset = get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
                if (top != null && bottom != null)
                    return top.Elevation + get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble() - bottom.Elevation - baseOffset;
                return get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
            }
        }

        internal override void ComputeBox(out XYZ min, out XYZ max)
        {
            min = max = null;
            var lc = Location as LocationCurve;
            if (lc == null || lc.Curve == null || !lc.Curve.IsBound) return;
            CurveBox(lc.Curve, Width / 2, 0, Height, out min, out max);
        }

        internal override Solid BuildSolid(XYZ min, XYZ max)
        {
            var line = Location is LocationCurve ? ((LocationCurve)Location).Curve as Line : null;
            if (!HasHostBox && line != null && Width > 0 && Height > 0) return HostGeometry.WallBody(line, Width, Height);
            return base.BuildSolid(min, max);
        }
    }

    /// <summary>A wall type.</summary>
    public class WallType : HostObjAttributes
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Walls; } }

        /// <summary>Whether the type is a curtain wall (settable by the host).</summary>
        public WallKind Kind { get; set; }

        public double Width { get { return LayersWidth; } }

        internal override void CopyTo(ElementType copy)
        {
            base.CopyTo(copy);
            ((WallType)copy).Kind = Kind;
        }
    }

    /// <summary>A sweep or reveal along walls.</summary>
    public class WallSweep : Element
    {
        private readonly List<ElementId> _hosts = new List<ElementId>();

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Cornices; } }
        internal override BuiltInParameter LevelParameter { get { return BuiltInParameter.WALL_SWEEP_LEVEL_PARAM; } }

        public IList<ElementId> GetHostIds() { return _hosts.ToList(); }

        public void AddWallToHost(ElementId wallId)
        {
            if (!_hosts.Contains(wallId)) _hosts.Add(wallId);
        }
    }

    /// <summary>The common base of ceilings and floors.</summary>
    public class CeilingAndFloor : HostObject { }

    /// <summary>A floor.</summary>
    public class Floor : CeilingAndFloor
    {
        public Floor()
        {
            Builtin(BuiltInParameter.LEVEL_PARAM, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, 0.0);
            Computed(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM, ParameterType.Length, e =>
            {
                var t = ((Floor)e).FloorType;
                return t != null ? t.LayersWidth : 0.0;
            });
            Computed(BuiltInParameter.HOST_AREA_COMPUTED, ParameterType.Area, e =>
            {
                XYZ min, max;
                return e.TryGetBox(out min, out max) ? (max.X - min.X) * (max.Y - min.Y) : 0.0;
            });
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Floors; } }
        internal override BuiltInParameter LevelParameter { get { return BuiltInParameter.LEVEL_PARAM; } }

        public FloorType FloorType
        {
            get { return Doc != null ? Doc.GetElement(GetTypeId()) as FloorType : null; }
            set { ChangeTypeId(value == null ? ElementId.InvalidElementId : value.Id); }
        }
    }

    /// <summary>A floor type; its thickness is the width of its layers.</summary>
    public class FloorType : HostObjAttributes
    {
        public FloorType()
        {
            Computed(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM, ParameterType.Length, e => ((FloorType)e).LayersWidth);
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Floors; } }
    }

    /// <summary>A slab edge type.</summary>
    public class SlabEdgeType : HostObjAttributes
    {
        public SlabEdgeType()
        {
            Builtin(BuiltInParameter.SLAB_EDGE_PROFILE_PARAM, ElementId.InvalidElementId);
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Floors; } }
    }

    /// <summary>The common base of roofs.</summary>
    public class RoofBase : HostObject
    {
        public RoofBase()
        {
            Builtin(BuiltInParameter.ROOF_BASE_LEVEL_PARAM, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.ROOF_LEVEL_OFFSET_PARAM, 0.0);
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Roofs; } }
        internal override BuiltInParameter LevelParameter { get { return BuiltInParameter.ROOF_BASE_LEVEL_PARAM; } }
    }

    /// <summary>A roof made from a footprint.</summary>
    public class FootPrintRoof : RoofBase { }

    /// <summary>An opening cut in a host: by a profile, or a wall's rectangle between two corners.</summary>
    public class Opening : Element
    {
        private readonly Element _host;
        private readonly CurveArray _boundary;
        private readonly List<XYZ> _rect;

        internal Opening(Element host, CurveArray boundary)
        {
            _host = host;
            _boundary = boundary;
            LevelId = host.LevelId;
        }

        internal Opening(Wall host, XYZ corner1, XYZ corner2)
        {
            _host = host;
            _rect = new List<XYZ> { corner1, corner2 };
            LevelId = host.LevelId;
            SetBoundingBox(corner1, corner2);
        }

        internal override BuiltInCategory DefaultCategory
        {
            get { return _rect != null ? BuiltInCategory.OST_SWallRectOpening : BuiltInCategory.OST_FloorOpening; }
        }

        public Element Host { get { return _host; } }
        public bool IsRectBoundary { get { return _rect != null; } }

        public IList<XYZ> BoundaryRect
        {
            get
            {
                if (_rect == null) throw new InvalidOperationException("The opening is not a rectangle.");
                return _rect.ToList();
            }
        }

        public CurveArray BoundaryCurves
        {
            get
            {
                if (_boundary == null) throw new InvalidOperationException("The opening is a rectangle.");
                var copy = new CurveArray();
                foreach (Curve c in _boundary) copy.Append(c);
                return copy;
            }
        }

        internal override bool IsHostedBy(Element other) { return other == _host; }

        internal override void ComputeBox(out XYZ min, out XYZ max)
        {
            min = max = null;
            if (_boundary == null || _boundary.Size == 0) return;
            var pts = new List<XYZ>();
            foreach (Curve c in _boundary) pts.AddRange(c.Tessellate());
            min = new XYZ(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z));
            max = new XYZ(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z));
        }
    }
}
