// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A connection point of an MEP element. Connections are real: ConnectTo links two connectors
    /// both ways, and AllRefs/IsConnected read the links.
    /// </summary>
    public class Connector
    {
        private readonly Func<XYZ> _origin;
        private readonly Func<XYZ> _direction;
        private readonly List<Connector> _refs = new List<Connector>();

        internal Connector(ConnectorManager manager, Domain domain, ConnectorType type, Func<XYZ> origin, Func<XYZ> direction)
        {
            ConnectorManager = manager;
            Domain = domain;
            ConnectorType = type;
            _origin = origin;
            _direction = direction;
        }

        public ConnectorManager ConnectorManager { get; private set; }
        public Element Owner { get { return ConnectorManager.Owner; } }
        public Domain Domain { get; private set; }
        public ConnectorType ConnectorType { get; private set; }
        public XYZ Origin { get { return _origin(); } }

        /// <summary>
        /// The connector's frame: origin at the connector, BasisZ pointing out of the element. BasisY is the
        /// cross-section axis of a turned MEP curve, else the one of a level BasisX.
        /// </summary>
        public Transform CoordinateSystem
        {
            get
            {
                var z = _direction().Normalize();
                var curve = Owner as MEPCurve;
                var y = curve != null && curve.SectionAxis != null ? curve.SectionAxis : LevelBasisY(z);
                var t = Transform.Identity;
                t.BasisZ = z;
                t.BasisX = y.CrossProduct(z);
                t.BasisY = y;
                t.Origin = Origin;
                return t;
            }
        }

        /// <summary>BasisY of a frame facing z whose BasisX is level (Z × z, or BasisX when z is vertical).</summary>
        internal static XYZ LevelBasisY(XYZ z)
        {
            var x = Math.Abs(z.Z) > 0.999 ? XYZ.BasisX : XYZ.BasisZ.CrossProduct(z).Normalize();
            return z.CrossProduct(x);
        }

        public bool IsConnected { get { return _refs.Count > 0; } }

        public ConnectorSet AllRefs { get { return new ConnectorSet(_refs.Where(c => c.Owner.Document != null)); } }

        /// <summary>Connects this connector and the other one (of another element, same domain).</summary>
        public void ConnectTo(Connector connector)
        {
            if (connector == null || connector.Owner == Owner) throw new ArgumentException("A connector of another element is needed.");
            if (connector.Domain != Domain) throw new ArgumentException("The connectors are of different domains.");
            if (_refs.Contains(connector)) throw new InvalidOperationException("The connectors are already connected.");
            _refs.Add(connector);
            connector._refs.Add(this);
            var doc = Owner.Document;
            if (doc != null) doc.RecordUndo(() => { _refs.Remove(connector); connector._refs.Remove(this); });
        }

        public void DisconnectFrom(Connector connector)
        {
            if (connector == null || !_refs.Contains(connector)) throw new InvalidOperationException("The connectors are not connected.");
            _refs.Remove(connector);
            connector._refs.Remove(this);
            var doc = Owner.Document;
            if (doc != null) doc.RecordUndo(() => { _refs.Add(connector); connector._refs.Add(this); });
        }

        internal void DisconnectAll()
        {
            foreach (var c in _refs.ToList()) DisconnectFrom(c);
        }
    }

    /// <summary>The connectors of an MEP element.</summary>
    public class ConnectorManager
    {
        internal readonly List<Connector> Items = new List<Connector>();

        internal ConnectorManager(Element owner) { Owner = owner; }

        public Element Owner { get; private set; }
        public ConnectorSet Connectors { get { return new ConnectorSet(Items); } }

        internal Connector Add(Domain domain, ConnectorType type, Func<XYZ> origin, Func<XYZ> direction)
        {
            var c = new Connector(this, domain, type, origin, direction);
            Items.Add(c);
            return c;
        }
    }

    /// <summary>A set of connectors.</summary>
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> _items;
        internal ConnectorSet(IEnumerable<Connector> items) { _items = items.ToList(); }
        public ConnectorSetIterator ForwardIterator() { return new ConnectorSetIterator(_items); }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>Walks a connector set.</summary>
    public class ConnectorSetIterator
    {
        private readonly List<Connector> _items;
        private int _index = -1;
        internal ConnectorSetIterator(List<Connector> items) { _items = items; }

        public bool MoveNext() { return ++_index < _items.Count; }
        public object Current { get { return _index >= 0 && _index < _items.Count ? _items[_index] : null; } }
    }

    /// <summary>The MEP part of a family instance: its connectors.</summary>
    public class MEPModel
    {
        internal MEPModel(FamilyInstance owner) { ConnectorManager = new ConnectorManager(owner); }
        public ConnectorManager ConnectorManager { get; private set; }
    }

    /// <summary>A straight run of pipe, duct or conduit along its location line, with an end connector at each end.</summary>
    public class MEPCurve : HostObject
    {
        private ConnectorManager _connectors;
        private double _size;
        private XYZ _sectionAxis;

        internal MEPCurve(Domain domain)
        {
            Builtin(BuiltInParameter.RBS_START_LEVEL_PARAM, ElementId.InvalidElementId);
            _connectors = new ConnectorManager(this);
            _connectors.Add(domain, ConnectorType.End, () => End(0), () => -Direction());
            _connectors.Add(domain, ConnectorType.End, () => End(1), () => Direction());
        }

        internal override BuiltInParameter LevelParameter { get { return BuiltInParameter.RBS_START_LEVEL_PARAM; } }

        private Curve Curve { get { var lc = Location as LocationCurve; return lc == null ? null : lc.Curve; } }
        private XYZ End(int i) { var c = Curve; return c == null ? null : c.GetEndPoint(i); }
        private XYZ Direction() { var c = Curve; return c == null ? XYZ.BasisX : (c.GetEndPoint(1) - c.GetEndPoint(0)).Normalize(); }

        public ConnectorManager ConnectorManager { get { return _connectors; } }

        /// <summary>The cross-section's axis, BasisY of both end connectors; null while it is the start connector's level one.</summary>
        internal XYZ SectionAxis { get { return _sectionAxis; } }

        /// <summary>Turns the cross-section with the element, after its location was transformed.</summary>
        internal override void TransformBox(Transform transform)
        {
            base.TransformBox(transform);
            var d = Direction();
            // The direction before the transform: a move, turn or mirror, whose inverse is its transpose.
            var before = new XYZ(transform.BasisX.DotProduct(d), transform.BasisY.DotProduct(d), transform.BasisZ.DotProduct(d));
            var axis = transform.OfVector(_sectionAxis ?? Connector.LevelBasisY(-before));
            var old = _sectionAxis;
            Modify(() => _sectionAxis = old);
            _sectionAxis = axis.IsAlmostEqualTo(Connector.LevelBasisY(-d)) ? null : axis;
        }

        /// <summary>The diameter (settable; pipes keep it in RBS_PIPE_DIAMETER_PARAM).</summary>
        public virtual double Diameter
        {
            get { return _size; }
            set { var old = _size; Modify(() => _size = old); _size = value; }
        }

        /// <summary>The system the curve belongs to: the one whose connected network holds it.</summary>
        public MEPSystem MEPSystem
        {
            get { return Doc == null ? null : Doc.Elements.OfType<MEPSystem>().FirstOrDefault(s => s.Holds(this)); }
        }

        internal override void ComputeBox(out XYZ min, out XYZ max)
        {
            min = max = null;
            var c = Curve;
            if (c == null || !c.IsBound) return;
            double r = Diameter / 2;
            CurveBox(c, r, r, r, out min, out max);
        }

        internal override Solid BuildSolid(XYZ min, XYZ max)
        {
            var line = Curve as Line;
            if (!HasHostBox && line != null && Diameter > 0) return HostGeometry.SweptSection(line, Diameter, Diameter);
            return base.BuildSolid(min, max);
        }

        internal override void OnDeleting()
        {
            foreach (var c in _connectors.Items) c.DisconnectAll();
        }

        internal override Element CloneForCopy()
        {
            var domain = _connectors.Items[0].Domain;
            var copy = (MEPCurve)base.CloneForCopy();
            copy._connectors = new ConnectorManager(copy);
            copy._connectors.Add(domain, ConnectorType.End, () => copy.End(0), () => -copy.Direction());
            copy._connectors.Add(domain, ConnectorType.End, () => copy.End(1), () => copy.Direction());
            return copy;
        }
    }

    /// <summary>The type of an MEP curve, with its routing preferences.</summary>
    public class MEPCurveType : HostObjAttributes
    {
        private RoutingPreferenceManager _routing = new RoutingPreferenceManager();

        public RoutingPreferenceManager RoutingPreferenceManager { get { return _routing; } }

        internal override void CopyTo(ElementType copy)
        {
            base.CopyTo(copy);
            ((MEPCurveType)copy)._routing = _routing.Copy();
        }
    }

    /// <summary>The fittings and segments an MEP curve type prefers, by group, in order.</summary>
    public class RoutingPreferenceManager
    {
        private readonly Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>> _rules = new Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>>();

        internal RoutingPreferenceManager() { }

        internal RoutingPreferenceManager Copy()
        {
            var m = new RoutingPreferenceManager();
            foreach (var p in _rules) m._rules[p.Key] = p.Value.ToList();
            return m;
        }

        private List<RoutingPreferenceRule> Group(RoutingPreferenceRuleGroupType groupType)
        {
            List<RoutingPreferenceRule> list;
            if (!_rules.TryGetValue(groupType, out list)) _rules[groupType] = list = new List<RoutingPreferenceRule>();
            return list;
        }

        public void AddRule(RoutingPreferenceRuleGroupType groupType, RoutingPreferenceRule rule, int index)
        {
            var list = Group(groupType);
            if (index < 0 || index > list.Count) throw new ArgumentOutOfRangeException("index");
            list.Insert(index, rule);
        }

        public RoutingPreferenceRule GetRule(RoutingPreferenceRuleGroupType groupType, int index)
        {
            var list = Group(groupType);
            if (index < 0 || index >= list.Count) throw new ArgumentOutOfRangeException("index");
            return list[index];
        }

        public void RemoveRule(RoutingPreferenceRuleGroupType groupType, int index)
        {
            var list = Group(groupType);
            if (index < 0 || index >= list.Count) throw new ArgumentOutOfRangeException("index");
            list.RemoveAt(index);
        }
    }

    /// <summary>One preferred part, with the criteria it applies under.</summary>
    public class RoutingPreferenceRule
    {
        private readonly List<RoutingCriterionBase> _criteria = new List<RoutingCriterionBase>();

        public RoutingPreferenceRule(ElementId MEPPartId, string description) { }

        public void AddCriterion(RoutingCriterionBase criterion) { _criteria.Add(criterion); }
    }

    /// <summary>A condition of a routing rule.</summary>
    public abstract class RoutingCriterionBase { }

    /// <summary>A rule applies to sizes in a range.</summary>
    public class PrimarySizeCriterion : RoutingCriterionBase
    {
        private PrimarySizeCriterion() { }

        /// <summary>Every size.</summary>
        public static PrimarySizeCriterion All() { return new PrimarySizeCriterion(); }
    }

    /// <summary>
    /// A system of connected MEP elements. The host adds elements with Add; the system then holds
    /// every element connected to them.
    /// </summary>
    public class MEPSystem : Element
    {
        private readonly List<Element> _seeds = new List<Element>();
        private readonly ConnectorManager _connectors;

        public MEPSystem() { _connectors = new ConnectorManager(this); }

        /// <summary>The system's own (logical) connectors.</summary>
        public ConnectorManager ConnectorManager { get { return _connectors; } }

        /// <summary>Adds the owners of the connectors to the system.</summary>
        public void Add(ConnectorSet connectors)
        {
            foreach (Connector c in connectors)
                if (!_seeds.Contains(c.Owner)) _seeds.Add(c.Owner);
        }

        internal bool Holds(Element element) { return Network().Contains(element); }

        private List<Element> Network()
        {
            var seen = new List<Element>();
            var stack = new Stack<Element>(_seeds.Where(s => s.Document != null));
            while (stack.Count > 0)
            {
                var e = stack.Pop();
                if (seen.Contains(e)) continue;
                seen.Add(e);
                foreach (var c in ConnectorsOf(e))
                    foreach (Connector other in c.AllRefs)
                        if (!seen.Contains(other.Owner)) stack.Push(other.Owner);
            }
            return seen;
        }

        internal static IEnumerable<Connector> ConnectorsOf(Element e)
        {
            var curve = e as MEPCurve;
            if (curve != null) return curve.ConnectorManager.Items;
            var fi = e as FamilyInstance;
            if (fi != null && fi.MEPModel != null) return fi.MEPModel.ConnectorManager.Items;
            return Enumerable.Empty<Connector>();
        }
    }

    /// <summary>A type of MEP systems, with its classification.</summary>
    public class MEPSystemType : ElementType
    {
        /// <summary>The kind of system (settable by the host).</summary>
        public MEPSystemClassification SystemClassification { get; set; }

        internal override void CopyTo(ElementType copy)
        {
            base.CopyTo(copy);
            ((MEPSystemType)copy).SystemClassification = SystemClassification;
        }
    }
}
