// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>A loaded family: a category and its types (symbols).</summary>
    public class Family : Element
    {
        private readonly List<FamilySymbol> _symbols = new List<FamilySymbol>();
        private BuiltInCategory _familyCategory = BuiltInCategory.OST_GenericModel;

        /// <summary>Host hook: the category of the family's types and instances.</summary>
        public BuiltInCategory FamilyBuiltInCategory
        {
            get { return _familyCategory; }
            set { _familyCategory = value; }
        }

        internal IEnumerable<FamilySymbol> Symbols { get { return _symbols.Where(s => s.Document != null); } }

        public ISet<ElementId> GetFamilySymbolIds() { return new HashSet<ElementId>(Symbols.Select(s => s.Id)); }

        /// <summary>Host hook: makes a symbol a type of this family (it takes the family's category unless it has its own).</summary>
        public void AddSymbol(FamilySymbol symbol)
        {
            if (symbol == null || _symbols.Contains(symbol)) return;
            symbol.FamilyOwner = this;
            _symbols.Add(symbol);
        }
    }

    /// <summary>A type of a family.</summary>
    public class FamilySymbol : ElementType
    {
        internal Family FamilyOwner;
        private bool _active;

        public Family Family { get { return FamilyOwner; } }

        internal override BuiltInCategory DefaultCategory
        {
            get { return FamilyOwner != null ? FamilyOwner.FamilyBuiltInCategory : BuiltInCategory.OST_GenericModel; }
        }

        public bool IsActive { get { return _active; } }

        public void Activate()
        {
            var old = _active;
            Modify(() => _active = old);
            _active = true;
        }

        internal void MarkActive() { _active = true; }

        internal override bool DependsOn(Element other) { return other == FamilyOwner; }

        internal override void CopyTo(ElementType copy)
        {
            base.CopyTo(copy);
            if (FamilyOwner != null) FamilyOwner.AddSymbol((FamilySymbol)copy);
        }
    }

    /// <summary>A placed family instance: at a point or along a curve, maybe in a host.</summary>
    public class FamilyInstance : Instance
    {
        private readonly StructuralType _structuralType;
        private Element _host;

        /// <summary>Host hook: a new instance; its level parameters follow the structural type.</summary>
        public FamilyInstance(StructuralType structuralType = StructuralType.NonStructural)
        {
            _structuralType = structuralType;
            switch (structuralType)
            {
                case StructuralType.Column:
                    Builtin(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, ElementId.InvalidElementId);
                    Builtin(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, ElementId.InvalidElementId);
                    Builtin(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, ElementId.InvalidElementId);
                    break;
                case StructuralType.Beam:
                case StructuralType.Brace:
                    Builtin(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM, ElementId.InvalidElementId);
                    Builtin(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, ElementId.InvalidElementId);
                    break;
                case StructuralType.Footing:
                    Builtin(BuiltInParameter.FAMILY_LEVEL_PARAM, ElementId.InvalidElementId);
                    Builtin(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, ElementId.InvalidElementId);
                    break;
                default:
                    Builtin(BuiltInParameter.FAMILY_LEVEL_PARAM, ElementId.InvalidElementId);
                    break;
            }
        }

        internal override BuiltInCategory DefaultCategory
        {
            get { var s = Symbol; return s != null ? s.BuiltInCategory : BuiltInCategory.OST_GenericModel; }
        }

        internal override BuiltInParameter LevelParameter
        {
            get
            {
                switch (_structuralType)
                {
                    case StructuralType.Column: return BuiltInParameter.FAMILY_BASE_LEVEL_PARAM;
                    case StructuralType.Beam:
                    case StructuralType.Brace: return BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM;
                    default: return BuiltInParameter.FAMILY_LEVEL_PARAM;
                }
            }
        }

        public StructuralType StructuralType { get { return _structuralType; } }

        public FamilySymbol Symbol
        {
            get { return Doc != null ? Doc.GetElement(GetTypeId()) as FamilySymbol : null; }
            set { ChangeTypeId(value == null ? ElementId.InvalidElementId : value.Id); }
        }

        /// <summary>The element the instance sits in (settable by the host).</summary>
        public Element Host
        {
            get { return _host != null && _host.Document != null ? _host : null; }
            set { _host = value; }
        }

        /// <summary>The face the instance sits on (settable by the host).</summary>
        public Reference HostFace { get; set; }

        /// <summary>The MEP part of an instance with connectors (fittings, equipment); null for others.</summary>
        public MEPModel MEPModel { get; private set; }

        // The connectors' origins and directions in the instance's own coordinates.
        private List<Tuple<Domain, XYZ, XYZ>> _connectorDefs = new List<Tuple<Domain, XYZ, XYZ>>();

        /// <summary>
        /// Host hook: gives the instance a connector at a model point, facing out along direction;
        /// it moves and turns with the instance.
        /// </summary>
        public Connector AddConnector(Domain domain, XYZ origin, XYZ direction)
        {
            var inverse = GetTransform().Inverse;
            var def = Tuple.Create(domain, inverse.OfPoint(origin), inverse.OfVector(direction));
            _connectorDefs.Add(def);
            return AddConnector(def);
        }

        private Connector AddConnector(Tuple<Domain, XYZ, XYZ> def)
        {
            if (MEPModel == null) MEPModel = new MEPModel(this);
            return MEPModel.ConnectorManager.Add(def.Item1, ConnectorType.End, () => GetTransform().OfPoint(def.Item2), () => GetTransform().OfVector(def.Item3));
        }

        internal override bool IsHostedBy(Element other) { return other == _host; }

        internal override void OnDeleting()
        {
            if (MEPModel != null) foreach (var c in MEPModel.ConnectorManager.Items) c.DisconnectAll();
        }

        internal override Element CloneForCopy()
        {
            var copy = (FamilyInstance)base.CloneForCopy();
            copy.MEPModel = null;
            copy._connectorDefs = _connectorDefs.ToList();
            foreach (var def in copy._connectorDefs) copy.AddConnector(def);
            return copy;
        }

        internal override void OnAdded()
        {
            var s = Symbol;
            if (s != null) s.MarkActive();
        }
    }

    /// <summary>Called when a family being loaded is already in the document.</summary>
    public interface IFamilyLoadOptions
    {
        bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues);
        bool OnSharedFamilyFound(Family sharedFamily, bool familyInUse, out FamilySource source, out bool overwriteParameterValues);
    }

    /// <summary>Which copy of a shared family to keep.</summary>
    public enum FamilySource { Family = 0 }

    /// <summary>A parameter of a family document.</summary>
    public class FamilyParameter
    {
        /// <summary>Host hook: a family parameter with the given name and kind.</summary>
        public FamilyParameter(string name, ParameterType parameterType)
        {
            Definition = new InternalDefinition(name, parameterType);
        }

        public Definition Definition { get; private set; }
    }

    /// <summary>The parameters of a family document.</summary>
    public class FamilyParameterSet : IEnumerable
    {
        private readonly List<FamilyParameter> _items;

        /// <summary>Host hook: a set of family parameters.</summary>
        public FamilyParameterSet(IEnumerable<FamilyParameter> parameters) { _items = parameters.ToList(); }

        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>A type of a family document.</summary>
    public class FamilyType
    {
        /// <summary>Host hook: a family type with the given name.</summary>
        public FamilyType(string name) { Name = name; }

        public string Name { get; private set; }
    }

    /// <summary>The types of a family document.</summary>
    public class FamilyTypeSet : IEnumerable
    {
        private readonly List<FamilyType> _items;

        /// <summary>Host hook: a set of family types.</summary>
        public FamilyTypeSet(IEnumerable<FamilyType> types) { _items = types.ToList(); }

        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }
}
