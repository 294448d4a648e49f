// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of an in-memory document. The host creates one with its constructor, sets it up
    /// (Name, Location, LevelId, SetCategory, ChangeTypeId, AddParameter, SetBoundingBox) and adds it
    /// with Document.AddElement.
    /// </summary>
    public class Element
    {
        internal Document Doc;
        private ElementId _id = ElementId.InvalidElementId;
        private string _uniqueId;
        private string _name = string.Empty;
        internal BuiltInCategory? CategoryOverride;
        private ElementId _typeId = ElementId.InvalidElementId;
        private ElementId _levelId = ElementId.InvalidElementId;
        private ElementId _ownerViewId = ElementId.InvalidElementId;
        private Location _location;
        internal List<Parameter> OwnParameters = new List<Parameter>();
        private Dictionary<object, Parameter> _boundParameters = new Dictionary<object, Parameter>();
        private Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();
        private XYZ _boxMin, _boxMax;

        public Element() { }

        public Document Document { get { return Doc; } }
        public ElementId Id { get { return _id; } }
        public string UniqueId { get { return _uniqueId ?? (_uniqueId = Guid.NewGuid() + "-" + _id.IntegerValue.ToString("x8")); } }

        /// <summary>False before the element is added and after it is deleted.</summary>
        public bool IsValidObject { get { return Doc != null && Doc.GetElement(_id) == this; } }

        /// <summary>The element's name; an unnamed instance shows its type's name, as in the host.</summary>
        public virtual string Name
        {
            get
            {
                if (_name.Length == 0 && Doc != null && !(this is ElementType))
                {
                    var type = Doc.GetElement(_typeId);
                    if (type != null) return type.Name;
                }
                return _name;
            }
            set { var old = _name; Modify(() => _name = old); _name = value ?? string.Empty; }
        }

        /// <summary>Host hook: the element's built-in category (otherwise the class's own).</summary>
        public void SetCategory(BuiltInCategory category) { CategoryOverride = category; }

        internal virtual BuiltInCategory DefaultCategory { get { return BuiltInCategory.INVALID; } }
        internal BuiltInCategory BuiltInCategory { get { return CategoryOverride ?? DefaultCategory; } }

        public Category Category
        {
            get
            {
                var bic = BuiltInCategory;
                if (bic == BuiltInCategory.INVALID) return null;
                return Doc != null ? Doc.Settings.Categories.get_Item(bic) : new Category(null, bic, bic.ToString().Replace("OST_", ""));
            }
        }

        /// <summary>The level parameter the class keeps LevelId in, if any.</summary>
        internal virtual BuiltInParameter LevelParameter { get { return BuiltInParameter.INVALID; } }

        /// <summary>The element's level (settable by the host); kept in step with the class's level parameter.</summary>
        public ElementId LevelId
        {
            get
            {
                var p = LevelParameter != BuiltInParameter.INVALID ? get_Parameter(LevelParameter) : null;
                if (p != null && p.StorageType == StorageType.ElementId) return p.AsElementId();
                return _levelId;
            }
            set
            {
                _levelId = value ?? ElementId.InvalidElementId;
                var p = LevelParameter != BuiltInParameter.INVALID ? get_Parameter(LevelParameter) : null;
                if (p != null && p.StorageType == StorageType.ElementId) p.SetValue(_levelId);
            }
        }

        /// <summary>The view that owns a view-specific element (settable by the host).</summary>
        public ElementId OwnerViewId
        {
            get { return _ownerViewId; }
            set { _ownerViewId = value ?? ElementId.InvalidElementId; }
        }

        /// <summary>The element's location (settable by the host: a LocationPoint or LocationCurve).</summary>
        public Location Location
        {
            get { return _location; }
            set
            {
                _location = value;
                if (value != null) value.Owner = this;
            }
        }

        public ParameterSet Parameters { get { return new ParameterSet(AllParameters()); } }

        internal IEnumerable<Parameter> AllParameters()
        {
            foreach (var p in OwnParameters) yield return p;
            if (Doc == null) yield break;
            foreach (var pair in Doc.ParameterBindings.Pairs())
            {
                var binding = pair.Value as ElementBinding;
                if (binding == null) continue;
                bool isType = this is ElementType;
                if (isType != (binding is TypeBinding)) continue;
                var cat = Category;
                if (cat == null || !binding.Categories.Contains(cat)) continue;
                Parameter p;
                var ext = pair.Key as ExternalDefinition;
                object key = ext != null ? (object)ext.GUID : pair.Key;
                if (!_boundParameters.TryGetValue(key, out p))
                {
                    p = new Parameter(this, pair.Key, StorageTypeOf(pair.Key.ParameterType), false);
                    _boundParameters[key] = p;
                }
                yield return p;
            }
        }

        internal static StorageType StorageTypeOf(ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Integer:
                case ParameterType.YesNo: return StorageType.Integer;
                case ParameterType.Number:
                case ParameterType.Length:
                case ParameterType.Area:
                case ParameterType.Volume:
                case ParameterType.Angle: return StorageType.Double;
                case ParameterType.Material: return StorageType.ElementId;
                default: return StorageType.String;
            }
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return OwnParameters.FirstOrDefault(p => p.Definition is InternalDefinition
                && ((InternalDefinition)p.Definition).BuiltInParameter == parameterId);
        }

        public IList<Parameter> GetParameters(string name)
        {
            return AllParameters().Where(p => p.Definition.Name == name).ToList();
        }

        /// <summary>
        /// Host hook: gives the element a built-in parameter (or replaces its value if it has it).
        /// The storage type follows the value: int, double, string or ElementId.
        /// </summary>
        public Parameter AddParameter(BuiltInParameter parameterId, object value, bool readOnly = false)
        {
            var p = get_Parameter(parameterId);
            if (p == null)
            {
                p = new Parameter(this, new InternalDefinition(parameterId, ParameterTypeOf(value)), StorageTypeOfValue(value), readOnly);
                OwnParameters.Add(p);
            }
            p.SetValue(value);
            return p;
        }

        /// <summary>Host hook: gives the element a named (project or family) parameter in a parameter group.</summary>
        public Parameter AddParameter(string name, object value, ParameterType parameterType = ParameterType.Invalid, bool readOnly = false,
            BuiltInParameterGroup parameterGroup = BuiltInParameterGroup.INVALID)
        {
            var p = OwnParameters.FirstOrDefault(x => x.Definition.Name == name);
            if (p == null)
            {
                var type = parameterType == ParameterType.Invalid ? ParameterTypeOf(value) : parameterType;
                p = new Parameter(this, new InternalDefinition(name, type) { ParameterGroup = parameterGroup }, StorageTypeOfValue(value), readOnly);
                OwnParameters.Add(p);
            }
            p.SetValue(value);
            return p;
        }

        private static StorageType StorageTypeOfValue(object value)
        {
            if (value is int || value is bool) return StorageType.Integer;
            if (value is double || value is float) return StorageType.Double;
            if (value is ElementId) return StorageType.ElementId;
            return StorageType.String;
        }

        private static ParameterType ParameterTypeOf(object value)
        {
            if (value is int) return ParameterType.Integer;
            if (value is bool) return ParameterType.YesNo;
            if (value is double || value is float) return ParameterType.Length;
            if (value is ElementId) return ParameterType.Invalid;
            return ParameterType.Text;
        }

        /// <summary>Adds the built-in parameters a class always has, when it is constructed.</summary>
        internal void Builtin(BuiltInParameter parameterId, object value, bool readOnly = false)
        {
            AddParameter(parameterId, value, readOnly);
        }

        /// <summary>Adds a read-only built-in parameter whose value the element works out.</summary>
        internal void Computed(BuiltInParameter parameterId, ParameterType parameterType, Func<Element, object> value)
        {
            var p = new Parameter(this, new InternalDefinition(parameterId, parameterType), StorageType.Double, true);
            p.Computed = value;
            OwnParameters.Add(p);
        }

        public ElementId GetTypeId() { return _typeId; }

        /// <summary>Changes the element's type; also the host's way to give an element its type.</summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            var old = _typeId;
            Modify(() => _typeId = old);
            _typeId = typeId ?? ElementId.InvalidElementId;
            return _typeId;
        }

        public bool CanHaveTypeAssigned() { return !(this is ElementType) && _typeId != ElementId.InvalidElementId; }

        public bool CanBeHidden(View view) { return view != null && !(this is View) && !(this is ElementType); }
        public bool IsHidden(View view) { return view != null && view.HiddenIds.Contains(_id); }

        public Entity GetEntity(Schema schema)
        {
            Entity entity;
            if (schema != null && _entities.TryGetValue(schema.GUID, out entity)) return entity.Copy();
            return new Entity();
        }

        public void SetEntity(Entity entity)
        {
            if (entity == null || entity.Schema == null) throw new ArgumentException("The entity is not valid.");
            var guid = entity.Schema.GUID;
            Entity old;
            bool had = _entities.TryGetValue(guid, out old);
            Modify(() => { if (had) _entities[guid] = old; else _entities.Remove(guid); });
            _entities[guid] = entity.Copy();
        }

        public bool DeleteEntity(Schema schema)
        {
            Entity old;
            if (schema == null || !_entities.TryGetValue(schema.GUID, out old)) return false;
            var guid = schema.GUID;
            Modify(() => _entities[guid] = old);
            return _entities.Remove(guid);
        }

        /// <summary>The analytical model of a structural member: its location curve.</summary>
        public AnalyticalModel GetAnalyticalModel()
        {
            var lc = _location as LocationCurve;
            if (lc == null || !(this is FamilyInstance || this is Wall || this is Floor)) return null;
            return new AnalyticalModel(new List<Curve> { lc.Curve });
        }

        public GeometryObject GetGeometryObjectFromReference(Reference reference)
        {
            if (reference == null || reference.ElementId != _id) return null;
            return reference.GeometryObject;
        }

        /// <summary>Material ids read from the element's material parameters and its type's layers.</summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials)
        {
            var ids = new List<ElementId>();
            if (returnPaintMaterials) return ids;
            foreach (var p in AllParameters())
            {
                if (p.StorageType == StorageType.ElementId && Doc != null && Doc.GetElement(p.AsElementId()) is Material)
                    ids.Add(p.AsElementId());
            }
            var type = Doc != null ? Doc.GetElement(_typeId) as HostObjAttributes : null;
            var cs = type != null ? type.GetCompoundStructure() : null;
            if (cs != null) ids.AddRange(cs.GetLayers().Select(l => l.MaterialId).Where(id => id != ElementId.InvalidElementId));
            return ids.Distinct().ToList();
        }

        /// <summary>Host hook: the element's extent in model coordinates; it moves with the element.</summary>
        public void SetBoundingBox(XYZ min, XYZ max)
        {
            _boxMin = new XYZ(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            _boxMax = new XYZ(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
        }

        /// <summary>The extent the class works out from its own data when the host set none.</summary>
        internal virtual void ComputeBox(out XYZ min, out XYZ max)
        {
            min = max = null;
            var lc = _location as LocationCurve;
            if (lc != null && lc.Curve != null) CurveBox(lc.Curve, 0, 0, 0, out min, out max);
        }

        internal static void CurveBox(Curve curve, double halfWidth, double below, double above, out XYZ min, out XYZ max)
        {
            var pts = curve.IsBound ? curve.Tessellate() : new List<XYZ> { curve.GetEndPoint(0) };
            min = new XYZ(pts.Min(p => p.X) - halfWidth, pts.Min(p => p.Y) - halfWidth, pts.Min(p => p.Z) - below);
            max = new XYZ(pts.Max(p => p.X) + halfWidth, pts.Max(p => p.Y) + halfWidth, pts.Max(p => p.Z) + above);
        }

        internal bool TryGetBox(out XYZ min, out XYZ max)
        {
            if (_boxMin != null) { min = _boxMin; max = _boxMax; return true; }
            ComputeBox(out min, out max);
            return min != null;
        }

        /// <summary>Moves the host-set extent with the element (translation, rotation or mirror).</summary>
        internal virtual void TransformBox(Transform transform)
        {
            if (_boxMin == null) return;
            XYZ oldMin = _boxMin, oldMax = _boxMax;
            Modify(() => { _boxMin = oldMin; _boxMax = oldMax; });
            var corners = new List<XYZ>();
            foreach (var x in new[] { _boxMin.X, _boxMax.X })
                foreach (var y in new[] { _boxMin.Y, _boxMax.Y })
                    foreach (var z in new[] { _boxMin.Z, _boxMax.Z })
                        corners.Add(transform.OfPoint(new XYZ(x, y, z)));
            SetBoundingBox(new XYZ(corners.Min(c => c.X), corners.Min(c => c.Y), corners.Min(c => c.Z)),
                new XYZ(corners.Max(c => c.X), corners.Max(c => c.Y), corners.Max(c => c.Z)));
        }

        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            XYZ min, max;
            if (!TryGetBox(out min, out max)) return null;
            return new BoundingBoxXYZ { Min = min, Max = max };
        }

        /// <summary>
        /// The element's geometry: a box solid over its extent when it has a size in all three
        /// directions, else its location curve.
        /// </summary>
        public GeometryElement get_Geometry(Options options)
        {
            var objects = new List<GeometryObject>();
            XYZ min, max;
            if (TryGetBox(out min, out max) && max.X - min.X > 1e-9 && max.Y - min.Y > 1e-9 && max.Z - min.Z > 1e-9)
            {
                objects.Add(BuildSolid(min, max));
            }
            else
            {
                var lc = _location as LocationCurve;
                if (lc != null && lc.Curve != null) objects.Add(lc.Curve.Clone());
                else if (this is CurveElement && ((CurveElement)this).GeometryCurve != null) objects.Add(((CurveElement)this).GeometryCurve.Clone());
                else if (objects.Count == 0) return null;
            }
            return HostGeometry.CreateGeometryElement(objects);
        }

        /// <summary>The element's body: a box over its extent unless the class has a better shape.</summary>
        internal virtual Solid BuildSolid(XYZ min, XYZ max) { return HostGeometry.CreateBox(min, max); }

        internal bool HasHostBox { get { return _boxMin != null; } }

        /// <summary>A copy of the element's own data, not yet in a document (for copy and mirror).</summary>
        internal virtual Element CloneForCopy()
        {
            var c = (Element)MemberwiseClone();
            c.Doc = null;
            c._id = ElementId.InvalidElementId;
            c._uniqueId = null;
            c.OwnParameters = new List<Parameter>();
            foreach (var p in OwnParameters) c.OwnParameters.Add(p.CopyFor(c));
            c._boundParameters = new Dictionary<object, Parameter>();
            c._entities = new Dictionary<Guid, Entity>();
            foreach (var pair in _entities) c._entities[pair.Key] = pair.Value.Copy();
            var lc = _location as LocationCurve;
            var lp = _location as LocationPoint;
            c._location = null;
            if (lc != null) c.Location = new LocationCurve(lc.Curve);
            if (lp != null) c.Location = new LocationPoint(lp.Point, lp.Rotation);
            return c;
        }

        /// <summary>Records how to undo a change of the element.</summary>
        internal void Modify(Action undo)
        {
            if (Doc != null) Doc.RecordUndo(undo);
        }

        internal void AttachTo(Document doc, ElementId id)
        {
            Doc = doc;
            _id = id;
            _uniqueId = null;
        }

        internal void Detach() { Doc = null; }

        /// <summary>Lets a class follow changes of its location (connectors move with it).</summary>
        internal virtual void LocationCurveChanged() { }

        /// <summary>True when deleting the other element deletes this one: hosted elements, and elements (and plans) of a level.</summary>
        internal virtual bool DependsOn(Element other)
        {
            if (IsHostedBy(other)) return true;
            if (!(other is Level)) return false;
            var view = this as View;
            return view != null ? view.GenLevel == other : LevelId == other.Id;
        }

        /// <summary>True when the element sits in the other one (and moves with it).</summary>
        internal virtual bool IsHostedBy(Element other) { return false; }

        internal virtual void OnAdded() { }
        internal virtual void OnDeleting() { }
    }

    /// <summary>A type of elements.</summary>
    public class ElementType : Element
    {
        /// <summary>A copy of the type under a new name, added to the same document.</summary>
        public ElementType Duplicate(string name)
        {
            if (Doc == null) throw new InvalidOperationException("The type is not in a document.");
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The name is empty.");
            if (Doc.Elements.OfType<ElementType>().Any(t => t.GetType() == GetType() && t.Name == name))
                throw new ArgumentException("The name is already in use.");
            var copy = (ElementType)Activator.CreateInstance(GetType(), true);
            CopyTo(copy);
            copy.Name = name;
            Doc.AddElement(copy);
            return copy;
        }

        internal virtual void CopyTo(ElementType copy)
        {
            copy.CategoryOverride = CategoryOverride;
            copy.OwnParameters.Clear();
            foreach (var p in OwnParameters) copy.OwnParameters.Add(p.CopyFor(copy));
        }
    }

    /// <summary>An element placed in the model with its own transform.</summary>
    public class Instance : Element
    {
        public Transform GetTransform()
        {
            var lp = Location as LocationPoint;
            if (lp != null)
            {
                var t = Transform.CreateRotationAtPoint(XYZ.BasisZ, lp.Rotation, XYZ.Zero);
                t.Origin = lp.Point;
                return t;
            }
            var lc = Location as LocationCurve;
            if (lc != null && lc.Curve is Line)
            {
                var line = (Line)lc.Curve;
                var t = Transform.Identity;
                var x = line.Direction.Normalize();
                var z = Math.Abs(x.Z) > 0.999 ? XYZ.BasisY : XYZ.BasisZ;
                var y = z.CrossProduct(x).Normalize();
                t.BasisX = x;
                t.BasisY = y;
                t.BasisZ = x.CrossProduct(y);
                t.Origin = line.GetEndPoint(0);
                return t;
            }
            return Transform.Identity;
        }
    }

    /// <summary>A set of elements.</summary>
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> _items = new List<Element>();
        public ElementSet() { }
        public int Size { get { return _items.Count; } }
        public bool Insert(Element element)
        {
            if (element == null || _items.Contains(element)) return false;
            _items.Add(element);
            return true;
        }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>An array of elements.</summary>
    public class ElementArray : IEnumerable
    {
        private readonly List<Element> _items = new List<Element>();
        public ElementArray() { }
        public void Append(Element element) { _items.Add(element); }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>A reference to an element or to a piece of its geometry.</summary>
    public class Reference
    {
        public Reference(Element element)
        {
            if (element == null) throw new ArgumentNullException("element");
            ElementId = element.Id;
        }

        /// <summary>Host hook: a reference to a face, edge or point of an element (for picks).</summary>
        public Reference(Element element, GeometryObject geometryObject, XYZ globalPoint) : this(element)
        {
            GeometryObject = geometryObject;
            GlobalPoint = globalPoint;
        }

        public ElementId ElementId { get; private set; }
        public XYZ GlobalPoint { get; private set; }
        internal GeometryObject GeometryObject { get; private set; }
    }

    /// <summary>An array of references.</summary>
    public class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> _items = new List<Reference>();
        public ReferenceArray() { }
        public int Size { get { return _items.Count; } }
        public void Append(Reference reference) { _items.Add(reference); }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>Where an element sits.</summary>
    public abstract class Location
    {
        internal Element Owner;

        /// <summary>Moves the element by the vector.</summary>
        public bool Move(XYZ translation)
        {
            if (translation == null) return false;
            Apply(Transform.CreateTranslation(translation));
            return true;
        }

        /// <summary>Applies a transform to the location and to the owner's host-set extent.</summary>
        internal void Apply(Transform transform)
        {
            var before = Snapshot();
            if (Owner != null) Owner.Modify(() => { Restore(before); });
            Transformed(transform);
            if (Owner != null) Owner.TransformBox(transform);
        }

        internal abstract void Transformed(Transform transform);
        internal abstract object Snapshot();
        internal abstract void Restore(object state);
    }

    /// <summary>A location along a curve (walls, beams, pipes, ...).</summary>
    public class LocationCurve : Location
    {
        private Curve _curve;

        /// <summary>Host hook: a location along the curve.</summary>
        public LocationCurve(Curve curve) { _curve = curve; }

        public Curve Curve
        {
            get { return _curve; }
            set
            {
                var old = Snapshot();
                if (Owner != null) Owner.Modify(() => Restore(old));
                var oldCurve = _curve;
                _curve = value;
                if (Owner != null && oldCurve != null && value != null && oldCurve.IsBound && value.IsBound)
                {
                    var shift = value.GetEndPoint(0) - oldCurve.GetEndPoint(0);
                    Owner.TransformBox(Transform.CreateTranslation(shift));
                }
                if (Owner != null) Owner.LocationCurveChanged();
            }
        }

        internal override void Transformed(Transform transform)
        {
            _curve = _curve.CreateTransformed(transform);
            if (Owner != null) Owner.LocationCurveChanged();
        }

        internal override object Snapshot() { return _curve; }
        internal override void Restore(object state) { _curve = (Curve)state; if (Owner != null) Owner.LocationCurveChanged(); }
    }

    /// <summary>A location at a point with a rotation about the vertical axis.</summary>
    public class LocationPoint : Location
    {
        private XYZ _point;
        private double _rotation;

        /// <summary>Host hook: a location at the point.</summary>
        public LocationPoint(XYZ point, double rotation = 0)
        {
            _point = point;
            _rotation = rotation;
        }

        public XYZ Point
        {
            get { return _point; }
            set
            {
                var old = Snapshot();
                if (Owner != null) Owner.Modify(() => Restore(old));
                if (Owner != null && _point != null && value != null) Owner.TransformBox(Transform.CreateTranslation(value - _point));
                _point = value;
                if (Owner != null) Owner.LocationCurveChanged();
            }
        }

        public double Rotation { get { return _rotation; } }

        internal override void Transformed(Transform transform)
        {
            _point = transform.OfPoint(_point);
            var x = transform.OfVector(new XYZ(Math.Cos(_rotation), Math.Sin(_rotation), 0));
            var angle = Math.Atan2(x.Y, x.X);
            if (angle < 0) angle += 2 * Math.PI;
            _rotation = angle;
            if (Owner != null) Owner.LocationCurveChanged();
        }

        internal override object Snapshot() { return Tuple.Create(_point, _rotation); }
        internal override void Restore(object state)
        {
            var t = (Tuple<XYZ, double>)state;
            _point = t.Item1;
            _rotation = t.Item2;
            if (Owner != null) Owner.LocationCurveChanged();
        }
    }

    /// <summary>An RGB colour.</summary>
    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
    }
}
