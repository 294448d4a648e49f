// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A parameter of an element: a definition and a value of one storage type.</summary>
    public class Parameter
    {
        private readonly Element _owner;
        private object _value;

        /// <summary>Set for values the host works out (areas, thicknesses); such a parameter is read-only.</summary>
        internal Func<Element, object> Computed;

        private object Value { get { return Computed != null ? Computed(_owner) : _value; } }

        internal Parameter(Element owner, Definition definition, StorageType storageType, bool readOnly)
        {
            _owner = owner;
            Definition = definition;
            StorageType = storageType;
            IsReadOnly = readOnly;
            _value = DefaultOf(storageType);
        }

        internal Parameter CopyFor(Element owner)
        {
            var p = new Parameter(owner, Definition, StorageType, IsReadOnly);
            p._value = _value;
            p.Computed = Computed;
            return p;
        }

        private static object DefaultOf(StorageType storageType)
        {
            switch (storageType)
            {
                case StorageType.Integer: return 0;
                case StorageType.Double: return 0.0;
                case StorageType.ElementId: return ElementId.InvalidElementId;
                case StorageType.String: return null;
                default: return null;
            }
        }

        public Definition Definition { get; private set; }
        public StorageType StorageType { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsShared { get { return Definition is ExternalDefinition; } }

        public Guid GUID
        {
            get
            {
                var ext = Definition as ExternalDefinition;
                if (ext == null) throw new InvalidOperationException("The parameter is not a shared parameter.");
                return ext.GUID;
            }
        }

        public double AsDouble() { return StorageType == StorageType.Double ? (double)Value : 0.0; }
        public int AsInteger() { return StorageType == StorageType.Integer ? (int)Value : 0; }
        public string AsString() { return StorageType == StorageType.String ? (string)Value : null; }
        public ElementId AsElementId() { return StorageType == StorageType.ElementId ? (ElementId)Value : ElementId.InvalidElementId; }

        /// <summary>The value as the user sees it: doubles in the document's display units.</summary>
        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    var v = (double)Value;
                    var unitType = UnitUtils.UnitTypeOf(Definition.ParameterType);
                    if (unitType != UnitType.UT_Undefined)
                    {
                        var dut = _owner != null && _owner.Document != null
                            ? _owner.Document.GetUnits().GetFormatOptions(unitType).DisplayUnits
                            : UnitUtils.DefaultDisplayUnits(unitType);
                        v = UnitUtils.ConvertFromInternalUnits(v, dut);
                    }
                    return Math.Round(v, 3).ToString(CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return ((int)Value).ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    var id = (ElementId)Value;
                    var e = _owner != null && _owner.Document != null ? _owner.Document.GetElement(id) : null;
                    return e != null ? e.Name : string.Empty;
                case StorageType.String:
                    return (string)Value;
                default:
                    return null;
            }
        }

        public bool Set(double value) { return SetChecked(StorageType.Double, value); }
        public bool Set(int value) { return SetChecked(StorageType.Integer, value); }
        public bool Set(string value) { return SetChecked(StorageType.String, value); }
        public bool Set(ElementId value) { return SetChecked(StorageType.ElementId, value ?? ElementId.InvalidElementId); }

        /// <summary>Parses a value given in the document's display units.</summary>
        public bool SetValueString(string valueString)
        {
            if (IsReadOnly) throw new InvalidOperationException("The parameter is read-only.");
            switch (StorageType)
            {
                case StorageType.Double:
                    double d;
                    if (!double.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return false;
                    var unitType = UnitUtils.UnitTypeOf(Definition.ParameterType);
                    if (unitType != UnitType.UT_Undefined)
                    {
                        var dut = _owner != null && _owner.Document != null
                            ? _owner.Document.GetUnits().GetFormatOptions(unitType).DisplayUnits
                            : UnitUtils.DefaultDisplayUnits(unitType);
                        d = UnitUtils.ConvertToInternalUnits(d, dut);
                    }
                    return Set(d);
                case StorageType.Integer:
                    int i;
                    if (!int.TryParse(valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return false;
                    return Set(i);
                default:
                    return false;
            }
        }

        private bool SetChecked(StorageType storageType, object value)
        {
            if (IsReadOnly) throw new InvalidOperationException("The parameter is read-only.");
            if (storageType != StorageType) return false;
            SetValue(value);
            return true;
        }

        /// <summary>Stores a value without the read-only check (the host's and the classes' own way).</summary>
        internal void SetValue(object value)
        {
            if (value is bool) value = (bool)value ? 1 : 0;
            if (value is float) value = (double)(float)value;
            if (StorageType == StorageType.Double && value is int) value = (double)(int)value;
            if (value == null) value = DefaultOf(StorageType);
            var old = _value;
            if (_owner != null) _owner.Modify(() => _value = old);
            _value = value;
        }
    }

    /// <summary>The parameters of an element.</summary>
    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> _items;
        internal ParameterSet(IEnumerable<Parameter> items) { _items = items.ToList(); }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>What a parameter is: its name, group and kind.</summary>
    public abstract class Definition
    {
        internal Definition(string name, ParameterType parameterType)
        {
            Name = name;
            ParameterType = parameterType;
            ParameterGroup = BuiltInParameterGroup.INVALID;
        }

        public string Name { get; private set; }
        public ParameterType ParameterType { get; private set; }
        public BuiltInParameterGroup ParameterGroup { get; internal set; }
    }

    /// <summary>The definition of a built-in or project parameter.</summary>
    public class InternalDefinition : Definition
    {
        internal InternalDefinition(BuiltInParameter parameterId, ParameterType parameterType)
            : base(parameterId.ToString(), parameterType)
        {
            BuiltInParameter = parameterId;
        }

        internal InternalDefinition(string name, ParameterType parameterType) : base(name, parameterType)
        {
            BuiltInParameter = BuiltInParameter.INVALID;
        }

        public BuiltInParameter BuiltInParameter { get; private set; }
    }

    /// <summary>The definition of a shared parameter, read from a shared parameter file.</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, ParameterType parameterType, Guid guid, bool visible, DefinitionGroup group)
            : base(name, parameterType)
        {
            GUID = guid;
            Visible = visible;
        }

        public Guid GUID { get; private set; }
        public bool Visible { get; private set; }
    }

    /// <summary>What a new shared parameter is made of.</summary>
    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ParameterType type)
        {
            Name = name;
            Type = type;
            Visible = true;
            GUID = Guid.NewGuid();
        }

        public string Name { get; set; }
        public ParameterType Type { get; set; }
        public bool Visible { get; set; }
        public Guid GUID { get; set; }
    }

    /// <summary>
    /// A shared parameter file. The stand-in's file is plain text, one record a line, fields
    /// separated by tabs:
    ///   GROUP  name
    ///   PARAM  guid  name  parameter type  group name  visible (1/0)
    /// Lines starting with # and blank lines are skipped.
    /// </summary>
    public class DefinitionFile
    {
        internal DefinitionFile(string filename)
        {
            Filename = filename;
            Groups = new DefinitionGroups(this);
        }

        internal string Filename { get; private set; }
        public DefinitionGroups Groups { get; private set; }

        /// <summary>Reads a file; null when a line cannot be read.</summary>
        internal static DefinitionFile Read(string filename)
        {
            var file = new DefinitionFile(filename);
            foreach (var raw in System.IO.File.ReadAllLines(filename))
            {
                var line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                var f = line.Split('\t');
                if (f[0] == "GROUP" && f.Length == 2)
                {
                    file.Groups.Add(f[1]);
                }
                else if (f[0] == "PARAM" && f.Length == 6)
                {
                    Guid guid;
                    ParameterType type;
                    if (!Guid.TryParse(f[1], out guid) || !Enum.TryParse(f[3], out type)) return null;
                    var group = file.Groups.get_Item(f[4]) ?? file.Groups.Add(f[4]);
                    group.Definitions.Add(new ExternalDefinition(f[2], type, guid, f[5] == "1", group));
                }
                else return null;
            }
            return file;
        }

        internal void Append(string line)
        {
            System.IO.File.AppendAllText(Filename, line + Environment.NewLine);
        }
    }

    /// <summary>The groups of a shared parameter file.</summary>
    public class DefinitionGroups : IEnumerable
    {
        private readonly DefinitionFile _file;
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();
        internal DefinitionGroups(DefinitionFile file) { _file = file; }

        public DefinitionGroup get_Item(string name) { return _groups.FirstOrDefault(g => g.Name == name); }

        /// <summary>Adds a group and writes it to the file.</summary>
        public DefinitionGroup Create(string name)
        {
            if (string.IsNullOrEmpty(name) || get_Item(name) != null) throw new ArgumentException("The group name is empty or already used.");
            var g = Add(name);
            _file.Append("GROUP\t" + name);
            return g;
        }

        internal DefinitionGroup Add(string name)
        {
            var g = new DefinitionGroup(_file, name);
            _groups.Add(g);
            return g;
        }

        public IEnumerator GetEnumerator() { return _groups.GetEnumerator(); }
    }

    /// <summary>A group of shared parameter definitions.</summary>
    public class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string name)
        {
            Name = name;
            Definitions = new Definitions(file, this);
        }

        public string Name { get; private set; }
        public Definitions Definitions { get; private set; }
    }

    /// <summary>The definitions of a group.</summary>
    public class Definitions : IEnumerable
    {
        private readonly DefinitionFile _file;
        private readonly DefinitionGroup _group;
        private readonly List<Definition> _items = new List<Definition>();
        internal Definitions(DefinitionFile file, DefinitionGroup group)
        {
            _file = file;
            _group = group;
        }

        public Definition get_Item(string name) { return _items.FirstOrDefault(d => d.Name == name); }

        /// <summary>Adds a shared parameter and writes it to the file.</summary>
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.Name) || get_Item(options.Name) != null)
                throw new ArgumentException("The parameter name is empty or already used.");
            var d = new ExternalDefinition(options.Name, options.Type, options.GUID, options.Visible, _group);
            _items.Add(d);
            _file.Append(string.Join("\t", "PARAM", d.GUID.ToString(), d.Name, d.ParameterType.ToString(), _group.Name, d.Visible ? "1" : "0"));
            return d;
        }

        internal void Add(Definition definition) { _items.Add(definition); }

        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>How a parameter is bound to elements.</summary>
    public abstract class Binding { }

    /// <summary>A binding to the elements of some categories.</summary>
    public abstract class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
        public CategorySet Categories { get; set; }
    }

    /// <summary>Binds a parameter to the instances of the categories.</summary>
    public class InstanceBinding : ElementBinding
    {
        internal InstanceBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>Binds a parameter to the types of the categories.</summary>
    public class TypeBinding : ElementBinding
    {
        internal TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>A map from parameter definitions to bindings.</summary>
    public class DefinitionBindingMap : IEnumerable
    {
        internal readonly List<KeyValuePair<Definition, Binding>> Items = new List<KeyValuePair<Definition, Binding>>();

        internal bool Contains(Definition key) { return Items.Any(p => Same(p.Key, key)); }

        /// <summary>Shared parameters are the same when their GUIDs are, whichever file object holds them.</summary>
        internal static bool Same(Definition a, Definition b)
        {
            var x = a as ExternalDefinition;
            var y = b as ExternalDefinition;
            if (x != null && y != null) return x.GUID == y.GUID;
            return ReferenceEquals(a, b);
        }

        public DefinitionBindingMapIterator ForwardIterator() { return new DefinitionBindingMapIterator(Items.ToList()); }

        internal IEnumerable<KeyValuePair<Definition, Binding>> Pairs() { return Items; }

        public IEnumerator GetEnumerator() { return Items.Select(p => p.Value).GetEnumerator(); }
    }

    /// <summary>The parameter bindings of a document.</summary>
    public class BindingMap : DefinitionBindingMap
    {
        private readonly Document _doc;
        internal BindingMap(Document doc) { _doc = doc; }

        /// <summary>Binds a definition; false when it is already bound.</summary>
        public bool Insert(Definition key, Binding item)
        {
            if (key == null || item == null || Contains(key)) return false;
            Items.Add(new KeyValuePair<Definition, Binding>(key, item));
            if (_doc != null) _doc.RecordUndo(() => Items.RemoveAll(p => Same(p.Key, key)));
            return true;
        }

        /// <summary>Binds a definition, replacing its binding if it has one.</summary>
        public bool ReInsert(Definition key, Binding item)
        {
            if (key == null || item == null) return false;
            var old = Items.ToList();
            int index = Items.FindIndex(p => Same(p.Key, key));
            if (index >= 0) Items[index] = new KeyValuePair<Definition, Binding>(key, item);
            else Items.Add(new KeyValuePair<Definition, Binding>(key, item));
            if (_doc != null) _doc.RecordUndo(() => { Items.Clear(); Items.AddRange(old); });
            return true;
        }

        public bool Remove(Definition key)
        {
            var old = Items.ToList();
            bool removed = Items.RemoveAll(p => Same(p.Key, key)) > 0;
            if (removed && _doc != null) _doc.RecordUndo(() => { Items.Clear(); Items.AddRange(old); });
            return removed;
        }

    }

    /// <summary>Walks a definition binding map.</summary>
    public class DefinitionBindingMapIterator
    {
        private readonly List<KeyValuePair<Definition, Binding>> _items;
        private int _index = -1;
        internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, Binding>> items) { _items = items; }

        public bool MoveNext() { return ++_index < _items.Count; }
        public Definition Key { get { return _items[_index].Key; } }
        public object Current { get { return _items[_index].Value; } }
    }
}
