// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public = 1 }

    public enum ContainerType { Simple = 0, Array = 1, Map = 2 }

    /// <summary>A schema of stored data: named fields. Finished schemas live in a process-wide registry.</summary>
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registry = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields = new List<Field>();

        internal Schema(Guid guid, IEnumerable<FieldBuilder> fields)
        {
            GUID = guid;
            foreach (var f in fields) _fields.Add(new Field(this, f));
        }

        public Guid GUID { get; private set; }

        public static Schema Lookup(Guid guid)
        {
            lock (Registry)
            {
                Schema s;
                return Registry.TryGetValue(guid, out s) ? s : null;
            }
        }

        internal static void Register(Schema schema)
        {
            lock (Registry)
            {
                if (Registry.ContainsKey(schema.GUID)) throw new InvalidOperationException("A schema with this GUID already exists.");
                Registry.Add(schema.GUID, schema);
            }
        }

        public Field GetField(string fieldName) { return _fields.FirstOrDefault(f => f.FieldName == fieldName); }
    }

    /// <summary>Builds a schema.</summary>
    public class SchemaBuilder
    {
        private static readonly HashSet<Type> ValueTypes = new HashSet<Type>
        {
            typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(float), typeof(double),
            typeof(ElementId), typeof(Guid), typeof(string), typeof(XYZ), typeof(UV), typeof(Entity),
        };
        private static readonly HashSet<Type> KeyTypes = new HashSet<Type>
        {
            typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(ElementId), typeof(Guid), typeof(string),
        };

        private readonly Guid _guid;
        private readonly List<FieldBuilder> _fields = new List<FieldBuilder>();
        private string _name;
        private bool _finished;

        public SchemaBuilder(Guid guid) { _guid = guid; }

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            if (string.IsNullOrEmpty(schemaName) || !IsIdentifier(schemaName)) throw new ArgumentException("The schema name is not a valid identifier.");
            _name = schemaName;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel) { return this; }
        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel) { return this; }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            return Add(new FieldBuilder(fieldName, ContainerType.Simple, null, fieldType));
        }

        public FieldBuilder AddArrayField(string fieldName, Type fieldType)
        {
            return Add(new FieldBuilder(fieldName, ContainerType.Array, null, fieldType));
        }

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            if (!KeyTypes.Contains(keyType)) throw new ArgumentException("The key type cannot be stored.");
            return Add(new FieldBuilder(fieldName, ContainerType.Map, keyType, valueType));
        }

        private FieldBuilder Add(FieldBuilder field)
        {
            if (_finished) throw new InvalidOperationException("The schema is finished.");
            if (string.IsNullOrEmpty(field.Name) || !IsIdentifier(field.Name) || _fields.Any(f => f.Name == field.Name))
                throw new ArgumentException("The field name is not valid or already used.");
            if (!ValueTypes.Contains(field.ValueType)) throw new ArgumentException("The field type cannot be stored.");
            _fields.Add(field);
            return field;
        }

        /// <summary>Registers the schema. Floating-point and vector fields must have a unit type.</summary>
        public Schema Finish()
        {
            if (_finished) throw new InvalidOperationException("The schema is finished.");
            if (string.IsNullOrEmpty(_name)) throw new InvalidOperationException("The schema has no name.");
            if (_fields.Any(f => f.NeedsUnit && f.UnitType == UnitType.UT_Undefined))
                throw new InvalidOperationException("A floating-point field has no unit type.");
            var schema = new Schema(_guid, _fields);
            Schema.Register(schema);
            _finished = true;
            return schema;
        }

        private static bool IsIdentifier(string s)
        {
            return (char.IsLetter(s[0]) || s[0] == '_') && s.All(c => char.IsLetterOrDigit(c) || c == '_');
        }
    }

    /// <summary>Builds one field of a schema.</summary>
    public class FieldBuilder
    {
        internal FieldBuilder(string name, ContainerType containerType, Type keyType, Type valueType)
        {
            Name = name;
            ContainerType = containerType;
            KeyType = keyType;
            ValueType = valueType;
            UnitType = UnitType.UT_Undefined;
        }

        internal string Name { get; private set; }
        internal ContainerType ContainerType { get; private set; }
        internal Type KeyType { get; private set; }
        internal Type ValueType { get; private set; }
        internal UnitType UnitType { get; private set; }
        internal bool NeedsUnit { get { return ValueType == typeof(double) || ValueType == typeof(float) || ValueType == typeof(XYZ) || ValueType == typeof(UV); } }

        public FieldBuilder SetUnitType(UnitType unitType)
        {
            if (!NeedsUnit) throw new InvalidOperationException("Only floating-point and vector fields have units.");
            UnitType = unitType;
            return this;
        }
    }

    /// <summary>A field of a schema.</summary>
    public class Field
    {
        internal Field(Schema schema, FieldBuilder builder)
        {
            Schema = schema;
            FieldName = builder.Name;
            ContainerType = builder.ContainerType;
            KeyType = builder.KeyType;
            ValueType = builder.ValueType;
            UnitType = builder.UnitType;
        }

        public Schema Schema { get; private set; }
        public string FieldName { get; private set; }
        public ContainerType ContainerType { get; private set; }
        public Type KeyType { get; private set; }
        public Type ValueType { get; private set; }
        public UnitType UnitType { get; private set; }

        /// <summary>The type Get and Set take for this field.</summary>
        internal Type AccessType
        {
            get
            {
                if (ContainerType == ContainerType.Array) return typeof(IList<>).MakeGenericType(ValueType);
                if (ContainerType == ContainerType.Map) return typeof(IDictionary<,>).MakeGenericType(KeyType, ValueType);
                return ValueType;
            }
        }
    }

    /// <summary>Data of one schema, stored on an element with SetEntity. An entity without a schema is invalid.</summary>
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity() { }

        public Entity(Schema schema)
        {
            if (schema == null) throw new ArgumentNullException("schema");
            Schema = schema;
        }

        public Schema Schema { get; private set; }

        internal Entity Copy()
        {
            var e = new Entity { Schema = Schema };
            foreach (var pair in _values) e._values[pair.Key] = CopyValue(pair.Value);
            return e;
        }

        private static object CopyValue(object value)
        {
            var entity = value as Entity;
            if (entity != null) return entity.Copy();
            if (value is IDictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry d in (IDictionary)value) copy.Add(d.Key, CopyValue(d.Value));
                return copy;
            }
            if (value is IList && !(value is string))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var v in (IList)value) copy.Add(CopyValue(v));
                return copy;
            }
            return value;
        }

        public bool RecognizedField(Field field)
        {
            return Schema != null && field != null && field.Schema == Schema;
        }

        private Field Check(Field field, Type type, bool hasUnit)
        {
            if (Schema == null) throw new InvalidOperationException("The entity is not valid.");
            if (!RecognizedField(field)) throw new ArgumentException("The field does not belong to the entity's schema.");
            if (type != field.AccessType) throw new ArgumentException("The type does not match the field.");
            bool unitField = field.UnitType != UnitType.UT_Undefined;
            if (unitField != hasUnit) throw new ArgumentException(unitField ? "The field needs a display unit." : "The field has no unit.");
            return field;
        }

        private Field ByName(string fieldName)
        {
            if (Schema == null) throw new InvalidOperationException("The entity is not valid.");
            var f = Schema.GetField(fieldName);
            if (f == null) throw new ArgumentException("The schema has no field of this name.");
            return f;
        }

        public FieldType Get<FieldType>(Field field)
        {
            Check(field, typeof(FieldType), false);
            return (FieldType)Read(field, null);
        }

        public FieldType Get<FieldType>(Field field, DisplayUnitType unit)
        {
            Check(field, typeof(FieldType), true);
            return (FieldType)Read(field, unit);
        }

        public void Set<FieldType>(Field field, FieldType value)
        {
            Check(field, typeof(FieldType), false);
            Write(field, value, null);
        }

        public void Set<FieldType>(string fieldName, FieldType value)
        {
            Set(ByName(fieldName), value);
        }

        public void Set<FieldType>(Field field, FieldType value, DisplayUnitType unit)
        {
            Check(field, typeof(FieldType), true);
            Write(field, value, unit);
        }

        private void Write(Field field, object value, DisplayUnitType? unit)
        {
            if (value == null) throw new ArgumentNullException("value");
            switch (field.ContainerType)
            {
                case ContainerType.Array:
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
                    foreach (var v in (IEnumerable)value) list.Add(ToInternal(CopyValue(v), unit));
                    _values[field.FieldName] = list;
                    break;
                case ContainerType.Map:
                    var map = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
                    foreach (DictionaryEntry d in (IDictionary)value) map.Add(d.Key, ToInternal(CopyValue(d.Value), unit));
                    _values[field.FieldName] = map;
                    break;
                default:
                    _values[field.FieldName] = ToInternal(CopyValue(value), unit);
                    break;
            }
        }

        private object Read(Field field, DisplayUnitType? unit)
        {
            object stored;
            if (!_values.TryGetValue(field.FieldName, out stored))
            {
                if (field.ContainerType == ContainerType.Array) return Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
                if (field.ContainerType == ContainerType.Map) return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
                return DefaultOf(field.ValueType);
            }
            switch (field.ContainerType)
            {
                case ContainerType.Array:
                    var list = (IList)Activator.CreateInstance(stored.GetType());
                    foreach (var v in (IList)stored) list.Add(FromInternal(CopyValue(v), unit));
                    return list;
                case ContainerType.Map:
                    var map = (IDictionary)Activator.CreateInstance(stored.GetType());
                    foreach (DictionaryEntry d in (IDictionary)stored) map.Add(d.Key, FromInternal(CopyValue(d.Value), unit));
                    return map;
                default:
                    return FromInternal(CopyValue(stored), unit);
            }
        }

        private static object DefaultOf(Type type)
        {
            if (type == typeof(string)) return string.Empty;
            if (type == typeof(ElementId)) return ElementId.InvalidElementId;
            if (type == typeof(XYZ)) return XYZ.Zero;
            if (type == typeof(UV)) return new UV(0, 0);
            if (type == typeof(Entity)) return new Entity();
            return Activator.CreateInstance(type);
        }

        private static object ToInternal(object value, DisplayUnitType? unit)
        {
            return unit.HasValue ? Convert(value, v => UnitUtils.ConvertToInternalUnits(v, unit.Value)) : value;
        }

        private static object FromInternal(object value, DisplayUnitType? unit)
        {
            return unit.HasValue ? Convert(value, v => UnitUtils.ConvertFromInternalUnits(v, unit.Value)) : value;
        }

        private static object Convert(object value, Func<double, double> f)
        {
            if (value is double) return f((double)value);
            if (value is float) return (float)f((float)value);
            var xyz = value as XYZ;
            if (xyz != null) return new XYZ(f(xyz.X), f(xyz.Y), f(xyz.Z));
            var uv = value as UV;
            if (uv != null) return new UV(f(uv.U), f(uv.V));
            return value;
        }
    }
}
